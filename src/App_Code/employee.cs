/*
 * Fills a DropDownList with one company's employees sorted by EName, showing the name and posting
 * the EID, after clearing any items it already held.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

public class employee
{
    /// <summary>Binds the company's employees: EName shown, EID the value.</summary>
    public void bind_Employee_list_eid_ddl(DropDownList ddl, string user_id)
    {
        DataTable dt = dbconnect.getData("select EID, EName from EmployeeMaster where user_id = @p0 order by EName", user_id);
        ddl.Items.Clear();
        ddl.DataSource = dt;
        ddl.DataTextField = "EName";
        ddl.DataValueField = "EID";
        ddl.DataBind();
    }
}
