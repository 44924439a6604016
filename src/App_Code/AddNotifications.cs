/*
 * Deletes one viewer's "added" notifications for one employee, choosing among four notification
 * tables by a fixed key.
 */
using System;
using System.Collections.Generic;

public class AddNotifications
{
    static readonly Dictionary<string, string> added_tables = new Dictionary<string, string>
    {
        { "FillComplaintReportclear_a", "Add_Multiple_notificaions_fillreport" },
        { "FillAMCReportclear_a", "Add_Multiple_notificaions_amcreport" },
        { "Commissioningreportclear_a", "Add_Multiple_notificaions_Commissionreport" },
        { "Freeservicereportclear_a", "Add_Multiple_notificaions_Freeservicereport" },
    };

    /// <summary>Clears the viewer's "added" notifications (sendflag 1) of the kind that type names.</summary>
    public void notificationclear(int user_id, string EID, string type)
    {
        // A type outside the four keys throws KeyNotFoundException before any SQL runs; only the
        // mapped table name enters the SQL text, while EID and user_id go as parameters.
        dbconnect.getData("delete from " + added_tables[type] + " where sendflag = 1 and EID = @p0 and user_id = @p1", EID, user_id);
    }
}
