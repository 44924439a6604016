/*
 * Signs a user in against AdminSignin: a matching row puts its user name, user_id and rowid in
 * session and goes on to the report page, while no match or a logged exception shows a message.
 */
using System;
using System.Data;

public partial class index : System.Web.UI.Page
{
    protected void btn_signin_Click(object sender, EventArgs e)
    {
        try
        {
            DataTable dt = dbconnect.getData("select rowid, Username, user_id from AdminSignin where Username = @p0 and Password = @p1", txt_username.Text, txt_password.Text);
            if (dt.Rows.Count > 0)
            {
                Session["Admin"] = dt.Rows[0]["Username"].ToString();
                Session["User_id"] = dt.Rows[0]["user_id"].ToString();
                Session["RowId"] = dt.Rows[0]["rowid"].ToString();
                // Passing false avoids ending the request mid-method, so it is the return that
                // skips the failure message.
                Response.Redirect("~/ShowComplaintsReport.aspx", false);
                return;
            }
            lbl_msg.Text = "Invalid user name or password.";
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
            lbl_msg.Text = "Sign-in failed.";
        }
    }
}
