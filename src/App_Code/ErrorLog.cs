using System;
using System.IO;
using System.Web;

/// <summary>
/// Appends the time and the exception to App_Data/ErrorLog.txt; works from static page methods too.
/// </summary>
public class ErrorLog
{
    public static void write(Exception ex)
    {
        File.AppendAllText(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "ErrorLog.txt"),
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
    }
}
