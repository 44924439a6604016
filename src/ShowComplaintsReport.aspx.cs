/*
 * Lists the signed-in account's filled service reports in GridView1 and exports the grid as an
 * Excel download. Reports are of four visit types: breakdown, commissioning, AMC and warranty
 * service. On the first request Page_Load fills the filter dropdowns, sets the date range from the
 * first of the current month to today, stores the user's EID and Type in ViewState and binds the
 * grid. Each dropdown handler builds a SQL fragment starting with " and", keeps it in
 * search_filter and calls bind_complaint_list_grid, which appends the date range from hf_from_date
 * and hf_todate. Paging, month navigation and export reuse search_filter, so a filter survives
 * postbacks. Three static web methods return report or machine rows as XML to client script, once
 * the caller's user_id matches the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Drawing;
using System.Web.Services;

public partial class ShowComplaintsReport : System.Web.UI.Page
{
    /// <summary>
    /// Used only to fill ddl_employee_wise_search with this account's employees.
    /// </summary>
    employee emp = new employee();

    /// <summary>
    /// Set only by bind_reoprt_monthwise_lead, as day-first "d/M/yyyy" text. Like every instance
    /// field here, it starts empty on each request.
    /// </summary>
    string start_date = "";
    string to_date = "";
    /// <summary>
    /// Shared by the bind methods; each one replaces it. After bind_complaint_list_grid runs, it
    /// holds the table bound to GridView1.
    /// </summary>
    DataTable dt;
    /// <summary>
    /// Not kept between requests, so Page_Load re-reads it from the session on every request before
    /// any event handler uses it. current_month and current_year are only filled on the first load.
    /// </summary>
    int user_id; int current_month;
    int current_year;

    /// <summary>
    /// Set by bind_customer_name_list from the EmployeeMaster type of the user named in
    /// Session["Admin"].
    /// </summary>
    public string type1;
    /// <summary>
    /// Kept in ViewState so it survives postbacks. It is filled once in Page_Load and stays null
    /// when no EmployeeMaster row matches the sign-in row. The query text inserts it without
    /// quotes, so it must hold numeric text.
    /// </summary>
    public string EID { get { return ViewState["EID"] as string; } set { ViewState["EID"] = value; } }
    /// <summary>
    /// The value "E" makes bind_complaint_list_grid restrict every listing to the rows of this EID.
    /// </summary>
    public string Type { get { return ViewState["Type"] as string; } set { ViewState["Type"] = value; } }
    /// <summary>
    /// Clears the pending notifications for a listing opened from a notification link, once that
    /// listing has rows.
    /// </summary>
    AddNotifications antf = new AddNotifications();
    /// <summary>
    /// Holds the SQL fragment of the last dropdown filter, or "" after clearselection or before any
    /// filter is picked. Paging, export and month navigation pass it back into
    /// bind_complaint_list_grid.
    /// </summary>
    private string search_filter
    {
        get { return ViewState["search_filter"] as string ?? ""; }
        set { ViewState["search_filter"] = value; }
    }
    /// <summary>
    /// First request: checks the session, fills the dropdowns, sets the date range, resolves EID
    /// and Type, then binds the grid. Every request: restores user_id. Any exception is logged and
    /// the page renders with whatever was bound before it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                if (Session["Admin"] == null && Session["User_id"] == null)
                {
                    Response.Redirect("~/index.aspx");
                }

                // Every query on this page is scoped by this user_id, so it must be parsed before
                // the bind calls below.
                user_id = int.Parse(Session["User_id"].ToString());
                hf_user_id.Value = user_id.ToString();
                // Set to "Load" only on the first request; nothing else in this class reads it.
                hf_load_postback_eq_quot_check.Value = "Load";
                // The dropdowns are filled before the grid is bound. bind_customer_name_list also
                // removes an item from ddl_search_value, which needs the markup items to be in
                // place.
                bind_Complaint_failure_reason();
                emp.bind_Employee_list_eid_ddl(ddl_employee_wise_search, user_id.ToString());
                ddl_employee_wise_search.Items.Insert(0, new ListItem("-Select Employee-"));
                binddropdown();
                bind_customer_name_list();

                current_month = DateTime.Now.Month;
                current_year = DateTime.Now.Year;
                // The month is not zero-padded, so month 3 gives "01-3-" followed by the year.
                // bind_complaint_list_grid parses this with SQL style 103, which reads the day
                // first.
                hf_from_date.Value = "01-" + current_month + "-" + current_year;
                hf_todate.Value = DateTime.Now.ToString("dd-MM-yyyy");
                // hf_year_no and hf_month_no are the cursor that the previous/next month buttons
                // move from.
                hf_year_no.Value = Convert.ToString(DateTime.Now.Year);
                hf_month_no.Value = Convert.ToString(DateTime.Now.Month);
                string month_name = find_month(current_month.ToString());
                lbl_month_name_year.Text = month_name + " " + current_year;
                // Finds the employee behind the current sign-in row by matching the AdminSignin
                // username to EmployeeMaster.EUname, filtered by Session["RowId"] and user_id.
                DataTable dtd = dbconnect.getData("select e.eid,e.EName,e.Type from EmployeeMaster e inner join AdminSignin as a on a.Username=e.EUname and a.rowid='" + Session["RowId"].ToString() + "' and a.user_id=" + user_id);
                if (dtd.Rows.Count > 0)
                {
                    // Every pass reads Rows[0], so the result is the same as assigning from the
                    // first row once.
                    foreach (DataRow dr in dtd.Rows)
                    {
                        EID = dtd.Rows[0]["eid"].ToString();
                        Type = dtd.Rows[0]["Type"].ToString();
                    }
                }
                    // An empty search value makes the bind use only the default range set above.
                    bind_complaint_list_grid("");
            }
            // Runs on postbacks too, because user_id is not kept between requests and the event
            // handlers that follow query with it.
            user_id = int.Parse(Session["User_id"].ToString());
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }

    }
    /// <summary>
    /// Fills ddl_customer_name_list with distinct company names from complaintform, then reads the
    /// admin user's type. For type "E" it removes one search option.
    /// </summary>
    public void bind_customer_name_list()
    {
        try
        {

            dt = new DataTable();
            // DISTINCT covers both the trimmed and the raw column, so names that differ only in
            // surrounding spaces still come back as separate rows. The dropdown binds the raw
            // companynm.
            dt = dbconnect.getData(" select  distinct Ltrim(RTRIM(companynm)),companynm  from complaintform where user_id=" + user_id + "");
            // With no rows, the dropdown keeps whatever items it already had.
            if (dt.Rows.Count > 0)
            {
                ddl_customer_name_list.Items.Clear();
                ddl_customer_name_list.DataValueField = "companynm";
                ddl_customer_name_list.DataTextField = "companynm";
                ddl_customer_name_list.DataSource = dt;
                ddl_customer_name_list.DataBind();
                ddl_customer_name_list.Items.Insert(0, new ListItem("-Select Customer-"));
            }
            DataTable dt23 = dbconnect.getData("select type from EmployeeMaster where EUname = '" + Session["Admin"].ToString() + "' and user_id = '" + user_id + "'");
            // Throws when no EmployeeMaster row matches; the catch logs it and the search dropdown
            // is left whole.
            type1 = dt23.Rows[0]["type"].ToString();
            if (type1 == "E")
            {
                // Removes the sixth entry (index 5) of the search-by dropdown, so this depends on
                // the item order in the markup.
                ddl_search_value.Items.RemoveAt(5);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Fills ddl_Complaint with the distinct failure reasons of this account, with a placeholder at
    /// index 0; text and value are both the reason.
    /// </summary>
    public void bind_Complaint_failure_reason()
    {
        try
        {

            dt = new DataTable();
            dt = dbconnect.getData(" select distinct failure from failurelist where user_id=" + user_id + "");
            if (dt.Rows.Count > 0)
            {
                ddl_Complaint.Items.Clear();
                ddl_Complaint.DataValueField = "failure";
                ddl_Complaint.DataTextField = "failure";
                ddl_Complaint.DataSource = dt;
                ddl_Complaint.DataBind();
                ddl_Complaint.Items.Insert(0, new ListItem("-Select Failure Reasons-"));
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Fills ddlproduct_name with the distinct product names in ascending order. DataValueField is
    /// not set, so each item's value equals its text.
    /// </summary>
    protected void binddropdown()
    {
        try
        {
            DataTable dt = dbconnect.getData("select DISTINCT [Product_Name] from ProductMaster where user_id = '" + user_id + "' order by [Product_Name] asc");
            if (dt.Rows.Count > 0 && dt.Rows.ToString() != null)
            {
                ddlproduct_name.Items.Clear();
                ddlproduct_name.DataSource = dt;
                ddlproduct_name.DataTextField = "Product_Name";
                ddlproduct_name.DataBind();
                ddlproduct_name.Items.Insert(0, new ListItem("-Select Product-"));
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Builds and runs the report query for the selected visit type, binds GridView1 and posts the
    /// count message. search_value is either "" or a fragment starting with " and". With Type "E"
    /// the query is limited to the user's own EID. Otherwise a "page" query-string value picks a
    /// notification-joined variant, and with no "page" the general query runs. Column visibility
    /// follows hf_selecttype, and a notification listing with rows clears its notifications.
    /// </summary>
    public void bind_complaint_list_grid(string search_value)
    {
        try
        {
            if (search_value == "")
            {
                // An empty search value becomes a date-range clause alone. Each hidden date has
                // its quotes doubled and is converted with style 103, so "01-3-Y" through today's
                // "dd-MM-Y" covers the month so far.
                search_value = "   and (attenddate between  (SELECT convert(datetime, '" + hf_from_date.Value.Replace("'", "''") + "', 103)as d )  and  (SELECT convert(datetime, '" + hf_todate.Value.Replace("'", "''") + "', 103)as d ))  ";

            }
            else
            {
                // When a filter is given but either date field is blank, the filter is used
                // without a date range.
                if (hf_from_date.Value != "" && hf_todate.Value != "")
                {
                    search_value = search_value + "   and (attenddate between  (SELECT convert(datetime, '" + hf_from_date.Value.Replace("'", "''") + "', 103)as d )  and  (SELECT convert(datetime, '" + hf_todate.Value.Replace("'", "''") + "', 103)as d ))  ";

                }
            }
            dt = new DataTable();

            // The first checked radio button wins. With none checked, type stays "" and the query
            // matches only rows whose visittype is empty text.
            string type = "";
            if (rb_Complaint_report.Checked)
            { type = "Breakdown"; }
            else if (rb_commissioning_reoprt.Checked)
            { type = "Commissioning"; }
            else if (rb_AMC_report.Checked)
            { type = "AMC"; }
            else if (rb_warranty_service.Checked)
            { type = "Warranty Service"; }
            if (Type == "E")
            {
                dt = dbconnect.getData("Select  fillid,complaintnm,customernm,custname,CONVERT(VARCHAR(11),registerdate, 106) AS  registerdate,CONVERT(VARCHAR(11),attenddate, 106) AS attenddate,pname,modelnm,warranty,siteproblem,collectletter,area,charges,quantity,state,solution,sitecondition,days,address,uploadpath,invoice,Nextdate,em.EName,fc.department, fc.designation,fc.industrytype,fc.vendorcode,fc.timein, fc.timeout, fc.remark, fc.visittype from fillcompalintreport fc inner join EmployeeMaster em on em.EID=fc.EID  where fc.visittype = '" + type + "' and fc.EID =  " + EID + " and fc.user_id=" + user_id + " " + search_value + " order by attenddate desc");
            }
            else
            {
                // The "page" variants below ignore search_value, date range included. An
                // unrecognised page value leaves dt as the empty table created above, so the page
                // shows "No Records Found."
                if (Request.QueryString["page"] != null)
                {
                    if (Request.QueryString["page"] == "addedshow_c")
                    {
                        // The added, edited and deleted variants differ only in am.sendflag, which
                        // is 1, 2 and 3 respectively. All three are limited to notifications for
                        // this EID.
                        dt = dbconnect.getData("Select distinct fillid, complaintnm, customernm, custname, CONVERT(VARCHAR(11), registerdate, 106) AS  registerdate, CONVERT(VARCHAR(11), attenddate, 106) AS attenddate, pname, modelnm, warranty, siteproblem, collectletter, area, charges, quantity, state, solution, sitecondition, days, address, uploadpath, invoice, Nextdate, em.EName, fc.department, fc.designation, fc.industrytype, fc.vendorcode, fc.timein, fc.timeout, fc.remark, fc.visittype, fc.invoicerowid from fillcompalintreport fc inner join EmployeeMaster em on em.EID = fc.EID inner join Add_Multiple_notificaions_fillreport am on am.Rowid = fc.fillid where fc.visittype = '" + type + "' and fc.user_id = " + user_id + "   and am.sendflag = 1 and am.EID = " + EID + " order by attenddate desc");
                    }
                    else if (Request.QueryString["page"] == "editedshow")
                    {
                        dt = dbconnect.getData("Select distinct fillid, complaintnm, customernm, custname, CONVERT(VARCHAR(11), registerdate, 106) AS  registerdate, CONVERT(VARCHAR(11), attenddate, 106) AS attenddate, pname, modelnm, warranty, siteproblem, collectletter, area, charges, quantity, state, solution, sitecondition, days, address, uploadpath, invoice, Nextdate, em.EName, fc.department, fc.designation, fc.industrytype, fc.vendorcode, fc.timein, fc.timeout, fc.remark, fc.visittype, fc.invoicerowid from fillcompalintreport fc inner join EmployeeMaster em on em.EID = fc.EID inner join Add_Multiple_notificaions_fillreport am on am.Rowid = fc.fillid where fc.visittype = '" + type + "' and fc.user_id = " + user_id + "   and am.sendflag = 2 and am.EID = " + EID + " order by attenddate desc");
                    }
                    else if (Request.QueryString["page"] == "deletedshow")
                    {
                        dt = dbconnect.getData("Select distinct fillid, complaintnm, customernm, custname, CONVERT(VARCHAR(11), registerdate, 106) AS  registerdate, CONVERT(VARCHAR(11), attenddate, 106) AS attenddate, pname, modelnm, warranty, siteproblem, collectletter, area, charges, quantity, state, solution, sitecondition, days, address, uploadpath, invoice, Nextdate, em.EName, fc.department, fc.designation, fc.industrytype, fc.vendorcode, fc.timein, fc.timeout, fc.remark, fc.visittype, fc.invoicerowid from fillcompalintreport fc inner join EmployeeMaster em on em.EID = fc.EID inner join Add_Multiple_notificaions_fillreport am on am.Rowid = fc.fillid where fc.visittype = '" + type + "' and fc.user_id = " + user_id + "   and am.sendflag = 3 and am.EID = " + EID + " order by attenddate desc");
                    }
                    else if (Request.QueryString["page"] == "addedshow_amc")
                    {
                        // Same as the added variant, but joined to the AMC notification table.
                        dt = dbconnect.getData("Select distinct fillid, complaintnm, customernm, custname, CONVERT(VARCHAR(11), registerdate, 106) AS  registerdate, CONVERT(VARCHAR(11), attenddate, 106) AS attenddate, pname, modelnm, warranty, siteproblem, collectletter, area, charges, quantity, state, solution, sitecondition, days, address, uploadpath, invoice, Nextdate, em.EName, fc.department, fc.designation, fc.industrytype, fc.vendorcode, fc.timein, fc.timeout, fc.remark, fc.visittype, fc.invoicerowid from fillcompalintreport fc inner join EmployeeMaster em on em.EID = fc.EID inner join Add_Multiple_notificaions_amcreport am on am.Rowid = fc.fillid where fc.visittype = '" + type + "' and fc.user_id = " + user_id + "   and am.sendflag = 1 and am.EID = " + EID + " order by attenddate desc");
                    }
                    else if (Request.QueryString["page"] == "addedshow_service_c")
                    {
                        // Unlike the variants above, the commissioning and free-service variants
                        // do not filter the notification table by EID, only by sendflag 1.
                        dt = dbconnect.getData("Select distinct fillid,complaintnm,customernm,custname,CONVERT(VARCHAR(11),registerdate, 106) AS  registerdate,CONVERT(VARCHAR(11),attenddate, 106) AS attenddate,pname,modelnm,warranty,siteproblem,collectletter,area,charges,quantity,state,solution,sitecondition,days,address,uploadpath,invoice,Nextdate,em.EName,fc.department, fc.designation,fc.industrytype,fc.vendorcode,fc.timein, fc.timeout, fc.remark, fc.visittype, fc.invoicerowid from fillcompalintreport fc inner join EmployeeMaster em on em.EID=fc.EID inner join Add_Multiple_notificaions_Commissionreport ac on ac.Rowid = fc.fillid where fc.visittype = '" + type + "' and fc.user_id=" + user_id + "    and ac.sendflag = 1 order by attenddate desc");
                    }
                    else if (Request.QueryString["page"] == "addedshow_service")
                    {
                        dt = dbconnect.getData("Select distinct fillid,complaintnm,customernm,custname,CONVERT(VARCHAR(11),registerdate, 106) AS  registerdate,CONVERT(VARCHAR(11),attenddate, 106) AS attenddate,pname,modelnm,warranty,siteproblem,collectletter,area,charges,quantity,state,solution,sitecondition,days,address,uploadpath,invoice,Nextdate,em.EName,fc.department, fc.designation,fc.industrytype,fc.vendorcode,fc.timein, fc.timeout, fc.remark, fc.visittype, fc.invoicerowid from fillcompalintreport fc inner join EmployeeMaster em on em.EID=fc.EID inner join Add_Multiple_notificaions_Freeservicereport ac on ac.Rowid = fc.fillid where fc.visittype = '" + type + "' and fc.user_id=" + user_id + "    and ac.sendflag = 1 order by attenddate desc");
                    }
                }
                else
                {

                    dt = dbconnect.getData("Select distinct fillid,complaintnm,customernm,custname,CONVERT(VARCHAR(11),registerdate, 106) AS  registerdate,CONVERT(VARCHAR(11),attenddate, 106) AS attenddate,pname,modelnm,warranty,siteproblem,collectletter,area,charges,quantity,state,solution,sitecondition,days,address,uploadpath,invoice,Nextdate,em.EName,fc.department, fc.designation,fc.industrytype,fc.vendorcode,fc.timein, fc.timeout, fc.remark, fc.visittype, fc.invoicerowid from fillcompalintreport fc inner join EmployeeMaster em on em.EID=fc.EID  where fc.visittype = '" + type + "' and fc.user_id=" + user_id + " " + search_value + " order by attenddate desc");

                }
            }
            // The export handler reads this count on a later postback to decide whether there is
            // anything to export.
            hf_total_row_count.Value = dt.Rows.Count.ToString();
            lbl_msg_for_end.Text = "";

            if (dt.Rows.Count > 0)
            {
                lbl_message.Text = "";
                // Clears the page's own label and hides the master page message box before the
                // count message is shown.
                mastermessage("", "");

                btn_exp1.Visible = true;
                GridView1.Visible = true;
                GridView1.DataSource = dt;
                GridView1.DataBind();
                string countmsg = dt.Rows.Count + " records found.";
                mastermessage(countmsg, "");
                
                hf_total_row_count.Value = dt.Rows.Count.ToString();
                // hf_selecttype is set by the radio handlers. Commissioning and AMC hide columns 1
                // and 5–15, and Complaint shows them again. Warranty Service and an empty value
                // leave the columns as they were.
                if (hf_selecttype.Value == "Commissioning")
                {
                    GridView1.Columns[1].Visible = false;
                    GridView1.Columns[5].Visible = false;
                    GridView1.Columns[6].Visible = false;
                    GridView1.Columns[7].Visible = false;
                    GridView1.Columns[8].Visible = false;
                    GridView1.Columns[9].Visible = false;
                    GridView1.Columns[10].Visible = false;
                    GridView1.Columns[11].Visible = false;
                    GridView1.Columns[12].Visible = false;
                    GridView1.Columns[13].Visible = false;
                    GridView1.Columns[14].Visible = false;
                    GridView1.Columns[15].Visible = false;

                }
                else if (hf_selecttype.Value == "AMC")
                {
                    GridView1.Columns[1].Visible = false;
                    GridView1.Columns[5].Visible = false;
                    GridView1.Columns[6].Visible = false;
                    GridView1.Columns[7].Visible = false;
                    GridView1.Columns[8].Visible = false;
                    GridView1.Columns[9].Visible = false;
                    GridView1.Columns[10].Visible = false;
                    GridView1.Columns[11].Visible = false;
                    GridView1.Columns[12].Visible = false;
                    GridView1.Columns[13].Visible = false;
                    GridView1.Columns[14].Visible = false;
                    GridView1.Columns[15].Visible = false;
                }
                else if (hf_selecttype.Value == "Complaint")
                {
                    GridView1.Columns[1].Visible = true;
                    GridView1.Columns[5].Visible = true;
                    GridView1.Columns[6].Visible = true;
                    GridView1.Columns[7].Visible = true;
                    GridView1.Columns[8].Visible = true;
                    GridView1.Columns[9].Visible = true;
                    GridView1.Columns[10].Visible = true;
                    GridView1.Columns[11].Visible = true;
                    GridView1.Columns[12].Visible = true;
                    GridView1.Columns[13].Visible = true;
                    GridView1.Columns[14].Visible = true;
                    GridView1.Columns[15].Visible = true;
                }
                // Runs only when rows were found. Each notification listing clears its own key,
                // and a failure is logged without affecting the bound grid. The edited and deleted
                // listings clear nothing.
                if(Request.QueryString["page"] == "addedshow_service_c")
                {
                    try
                    {
                        antf.notificationclear(user_id, EID, "Commissioningreportclear_a");
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.write(ex);
                    }
                }
                else if (Request.QueryString["page"] == "addedshow_amc")
                {
                    try
                    {
                        antf.notificationclear(user_id, EID, "FillAMCReportclear_a");
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.write(ex);
                    }
                }
                else if (Request.QueryString["page"] == "addedshow_service")
                {
                    try
                    {
                        antf.notificationclear(user_id, EID, "Freeservicereportclear_a");
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.write(ex);
                    }
                }
                else if (Request.QueryString["page"] == "addedshow_c")
                {
                    try
                    {
                        antf.notificationclear(user_id, EID, "FillComplaintReportclear_a");
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.write(ex);
                    }
                }
            }
            else
            {
                // No rows: the master box shows an error, and the grid is hidden while the export
                // button keeps its previous visibility.
                string message = "No Records Found.";
                mastermessage("", message);
                GridView1.Visible = false;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// hf_selecttype is set before binding because the bind reads it for column visibility.
    /// clearselection runs afterwards, so later paging or export uses the date range only. All
    /// columns are shown here, so horizontal scrolling is turned on.
    /// </summary>
    protected void rb_Complaint_CheckedChanged(object sender, EventArgs e)
    {
        hf_selecttype.Value = "Complaint";
        bind_complaint_list_grid("");
        grd_div.Style["overflow-x"] = "scroll";
        clearselection();
    }
    /// <summary>
    /// Commissioning hides most columns during the bind, so horizontal scrolling is turned off.
    /// </summary>
    protected void rb_commissioning_CheckedChanged(object sender, EventArgs e)
    {
        hf_selecttype.Value = "Commissioning";
        bind_complaint_list_grid("");
        grd_div.Attributes.Remove("overflow-x");
        grd_div.Style["overflow-x"] = "hidden";
        clearselection();
    }
    protected void rb_AMC_CheckedChanged(object sender, EventArgs e)
    {
        hf_selecttype.Value = "AMC";
        bind_complaint_list_grid("");
        grd_div.Style["overflow-x"] = "hidden";
        clearselection();
    }
    /// <summary>
    /// Leaves grd_div's overflow style as the previous type set it, and leaves the grid columns as
    /// they were.
    /// </summary>
    protected void rb_warranty_service_CheckedChanged(object sender, EventArgs e)
    {
        hf_selecttype.Value = "Warranty Service";
        bind_complaint_list_grid("");
        clearselection();
    }
    /// <summary>
    /// Resets the filter dropdowns and search_filter. The ddl_model_name items stay loaded; only
    /// their selection is cleared.
    /// </summary>
    public void clearselection()
    {
        ddl_search_value.ClearSelection();
        ddl_customer_name_list.ClearSelection();
        ddlproduct_name.ClearSelection();
        ddl_model_name.ClearSelection();
        ddl_Complaint.ClearSelection();
        ddl_employee_wise_search.ClearSelection();
        search_filter = "";
    }
    /// <summary>
    /// Acts only when both boxes hold text other than their placeholders, which are checked
    /// case-sensitively as "From date" and "To Date". The typed dates must be day-first for style
    /// 103. Binding with "" drops the dropdown filter for this bind only, because search_filter
    /// remains in ViewState for paging and export.
    /// </summary>
    protected void txt_from_date_search_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (txt_from_date_search.Text != "From date" && txt_from_date_search.Text != "" && txt_to_date_search.Text != "To Date" && txt_to_date_search.Text != "")
            {

                hf_from_date.Value = txt_from_date_search.Text;
                hf_todate.Value = txt_to_date_search.Text;
                bind_complaint_list_grid("");
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    protected void txt_to_date_search_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (txt_from_date_search.Text != "From date" && txt_from_date_search.Text != "" && txt_to_date_search.Text != "To Date" && txt_to_date_search.Text != "")
            {
                hf_from_date.Value = txt_from_date_search.Text;
                hf_todate.Value = txt_to_date_search.Text;
                // The custom range is no longer a calendar month, so the month label is cleared.
                // The from-date handler above does not clear it.
                lbl_month_name_year.Text = "";
                bind_complaint_list_grid("");
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Filters on the chosen employee. For a Type "E" user the query already limits rows to the
    /// user's own EID, so any other employee yields no rows.
    /// </summary>
    protected void ddl_employee_wise_search_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // A selected value 7 gives "  and fc.EID='7' ", which bind_complaint_list_grid then
            // extends with the date range.
            string searchvalue = "  and fc.EID='" + ddl_employee_wise_search.SelectedItem.Value.Replace("'", "''") + "' ";
            // Mirrors the filter into a hidden field; search_filter is the copy this class reads
            // back.
            hf_serch_value.Value = searchvalue;
            search_filter = searchvalue;
            bind_complaint_list_grid(searchvalue);
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Left empty so that GridView1.RenderControl in the export can render the grid outside the
    /// page's server form without raising the usual ASP.NET exception.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {

    }
    /// <summary>
    /// Sends the full filtered report as an HTML table with an .xls attachment name and Excel
    /// content type, which Excel opens as a sheet.
    /// </summary>
    protected void btn_exp1_Click(object sender, EventArgs e)
    {
        try
        {
            // The count comes from the last bind; it is "" before the grid has ever been bound.
            if (hf_total_row_count.Value == "0" || hf_total_row_count.Value == "")
            {
                lbl_msg_for_end.Text = "No Data For Exporting.";
            }
            else
            {
                lbl_msg_for_end.Text = "";
                // Clearing the buffered content means only the rendered table reaches the
                // download.
                Response.ClearContent();
                Response.Buffer = true;
                Response.AddHeader("content-disposition", string.Format("attachment; filename={0}", "report.xls"));
                Response.ContentType = "application/ms-excel";
                StringWriter stw = new StringWriter();
                HtmlTextWriter htextw = new HtmlTextWriter(stw);
                // Column 17 is left out of the file. Paging is turned off before rebinding with
                // search_filter, so every matching row is rendered, not just the current page.
                GridView1.Columns[17].Visible = false;
                GridView1.AllowPaging = false;
                bind_complaint_list_grid(search_filter);

                GridView1.HeaderRow.Style.Add("background-color", "#FFFFFF");
                GridView1.GridLines = GridLines.Both;
                for (int j = 0; j < GridView1.HeaderRow.Cells.Count; j++)
                {
                    GridView1.HeaderRow.Cells[j].Style.Add("background-color", "#df5015");
                }
                // i counts rows from 1, so rows 1, 3, 5 and so on get the light background.
                int i = 1;

                foreach (GridViewRow gvrow in GridView1.Rows)
                {
                    GridView1.BackColor = System.Drawing.Color.White;
                    if (i <= GridView1.Rows.Count)
                    {
                        if (i % 2 != 0)
                        {
                            for (int j = 0; j < gvrow.Cells.Count; j++)
                            {
                                gvrow.Cells[j].Style.Add("background-color", "#EFF3FB");
                            }
                        }
                    }
                    i++;
                }
                // The grid is rendered to a string and written out. Flush, SuppressContent and
                // CompleteRequest then keep the rest of the page markup out of the file.
                GridView1.RenderControl(htextw);
                Response.Write(stw.ToString());
                HttpContext.Current.Response.Flush();
                HttpContext.Current.Response.SuppressContent = true;
                HttpContext.Current.ApplicationInstance.CompleteRequest();
                Response.Flush();
                Response.End();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// A partial match on customernm, using the dropdown text, so a name X also matches longer
    /// names that contain X. The dropdown itself was filled from companynm in complaintform.
    /// </summary>
    protected void ddl_customer_name_list_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            string searchvalue = "  and  customernm like '%" + ddl_customer_name_list.SelectedItem.Text.Replace("'", "''") + "%' ";
            hf_serch_value.Value = searchvalue;
            search_filter = searchvalue;
            bind_complaint_list_grid(searchvalue);
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// An exact match on the failure reason text.
    /// </summary>
    protected void ddl_Complaint_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            string searchvalue = "  and  complaintnm='" + ddl_Complaint.SelectedItem.Value.Replace("'", "''") + "' ";
            hf_serch_value.Value = searchvalue;
            search_filter = searchvalue;
            bind_complaint_list_grid(searchvalue);
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// A partial match on modelnm using the item text; the PID value bound to each item is not
    /// used.
    /// </summary>
    protected void ddl_model_name_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            string searchvalue = "  and  modelnm like '%" + ddl_model_name.SelectedItem.Text.Replace("'", "''") + "%' ";
            hf_serch_value.Value = searchvalue;
            search_filter = searchvalue;
            bind_complaint_list_grid(searchvalue);
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// When the search-by value is "3", picking a product only loads its models into
    /// ddl_model_name, and the grid is filtered later by the model handler. Any other search type
    /// filters the grid on pname at once.
    /// </summary>
    protected void ddlproduct_name_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ddl_search_value.SelectedValue == "3")
            {
                try
                {

                    string comm1 = ("select [Model Name],PID from ProductMaster where [Product_Name] ='" + ddlproduct_name.SelectedItem.Text.Replace("'", "''") + "' and user_id = '" + user_id + "'");
                    DataTable dt1 = dbconnect.getData(comm1);
                    if (dt1.Rows.Count > 0)
                    {
                        // DataBind replaces the earlier model items before the placeholder is put
                        // at index 0. With no rows, the previous product's models stay in the
                        // list.
                        ddl_model_name.DataSource = dt1;
                        ddl_model_name.DataTextField = "Model Name";
                        ddl_model_name.DataValueField = "PID";
                        ddl_model_name.DataBind();
                        ddl_model_name.Items.Insert(0, new ListItem("-Select Model-"));

                    }
                }
                catch (Exception ex)
                {
                    ErrorLog.write(ex);
                }
            }
            else
            {
                string searchvalue = "  and  pname like '%" + ddlproduct_name.SelectedItem.Value.Replace("'", "''") + "%' ";
                hf_serch_value.Value = searchvalue;
                search_filter = searchvalue;
                bind_complaint_list_grid(searchvalue);
            }

        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// The grid data is not kept between requests, so each page change rebinds, and search_filter
    /// keeps the active filter applied.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        bind_complaint_list_grid(search_filter);
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header and footer rows have a negative RowIndex and carry none of the template controls.
        if (e.Row.RowIndex < 0)
            return;
        try
        {
            HyperLink hyper_filelink = (HyperLink)e.Row.FindControl("hyper_filelink");
            HiddenField hf_visittype = (HiddenField)e.Row.FindControl("hf_visittype");

            Label lbl_registereddate = (Label)e.Row.FindControl("lbl_registereddate");
            Label lbl_attendeddate = (Label)e.Row.FindControl("lbl_attendeddate");

            // Commissioning and AMC rows show the attended date; every other visit type shows the
            // registered date.
            if (hf_visittype.Value == "Commissioning" || hf_visittype.Value == "AMC")
            {
                lbl_attendeddate.Visible = true;
                lbl_registereddate.Visible = false;
            }
            else
            {
                lbl_attendeddate.Visible = false;
                lbl_registereddate.Visible = true;
            }


            // The file link is shown only when the bound NavigateUrl is non-empty.
            if (hyper_filelink.NavigateUrl == null || hyper_filelink.NavigateUrl == "")
            {
                hyper_filelink.Visible = false;
            }
            else
            {
                hyper_filelink.Visible = true;
            }




        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Marks the previous button as active, re-enables next, and moves the month cursor back one
    /// month.
    /// </summary>
    protected void btn_Previous_week_Click(object sender, EventArgs e)
    {
        btn_Previous_week.CssClass = "empmyButtonclick";
        btnNextWeek.CssClass = "empmyButton";
        try
        {
            lbl_msg_for_end.Text = "";
            btnNextWeek.Enabled = true;
            bind_reoprt_monthwise_lead(1, "pre");
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    protected void btnNextWeek_Click(object sender, EventArgs e)
    {
        btn_Previous_week.CssClass = "empmyButton";
        btnNextWeek.CssClass = "empmyButtonclick";
        try
        {
            // Stops at the current month. Both sides come from Convert.ToString of integers, so
            // the text comparison is exact. A custom range typed into the date boxes does not move
            // this cursor.
            if (hf_month_no.Value == Convert.ToString(DateTime.Now.Month) && hf_year_no.Value == Convert.ToString(DateTime.Now.Year))
            {
                lbl_msg_for_end.Text = "You have reached end of the records.";
            }
            else
            {
                bind_reoprt_monthwise_lead(1, "next");
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    /// <summary>
    /// Sets the date range to one whole calendar month and rebinds with search_filter. month_no 0,
    /// or an empty cursor, resets to the current month up to today. "pre" and "next" move the
    /// hf_month_no/hf_year_no cursor by one month and wrap the year. Any other pre_next value
    /// leaves the range unchanged and blanks the label.
    /// </summary>
    public void bind_reoprt_monthwise_lead(int month_no, string pre_next)
    {
        string currentmonth = "";
        string currentyear = "";
        string monthname = "";
        string yearshow = "";
        if (hf_month_no.Value == "")
        {
            month_no = 0;
        }
        if (month_no == 0)
        {
            // The reset range ends today, not at the end of the month.
            to_date = DateTime.Now.ToString("dd/MM/yyyy");
            currentmonth = Convert.ToString(DateTime.Now.Month);
            currentyear = Convert.ToString(DateTime.Now.Year);
            yearshow = currentyear;

            start_date = 1 + "/" + currentmonth + "/" + currentyear;

            hf_year_no.Value = currentyear;
            hf_month_no.Value = currentmonth;
            hf_from_date.Value = start_date;
            hf_todate.Value = to_date;
            monthname = find_month(currentmonth);

        }
        else if (pre_next == "pre")
        {
            int year1 = Convert.ToInt32(hf_year_no.Value);
            int month1 = Convert.ToInt32(hf_month_no.Value);
            month1 = month1 - 1;
            // Going back from month 1 gives month 12 of the previous year.
            if (month1 == 0)
            {
                month1 = 12;
                year1 = year1 - 1;
            }
            yearshow = year1.ToString();
            monthname = find_month(month1.ToString());
            // DaysInMonth supplies the real last day, so month 4 gives to_date "30/4/" plus the
            // year, and month 2 of a leap year ends on the 29th.
            int lastDay = DateTime.DaysInMonth(year1, month1);

            to_date = lastDay + "/" + month1 + "/" + year1;
            start_date = 1 + "/" + month1 + "/" + year1;

            hf_year_no.Value = year1.ToString();
            hf_month_no.Value = month1.ToString();
            hf_from_date.Value = start_date;
            hf_todate.Value = to_date;
        }
        else if (pre_next == "next")
        {
            int year1 = Convert.ToInt32(hf_year_no.Value);
            int month1 = Convert.ToInt32(hf_month_no.Value);
            month1 = month1 + 1;
            // Going forward from month 12 gives month 1 of the next year.
            if (month1 == 13)
            {
                month1 = 1;
                year1 = year1 + 1;
            }
            yearshow = year1.ToString();
            monthname = find_month(month1.ToString());
            int lastDay = DateTime.DaysInMonth(year1, month1);

            to_date = lastDay + "/" + month1 + "/" + year1;
            start_date = 1 + "/" + month1 + "/" + year1;

            hf_year_no.Value = year1.ToString();
            hf_month_no.Value = month1.ToString();
            hf_from_date.Value = start_date;
            hf_todate.Value = to_date;

        }
        lbl_month_name_year.Text = monthname + " " + yearshow;
        hf_date.Value = start_date;

        // The stored dropdown filter is reapplied, so month navigation keeps it.
        bind_complaint_list_grid(search_filter);
    }
    /// <summary>
    /// Maps "1" through "12" to English month names. Any other text, including a zero-padded "01",
    /// returns "".
    /// </summary>
    public string find_month(string monthnumber)
    {
        string month = "";
        if (monthnumber == "1")
        {
            month = "January";
        }
        else if (monthnumber == "2")
        {
            month = "February";
        }
        else if (monthnumber == "3")
        {
            month = "March";
        }
        else if (monthnumber == "4")
        {
            month = "April";
        }
        else if (monthnumber == "5")
        {
            month = "May";
        }
        else if (monthnumber == "6")
        {
            month = "June";
        }

        else if (monthnumber == "7")
        {
            month = "July";
        }
        else if (monthnumber == "8")
        {
            month = "August";
        }
        else if (monthnumber == "9")
        {
            month = "September";
        }
        else if (monthnumber == "10")
        {
            month = "October";
        }
        else if (monthnumber == "11")
        {
            month = "November";
        }
        else if (monthnumber == "12")
        {
            month = "December";
        }
        else
            month = "";

        return month;
    }
    /// <summary>
    /// Returns the fillid and customernm of one report as DataSet XML for client script.
    /// EnableSession lets it read the session. A user_id that differs from the session's, a
    /// non-numeric argument (logged by the catch) or no matching row all return the XML of an empty
    /// DataSet.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string find_person_mobile_no(string CID, string user_id)
    {
        DataSet ds = new DataSet();
        DataTable dt = new DataTable();
        try
        {

            if (Convert.ToString(HttpContext.Current.Session["User_id"]) != user_id)
                return ds.GetXml();
            dt = dbconnect.getData("select fillid, customernm from fillcompalintreport where user_id=" + int.Parse(user_id) + " and fillid=" + int.Parse(CID));
            // The table name becomes the element name that client script reads in the XML.
            dt.TableName = "PersonMobile";
            if (dt.Rows.Count > 0)
                ds.Tables.Add(dt);
        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
        return ds.GetXml();
    }
    /// <summary>
    /// Returns the Multiple_machines rows whose comid equals enq_quot_id, as XML under
    /// "Machindetails". It uses the same session check and empty-result rules as
    /// find_person_mobile_no.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string bindmachinedetails(string enq_quot_id, string userid)
    {
        DataSet ds = new DataSet();
        try
        {
            if (Convert.ToString(HttpContext.Current.Session["User_id"]) != userid)
                return ds.GetXml();
            DataTable dt = dbconnect.getData("select ID, SrNo, MachineName, MachFault, ElectFaulr, Working, MChrs from Multiple_machines where userid=" + int.Parse(userid) + " and comid=" + int.Parse(enq_quot_id) + "");
            dt.TableName = "Machindetails";
            if (dt.Rows.Count > 0)
                ds.Tables.Add(dt);

        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
        return ds.GetXml();
    }
    /// <summary>
    /// Returns the detail fields of one report as XML under "reportdetails". It uses the same
    /// session check and empty-result rules as the other web methods.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string bindcomplaintdetails(string enq_quot_id, string userid)
    {
        DataSet ds = new DataSet();
        try
        {
            if (Convert.ToString(HttpContext.Current.Session["User_id"]) != userid)
                return ds.GetXml();
            DataTable dt = dbconnect.getData("select vendorcode, designation, department, timein, timeout, industrytype, remark, visittype from fillcompalintreport where fillid = " + int.Parse(enq_quot_id) + " and user_id = " + int.Parse(userid) + "");
            dt.TableName = "reportdetails";
            if (dt.Rows.Count > 0)
                ds.Tables.Add(dt);

        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
        return ds.GetXml();
    }
    /// <summary>
    /// Shows page status in the master page's message box, which it finds by control ID. An empty
    /// message shows countmsg with the success image. A non-empty message shows it with the error
    /// image, and countmsg is ignored. When both are empty the whole box is hidden.
    /// </summary>
    public void mastermessage(string countmsg, string message)
    {
        Control cont = Master.FindControl("messagebox");
        cont.Visible = true;
        System.Web.UI.WebControls.Image errorimg = (System.Web.UI.WebControls.Image)Master.FindControl("error");
        System.Web.UI.WebControls.Image successimg = (System.Web.UI.WebControls.Image)Master.FindControl("success");
        Label lbl_message = (Label)Master.FindControl("lbl_message");
        Label lbl_actions = (Label)Master.FindControl("lbl_actions");
        if (message == "")
        {
            lbl_message.Text = countmsg;
            int s = lbl_message.Text.Count();
            // " records found." is 15 characters, so counts of up to 5 digits stay bold at 12px.
            // "100000 records found." is 21 characters and switches to 10px normal weight.
            if (s > 20)
            {
                lbl_message.Font.Bold = false;
                lbl_message.Attributes.Add("style", "font-size:10px;");
            }
            else
            {
                lbl_message.Font.Bold = true;
                lbl_message.Attributes.Add("style", "font-size:12px;");
            }
            lbl_message.Visible = true;
            errorimg.Visible = false;
            successimg.Visible = true;
            lbl_actions.Visible = false;
        }
        else
        {
            lbl_message.Visible = false;
            successimg.Visible = false;
            errorimg.Visible = true;
            lbl_actions.Visible = true;
            lbl_actions.Text = message;
        }
        if (message == "" && countmsg == "")
        {
            cont.Visible = false;
            errorimg.Visible = false;
            successimg.Visible = false;
            lbl_actions.Visible = false;
            lbl_message.Visible = false;

        }
    }
}
