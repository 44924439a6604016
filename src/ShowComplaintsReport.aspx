<%@ Page Title="Service Reports" Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true"
    CodeFile="ShowComplaintsReport.aspx.cs" Inherits="ShowComplaintsReport" EnableEventValidation="false" %>

<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:HiddenField ID="hf_user_id" runat="server" />
    <asp:HiddenField ID="hf_load_postback_eq_quot_check" runat="server" />
    <asp:HiddenField ID="hf_from_date" runat="server" />
    <asp:HiddenField ID="hf_todate" runat="server" />
    <asp:HiddenField ID="hf_year_no" runat="server" />
    <asp:HiddenField ID="hf_month_no" runat="server" />
    <asp:HiddenField ID="hf_total_row_count" runat="server" />
    <asp:HiddenField ID="hf_selecttype" runat="server" />
    <asp:HiddenField ID="hf_serch_value" runat="server" />
    <asp:HiddenField ID="hf_date" runat="server" />

    <div>
        <asp:RadioButton ID="rb_Complaint_report" runat="server" GroupName="report_type" Text="Breakdown" Checked="true"
            AutoPostBack="true" OnCheckedChanged="rb_Complaint_CheckedChanged" />
        <asp:RadioButton ID="rb_commissioning_reoprt" runat="server" GroupName="report_type" Text="Commissioning"
            AutoPostBack="true" OnCheckedChanged="rb_commissioning_CheckedChanged" />
        <asp:RadioButton ID="rb_AMC_report" runat="server" GroupName="report_type" Text="AMC"
            AutoPostBack="true" OnCheckedChanged="rb_AMC_CheckedChanged" />
        <asp:RadioButton ID="rb_warranty_service" runat="server" GroupName="report_type" Text="Warranty Service"
            AutoPostBack="true" OnCheckedChanged="rb_warranty_service_CheckedChanged" />
    </div>
    <div>
        <asp:DropDownList ID="ddl_search_value" runat="server">
            <asp:ListItem Value="0">-Search By-</asp:ListItem>
            <asp:ListItem Value="1">Customer</asp:ListItem>
            <asp:ListItem Value="2">Product</asp:ListItem>
            <asp:ListItem Value="3">Model</asp:ListItem>
            <asp:ListItem Value="4">Failure Reason</asp:ListItem>
            <asp:ListItem Value="5">Employee</asp:ListItem>
        </asp:DropDownList>
        <asp:DropDownList ID="ddl_customer_name_list" runat="server" AutoPostBack="true"
            OnSelectedIndexChanged="ddl_customer_name_list_SelectedIndexChanged" />
        <asp:DropDownList ID="ddlproduct_name" runat="server" AutoPostBack="true"
            OnSelectedIndexChanged="ddlproduct_name_SelectedIndexChanged" />
        <asp:DropDownList ID="ddl_model_name" runat="server" AutoPostBack="true"
            OnSelectedIndexChanged="ddl_model_name_SelectedIndexChanged" />
        <asp:DropDownList ID="ddl_Complaint" runat="server" AutoPostBack="true"
            OnSelectedIndexChanged="ddl_Complaint_SelectedIndexChanged" />
        <asp:DropDownList ID="ddl_employee_wise_search" runat="server" AutoPostBack="true"
            OnSelectedIndexChanged="ddl_employee_wise_search_SelectedIndexChanged" />
        <asp:TextBox ID="txt_from_date_search" runat="server" AutoPostBack="true" placeholder="From date (dd-mm-yyyy)"
            OnTextChanged="txt_from_date_search_TextChanged" />
        <asp:TextBox ID="txt_to_date_search" runat="server" AutoPostBack="true" placeholder="To date (dd-mm-yyyy)"
            OnTextChanged="txt_to_date_search_TextChanged" />
    </div>
    <div>
        <asp:Button ID="btn_Previous_week" runat="server" Text="Previous" CssClass="empmyButton" OnClick="btn_Previous_week_Click" />
        <asp:Label ID="lbl_month_name_year" runat="server" />
        <asp:Button ID="btnNextWeek" runat="server" Text="Next" CssClass="empmyButton" OnClick="btnNextWeek_Click" />
        <asp:Button ID="btn_exp1" runat="server" Text="Export to Excel" Visible="false" OnClick="btn_exp1_Click" />
        <asp:Label ID="lbl_msg_for_end" runat="server" />
        <asp:Label ID="lbl_message" runat="server" />
    </div>
    <div id="grd_div" runat="server">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true"
            OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDataBound="GridView1_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText="Date">
                    <ItemTemplate>
                        <asp:Label ID="lbl_registereddate" runat="server" Text='<%# Eval("registerdate") %>' />
                        <asp:Label ID="lbl_attendeddate" runat="server" Text='<%# Eval("attenddate") %>' />
                        <asp:HiddenField ID="hf_visittype" runat="server" Value='<%# Eval("visittype") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="complaintnm" HeaderText="Failure Reason" />
                <asp:BoundField DataField="customernm" HeaderText="Customer" />
                <asp:BoundField DataField="custname" HeaderText="Contact" />
                <asp:BoundField DataField="pname" HeaderText="Product" />
                <asp:BoundField DataField="modelnm" HeaderText="Model" />
                <asp:BoundField DataField="warranty" HeaderText="Warranty" />
                <asp:BoundField DataField="siteproblem" HeaderText="Site Problem" />
                <asp:BoundField DataField="collectletter" HeaderText="Collect Letter" />
                <asp:BoundField DataField="area" HeaderText="Area" />
                <asp:BoundField DataField="charges" HeaderText="Charges" />
                <asp:BoundField DataField="quantity" HeaderText="Quantity" />
                <asp:BoundField DataField="state" HeaderText="State" />
                <asp:BoundField DataField="solution" HeaderText="Solution" />
                <asp:BoundField DataField="sitecondition" HeaderText="Site Condition" />
                <asp:BoundField DataField="days" HeaderText="Days" />
                <asp:BoundField DataField="EName" HeaderText="Employee" />
                <asp:TemplateField HeaderText="File">
                    <ItemTemplate>
                        <asp:HyperLink ID="hyper_filelink" runat="server" Text="View" Target="_blank"
                            NavigateUrl='<%# Eval("uploadpath") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</asp:Content>
