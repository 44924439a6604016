// Drives the site over HTTP as a browser and a page script do, on a database that it seeds itself.
// Usage: mono Tests.exe <base url> <site folder>; prints 'N passed, N failed' last.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Mono.Data.Sqlite;

/// <summary>
/// One browser session: the cookie jar carries the sign-in across requests, and each page response
/// replaces the remembered form fields, so a PostBack posts back what the last page rendered.
/// </summary>
class Browser
{
    public readonly CookieContainer Cookies = new CookieContainer();
    public string Html = "", Url = "", ContentType = "", Disposition = "";
    Dictionary<string, string> fields = new Dictionary<string, string>();
    /// <summary>
    /// Shared by every Browser; Init must run before any relative path is requested.
    /// </summary>
    static string baseUrl;
    public static void Init(string url) { baseUrl = url; }

    public string Get(string path) { return Send(path, null, null); }

    public string Send(string path, string body, string contentType)
    {
        // A relative path is appended with no separator, so the base url has to end in a slash for
        // "index.aspx" to resolve.
        var req = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : baseUrl + path);
        req.CookieContainer = Cookies;
        if (body != null)
        {
            req.Method = "POST";
            req.ContentType = contentType;
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            using (var s = req.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
        }
        HttpWebResponse res;
        // An error status such as 500 still yields its body as the page; only failures with no
        // response at all, like a refused connection, escape as exceptions.
        try { res = (HttpWebResponse)req.GetResponse(); }
        catch (WebException e) when (e.Response != null) { res = (HttpWebResponse)e.Response; }
        using (res)
        using (var r = new StreamReader(res.GetResponseStream()))
        {
            Html = r.ReadToEnd();
            // ResponseUri is the address after any redirect, which is how the sign-in tests see
            // where they ended up.
            Url = res.ResponseUri.ToString();
            ContentType = res.ContentType;
            Disposition = res.Headers["content-disposition"] ?? "";
        }
        // JSON answers from page methods leave the remembered fields alone, so form postbacks can
        // go on after such a call.
        if (contentType != "application/json") ReadForm();
        return Html;
    }

    // Keeps what the form would post: hidden and text inputs, checked radios, selected options.
    void ReadForm()
    {
        // Starts empty each time, so nothing from an earlier page leaks into the next post.
        fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
        {
            string type = Attr(m.Value, "type"), name = Attr(m.Value, "name");
            // Unnamed inputs, submit buttons and unchecked radios are left out, as a browser
            // leaves them; a button is added only when PostBack is told it was clicked.
            if (name == null || type == "submit" || (type == "radio" && !m.Value.Contains("checked"))) continue;
            fields[name] = Attr(m.Value, "value") ?? "";
        }
        // The select's name must be its first attribute; the lazy match with Singleline takes each
        // select's options, across lines, up to its own closing tag.
        foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(m.Groups[2].Value, "<option (selected=\"selected\" )?value=\"([^\"]*)\"");
            // The option marked selected wins; with none marked, the first option is taken, as a
            // browser would post it.
            var chosen = options.Cast<Match>().FirstOrDefault(o => o.Groups[1].Success) ?? options.Cast<Match>().FirstOrDefault();
            if (chosen != null) fields[m.Groups[1].Value] = WebUtility.HtmlDecode(chosen.Groups[2].Value);
        }
    }

    static string Attr(string tag, string name)
    {
        // The leading whitespace keeps "name" from matching inside a longer attribute such as
        // data-name; a missing attribute gives null.
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    // Posts the current form back; 'target' is the control that causes it (a short id inside the content),
    // 'set' the values typed or chosen; a button named in 'button' is posted as clicked.
    public string PostBack(string target, string argument = "", string button = null, params string[] set)
    {
        var post = new Dictionary<string, string>(fields);
        // A null target leaves __EVENTTARGET empty, which is how a plain button click is posted;
        // other targets get the content placeholder's naming prefix.
        post["__EVENTTARGET"] = target == null ? "" : "ctl00$ContentPlaceHolder1$" + target;
        post["__EVENTARGUMENT"] = argument;
        // set holds name and value pairs in turn, so it needs an even length; an odd one throws on
        // the last pair.
        for (int i = 0; i < set.Length; i += 2) post["ctl00$ContentPlaceHolder1$" + set[i]] = set[i + 1];
        // Any value marks the button as clicked.
        if (button != null) post["ctl00$ContentPlaceHolder1$" + button] = "x";
        // The form's action is HTML-encoded in the page and may be relative, so it is decoded and
        // resolved against the current URL.
        string action = Regex.Match(Html, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value;
        return Post(new Uri(new Uri(Url), WebUtility.HtmlDecode(action)).ToString(), post);
    }

    string Post(string path, Dictionary<string, string> post)
    {
        return Send(path, string.Join("&", post.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))),
            "application/x-www-form-urlencoded");
    }

    /// <summary>
    /// Loads the sign-in page first so its hidden fields, such as view state, go with the post; the
    /// sign-in controls are posted under their plain names, without PostBack's prefix.
    /// </summary>
    public string SignIn(string user, string password)
    {
        Get("index.aspx");
        var post = new Dictionary<string, string>(fields);
        post["txt_username"] = user;
        post["txt_password"] = password;
        post["btn_signin"] = "Sign in";
        return Post("index.aspx", post);
    }

    /// <summary>
    /// Text of whichever of the two message labels appears first; empty when neither is on the
    /// page.
    /// </summary>
    public string Message { get { return Regex.Match(Html, "id=\"ctl00_(lbl_message|lbl_actions)\"[^>]*>([^<]*)<").Groups[2].Value; } }
    public string Month { get { return Regex.Match(Html, "lbl_month_name_year\">([^<]*)<").Groups[1].Value; } }
    public string EndMessage { get { return Regex.Match(Html, "lbl_msg_for_end\">([^<]*)<").Groups[1].Value; } }
    // The contact names (custname, column 3) of the listed reports, sorted.
    public string Listed
    {
        get
        {
            // Without the grid there is no list, so an empty string stands for no rows.
            if (!Html.Contains("GridView1\"")) return "";
            // Cells holding a C or B name are gathered and sorted as strings, so C10 would come
            // before C2; the seeded C names stay below ten and the B101 to B111 series sorts the
            // same either way.
            return string.Join(",", Regex.Matches(Html, "<td>(C\\d+|B\\d+)</td>").Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(s => s));
        }
    }
}

/// <summary>
/// Runs in order against one shared database: rows added by Notifications stay for the test after
/// it, while PagingAndExport removes its own rows when done.
/// </summary>
class Tests
{
    static string site, db;
    static int passed, failed;
    /// <summary>
    /// Captured once at start; first is midnight on the first day of this month, the anchor for
    /// every seeded and expected date.
    /// </summary>
    static DateTime now = DateTime.Now;
    static DateTime first = new DateTime(now.Year, now.Month, 1);

    /// <summary>
    /// Both helpers report by throwing, which Run turns into a failure before going on to the next
    /// test.
    /// </summary>
    static void Check(bool ok, string what) { if (!ok) throw new Exception(what); }
    static void Equal<T>(T expected, T actual, string what)
    {
        if (!Equals(expected, actual)) throw new Exception(what + ": expected '" + expected + "', got '" + actual + "'");
    }

    static void Sql(string sql, params object[] values)
    {
        using (var con = new SqliteConnection("Data Source=" + db))
        using (var cmd = new SqliteCommand(sql, con))
        {
            con.Open();
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Matches the text form in which datetimes are stored.
    /// </summary>
    static string D(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss"); }

    /// <summary>
    /// Every report belongs to company 7; custname is "C" plus the fillid, which is what Listed
    /// reads, and registerdate falls three days before attenddate. Report 1, for example, gets
    /// custname C1 and vendorcode V-1.
    /// </summary>
    static void Report(int fillid, int eid, string visittype, string failure, string customer, string product, string model,
        DateTime attended, string upload = null)
    {
        Sql("insert into fillcompalintreport (fillid, EID, user_id, visittype, complaintnm, customernm, custname, pname, modelnm, " +
            "registerdate, attenddate, uploadpath, vendorcode, remark) values (@p0, @p1, 7, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
            fillid, eid, visittype, failure, customer, "C" + fillid, product, model, D(attended.AddDays(-3)), D(attended), upload,
            "V-" + fillid, "remark " + fillid);
    }

    /// <summary>
    /// Builds the schema from the site's schema.sql, then gives company 7 two sign-ins, three
    /// customers, two failure reasons, three product models and seven reports, and company 8 one
    /// sign-in and one employee but no reports.
    /// </summary>
    static void Seed()
    {
        Sql(File.ReadAllText(Path.Combine(site, "App_Data", "schema.sql")));
        Sql("insert into AdminSignin values (1, 'admin', 'secret', 7), (2, 'ravi', 'pw', 7), (3, 'other', 'pw3', 8)");
        Sql("insert into EmployeeMaster values (1, 'Asha Admin', 'admin', 'A', 7), (2, 'Ravi Kumar', 'ravi', 'E', 7), (3, 'Omar', 'other', 'A', 8)");
        Sql("insert into complaintform values ('Acme Ltd', 7), ('Zenith Co', 7), ('Bulk Co', 7)");
        Sql("insert into failurelist values ('Motor burnt', 7), ('Leak', 7)");
        Sql("insert into ProductMaster values (1, 'Pump', 'P-100', 7), (2, 'Pump', 'P-200', 7), (3, 'Valve', 'V-1', 7)");
        // Reports 1 to 6 are dated the first of this month; of them only 1, 2 and 6 are Breakdown
        // visits, the default list C1,C2,C6.
        Report(1, 1, "Breakdown", "Motor burnt", "Acme Ltd", "Pump", "P-100", first, "uploads/r1.pdf");
        Report(2, 2, "Breakdown", "Leak", "Zenith Co", "Valve", "V-1", first);
        Report(3, 1, "Commissioning", "Leak", "Acme Ltd", "Valve", "V-1", first);
        Report(4, 1, "AMC", "Leak", "Zenith Co", "Valve", "V-1", first);
        Report(5, 2, "Warranty Service", "Leak", "Acme Ltd", "Pump", "P-100", first);
        Report(6, 1, "Breakdown", "Leak", "Zenith Co", "Pump", "P-200", first);
        // Report 7 falls on day 15 of the month before, the only report outside the current month.
        Report(7, 1, "Breakdown", "Motor burnt", "Acme Ltd", "Pump", "P-100", first.AddMonths(-1).AddDays(14));
        Sql("insert into Multiple_machines values (1, 1, 7, 'S1', 'Lathe', 'Jammed', 'None', 'Yes', '12'), (2, 1, 7, 'S2', 'Drill', 'Noise', 'Short', 'No', '3')");
    }

    /// <summary>
    /// Formats a day of a month relative to this one as dd-MM-yyyy; Today(-1, 28) is day 28 of last
    /// month.
    /// </summary>
    static string Today(int month_offset, int day) { return first.AddMonths(month_offset).AddDays(day - 1).ToString("dd-MM-yyyy"); }
    static string Log { get { return Path.Combine(site, "App_Data", "ErrorLog.txt"); } }
    static long LogSize() { return File.Exists(Log) ? new FileInfo(Log).Length : 0; }
    /// <summary>
    /// Returns only what was appended after the given length, so older log entries cannot satisfy a
    /// check.
    /// </summary>
    static string LogSince(long size)
    {
        using (var s = File.OpenRead(Log)) { s.Seek(size, SeekOrigin.Begin); return new StreamReader(s).ReadToEnd(); }
    }
    static Browser Admin() { var b = new Browser(); b.SignIn("admin", "secret"); return b; }

    /// <summary>
    /// Signed out, the report page redirects to index.aspx; a wrong password and an empty entry are
    /// both refused and leave no session behind.
    /// </summary>
    static void SignIn()
    {
        var b = new Browser();
        b.Get("ShowComplaintsReport.aspx");
        Check(b.Url.EndsWith("/index.aspx"), "signed out, the report sends you to index.aspx: " + b.Url);
        foreach (var entry in new[] { new[] { "admin", "wrong" }, new[] { "", "" } })
        {
            b.SignIn(entry[0], entry[1]);
            Check(b.Html.Contains("Invalid user name or password."), "a wrong or empty entry is refused");
            b.Get("ShowComplaintsReport.aspx");
            Check(b.Url.EndsWith("/index.aspx"), "a refused entry sets no session");
        }
        b.SignIn("admin", "secret");
        Check(b.Url.EndsWith("/ShowComplaintsReport.aspx"), "signed in, on to the report: " + b.Url);
    }

    /// <summary>
    /// The admin's default view is this month's Breakdown reports for company 7 with every dropdown
    /// filled, including the Employee search item, value 5; company 8's sign-in sees no records and
    /// no grid.
    /// </summary>
    static void ThisMonth()
    {
        var b = Admin();
        Equal("3 records found.", b.Message, "message");
        Equal("C1,C2,C6", b.Listed, "this month's Breakdown reports");
        Equal(first.ToString("MMMM yyyy"), b.Month, "month");
        foreach (var option in new[] { "Acme Ltd", "Motor burnt", "Pump", "Ravi Kumar", "<option value=\"5\">Employee</option>" })
            Check(b.Html.Contains(option), "dropdowns filled: " + option);
        var other = new Browser();
        other.SignIn("other", "pw3");
        Equal("No Records Found.", other.Message, "a company with no reports");
        Check(!other.Html.Contains("GridView1\""), "no list");
    }

    /// <summary>
    /// ravi is employee 2, so of the default list only report 2 is theirs; report 5 is also theirs
    /// but is a Warranty Service visit. Going back a month and forward again keeps the restriction.
    /// </summary>
    static void EmployeeView()
    {
        var b = new Browser();
        b.SignIn("ravi", "pw");
        Equal("C2", b.Listed, "an employee sees only their own reports");
        Check(!b.Html.Contains("<option value=\"5\">Employee</option>"), "no Employee search item");
        b.PostBack("btn_Previous_week", button: "btn_Previous_week");
        Equal("No Records Found.", b.Message, "the month before holds none of theirs");
        b.PostBack("btnNextWeek", button: "btnNextWeek");
        Equal("C2", b.Listed, "still their own after postbacks");
    }

    /// <summary>
    /// Each radio posts the shared report_type group; the expected header cells are 6 for
    /// commissioning and AMC and 18 for complaint and warranty, and only the first two show an
    /// attended date instead of a registered one.
    /// </summary>
    static void ReportTypes()
    {
        var b = Admin();
        var expected = new[] { new[] { "rb_commissioning_reoprt", "C3", "6" }, new[] { "rb_AMC_report", "C4", "6" },
            new[] { "rb_Complaint_report", "C1,C2,C6", "18" }, new[] { "rb_warranty_service", "C5", "18" } };
        foreach (var e in expected)
        {
            b.PostBack(e[0], set: new[] { "report_type", e[0] });
            Equal(e[1], b.Listed, e[0]);
            // Counts "<th " across the whole page, so any other table header on it would change
            // the number.
            Equal(e[2], Regex.Matches(b.Html, "<th ").Count.ToString(), e[0] + " columns");
            bool attended = e[0] == "rb_commissioning_reoprt" || e[0] == "rb_AMC_report";
            Check(b.Html.Contains("lbl_attendeddate") == attended && b.Html.Contains("lbl_registereddate") == !attended, e[0] + " date");
        }
    }

    /// <summary>
    /// Each filter replaces the one before rather than narrowing it: Acme alone gives C1, then Leak
    /// gives C2 and C6 although C2 is a Zenith report.
    /// </summary>
    static void Filters()
    {
        var b = Admin();
        b.PostBack("ddl_customer_name_list", set: new[] { "ddl_customer_name_list", "Acme Ltd" });
        Equal("C1", b.Listed, "customer");
        b.PostBack("ddl_Complaint", set: new[] { "ddl_Complaint", "Leak" });
        Equal("C2,C6", b.Listed, "failure reason");
        b.PostBack("ddlproduct_name", set: new[] { "ddlproduct_name", "Pump" });
        Equal("C1,C6", b.Listed, "product");
        // Search value 3 puts the search in model mode, where choosing a product reloads the model
        // list with that product's models only.
        b.PostBack("ddlproduct_name", set: new[] { "ddl_search_value", "3", "ddlproduct_name", "Valve" });
        Check(b.Html.Contains("<option value=\"3\">V-1</option>") && !b.Html.Contains(">P-200</option>"), "a product in Model mode loads its models");
        b.PostBack("ddlproduct_name", set: new[] { "ddl_search_value", "3", "ddlproduct_name", "Pump" });
        // Model 2 is P-200, seeded only on report 6.
        b.PostBack("ddl_model_name", set: new[] { "ddl_model_name", "2" });
        Equal("C6", b.Listed, "model");
        b.PostBack("ddl_employee_wise_search", set: new[] { "ddl_employee_wise_search", "2" });
        Equal("C2", b.Listed, "employee");
        // The employee filter holds across a month change, while choosing another report type
        // clears it; back in this month that leaves the commissioning report C3.
        b.PostBack("btn_Previous_week", button: "btn_Previous_week");
        Equal("No Records Found.", b.Message, "the employee filter stays on the month before");
        b.PostBack("rb_commissioning_reoprt", set: new[] { "report_type", "rb_commissioning_reoprt" });
        b.PostBack("btnNextWeek", button: "btnNextWeek");
        Equal("C3", b.Listed, "another report type drops the filter");
    }

    /// <summary>
    /// The range applies only once both dates are given; day 1 to day 28 of last month catches
    /// report 7 on day 15.
    /// </summary>
    static void DateRange()
    {
        var b = Admin();
        b.PostBack("txt_from_date_search", set: new[] { "txt_from_date_search", Today(-1, 1) });
        Equal("C1,C2,C6", b.Listed, "one date alone changes nothing");
        b.PostBack("txt_to_date_search", set: new[] { "txt_from_date_search", Today(-1, 1), "txt_to_date_search", Today(-1, 28) });
        Equal("C7", b.Listed, "both dates");
        // A date that does not exist is refused by the database: logged, and the page still answers.
        long size = LogSize();
        // The from date here is a 31 February while the to date is valid, so the range is applied
        // and the impossible date reaches the query.
        b.PostBack("txt_to_date_search", set: new[] { "txt_from_date_search", "31-02-2026", "txt_to_date_search", Today(0, 1) });
        Check(b.Html.Contains("GridView1") || b.Html.Contains("ctl00_form1"), "the page still answers");
        Check(LogSince(size).Contains("31-02-2026"), "the failure is in the error log");
    }

    /// <summary>
    /// Previous and next step one month; next at the current month stays put and shows the end
    /// message.
    /// </summary>
    static void Months()
    {
        var b = Admin();
        b.PostBack("btn_Previous_week", button: "btn_Previous_week");
        Equal(first.AddMonths(-1).ToString("MMMM yyyy"), b.Month, "previous");
        Equal("C7", b.Listed, "the month before");
        b.PostBack("btnNextWeek", button: "btnNextWeek");
        Equal(first.ToString("MMMM yyyy"), b.Month, "next");
        Equal("C1,C2,C6", b.Listed, "this month again");
        b.PostBack("btnNextWeek", button: "btnNextWeek");
        Equal("You have reached end of the records.", b.EndMessage, "next at the current month");
        // From the current month, as many steps back as the month's number land in December of
        // last year: in March, three steps go to February, January and December.
        for (int i = 0; i < now.Month; i++) b.PostBack("btn_Previous_week", button: "btn_Previous_week");
        Equal("December " + (now.Year - 1), b.Month, "back across a January");
    }

    static void PagingAndExport()
    {
        // Eleven more Breakdown reports for Bulk Co, fillids 101 to 111, renamed B101 to B111 so
        // Listed can tell them from the seeded ones.
        for (int i = 1; i <= 11; i++)
        {
            Report(100 + i, 1, "Breakdown", "Leak", "Bulk Co", "Valve", "V-1", first);
            Sql("update fillcompalintreport set custname = @p0 where fillid = @p1", "B" + (100 + i), 100 + i);
        }
        // The finally removes the added rows even after a failure, so later tests see only the
        // seven seeded reports.
        try
        {
            var b = Admin();
            b.PostBack("ddl_customer_name_list", set: new[] { "ddl_customer_name_list", "Bulk Co" });
            Equal("11 records found.", b.Message, "the filter");
            // Ten of the eleven rows are expected on the first page, leaving one for page 2.
            Equal(10, b.Listed.Split(',').Length, "page 1");
            string page1 = b.Listed;
            // A grid page change is posted as the GridView1 target with the argument Page$2.
            b.PostBack("GridView1", "Page$2");
            // Page 2 must hold only Bulk Co rows, none of them seen on page 1, showing the
            // customer filter survived paging.
            Check(b.Listed.Length > 0 && b.Listed.Split(',').All(c => c.StartsWith("B")) && !page1.Contains(b.Listed), "page 2 keeps the filter: " + b.Listed);
            // The export button click, with no event target; the response is an Excel download
            // rather than a page.
            b.PostBack(null, button: "btn_exp1");
            Check(b.ContentType.StartsWith("application/ms-excel") && b.Disposition.Contains("report.xls"), "report.xls");
            // The export holds all eleven filtered rows, not just the visible page, and leaves out
            // the file link column.
            Equal(11, Regex.Matches(b.Html, "<td[^>]*>B\\d+</td>").Count, "the export holds the filtered reports");
            Check(!b.Html.Contains("hyper_filelink") && !b.Html.Contains(">File<"), "without the file column");
        }
        finally { Sql("delete from fillcompalintreport where fillid > 100"); }
    }

    /// <summary>
    /// Two months back holds no reports, so exporting there gives a message instead of a file.
    /// </summary>
    static void ExportNothing()
    {
        var b = Admin();
        b.PostBack("btn_Previous_week", button: "btn_Previous_week");
        b.PostBack("btn_Previous_week", button: "btn_Previous_week");
        b.PostBack(null, button: "btn_exp1");
        Equal("No Data For Exporting.", b.EndMessage, "no rows to export");
    }

    static void FileLink()
    {
        var b = Admin();
        // Splitting on "<tr>" gives one piece per row; Single throws unless exactly one row holds
        // the name.
        var rows = b.Html.Split(new[] { "<tr>" }, StringSplitOptions.None);
        Check(rows.Single(r => r.Contains(">C1<")).Contains("href=\"uploads/r1.pdf\""), "a report with a file shows a link");
        Check(!rows.Single(r => r.Contains(">C2<")).Contains("hyper_filelink"), "one without a file shows none");
    }

    /// <summary>
    /// Seeds notification rows for company 7 and employee 1; by the expected lists, reports 2 and 6
    /// land in the edited and deleted lists and report 1 in the added one, and each of the other
    /// three tables gets one row.
    /// </summary>
    static void Notifications()
    {
        Sql("insert into Add_Multiple_notificaions_fillreport values (1, 1, 7, 1), (2, 1, 7, 2), (6, 1, 7, 3)");
        Sql("insert into Add_Multiple_notificaions_amcreport values (4, 1, 7, 1)");
        Sql("insert into Add_Multiple_notificaions_Commissionreport values (3, 1, 7, 1)");
        Sql("insert into Add_Multiple_notificaions_Freeservicereport values (5, 1, 7, 1)");
        var b = Admin();
        foreach (var list in new[] { new[] { "editedshow", "C2" }, new[] { "deletedshow", "C6" }, new[] { "addedshow_c", "C1" } })
        {
            b.Get("ShowComplaintsReport.aspx?page=" + list[0]);
            Equal(list[1], b.Listed, list[0]);
        }
        // Showing an edited list leaves it in place, while showing an added list deletes its rows,
        // so the second visit finds none.
        b.Get("ShowComplaintsReport.aspx?page=editedshow");
        Equal("C2", b.Listed, "an edited list stays");
        b.Get("ShowComplaintsReport.aspx?page=addedshow_c");
        Equal("No Records Found.", b.Message, "an added list is cleared after showing");
        foreach (var list in new[] { new[] { "addedshow_amc", "rb_AMC_report", "C4" },
            new[] { "addedshow_service_c", "rb_commissioning_reoprt", "C3" }, new[] { "addedshow_service", "rb_warranty_service", "C5" } })
        {
            // Each of the other added lists needs its report type chosen after loading; the first
            // visit lists its report, the second finds it already cleared.
            for (int visit = 0; visit < 2; visit++)
            {
                b.Get("ShowComplaintsReport.aspx?page=" + list[0]);
                b.PostBack(list[1], set: new[] { "report_type", list[1] });
                if (visit == 0) Equal(list[2], b.Listed, list[0]);
                else Equal("No Records Found.", b.Message, list[0] + " cleared");
            }
        }
    }

    static void PageMethods()
    {
        var b = Admin();
        // The lambda reads b when called, not when created, so once b is replaced further calls go
        // through the new browser and its session. The answer is the "d" member of the JSON reply,
        // here a DataSet written as XML.
        Func<string, string, string> call = (method, json) => new JavaScriptSerializer()
            .Deserialize<Dictionary<string, string>>(b.Send("ShowComplaintsReport.aspx/" + method, json, "application/json"))["d"];
        string mobile = call("find_person_mobile_no", "{\"CID\": \"1\", \"user_id\": \"7\"}");
        Check(mobile.StartsWith("<NewDataSet>") && mobile.Contains("<fillid>1</fillid>") && mobile.Contains("<customernm>Acme Ltd</customernm>"), mobile);
        string machines = call("bindmachinedetails", "{\"enq_quot_id\": \"1\", \"userid\": \"7\"}");
        Check(machines.Contains("<MachineName>Lathe</MachineName>") && machines.Contains("<MChrs>3</MChrs>"), machines);
        string details = call("bindcomplaintdetails", "{\"enq_quot_id\": \"1\", \"userid\": \"7\"}");
        Check(details.Contains("<vendorcode>V-1</vendorcode>") && details.Contains("<visittype>Breakdown</visittype>"), details);
        string unknown = call("bindcomplaintdetails", "{\"enq_quot_id\": \"999\", \"userid\": \"7\"}");
        // An id with no report gives an empty <NewDataSet />.
        Check(unknown.Contains("NewDataSet /") && !unknown.Contains("vendorcode"), "an unknown id: " + unknown);
        long size = LogSize();
        // "abc" is not a number; the failure is logged as a FormatException and an empty data set
        // comes back.
        string bad = call("bindmachinedetails", "{\"enq_quot_id\": \"abc\", \"userid\": \"7\"}");
        Check(bad.Contains("NewDataSet /") && LogSince(size).Contains("FormatException"), "a non-numeric id is logged: " + bad);
        // Only the signed-in company's reports: signed out, or signed in to another company, nothing comes back.
        b = new Browser();
        // The first pass is a fresh browser with no sign-in, the second signs in to company 8;
        // every call still names user_id 7, and each of the three must come back empty.
        foreach (var signin in new[] { "", "other" })
        {
            if (signin != "") b.SignIn(signin, "pw3");
            string all = call("find_person_mobile_no", "{\"CID\": \"1\", \"user_id\": \"7\"}")
                + call("bindmachinedetails", "{\"enq_quot_id\": \"1\", \"userid\": \"7\"}")
                + call("bindcomplaintdetails", "{\"enq_quot_id\": \"1\", \"userid\": \"7\"}");
            Equal(3, Regex.Matches(all, "<NewDataSet />").Count, (signin == "" ? "signed out: " : "another company: ") + all);
        }
    }

    /// <summary>
    /// A failing test is counted and printed, and the run goes on.
    /// </summary>
    static void Run(string name, Action test)
    {
        try { test(); passed++; Console.WriteLine("PASS " + name); }
        catch (Exception e) { failed++; Console.WriteLine("FAIL " + name + ": " + e.Message); }
    }

    static int Main(string[] args)
    {
        // Arguments are the site's base url, ending in a slash, and its folder on disk; the
        // database is the SQLite file in that folder's App_Data.
        Browser.Init(args[0]);
        site = args[1];
        db = Path.Combine(site, "App_Data", "complaints.db");
        Seed();
        // Up to 120 tries half a second apart, about a minute, wait for the sign-in page to
        // render; after that the tests run whether or not it appeared.
        for (int i = 0; i < 120 && !new Browser().Get("index.aspx").Contains("txt_username"); i++) System.Threading.Thread.Sleep(500);
        Run("sign in", SignIn);
        Run("this month's reports", ThisMonth);
        Run("employee view", EmployeeView);
        Run("report types", ReportTypes);
        Run("filters", Filters);
        Run("date range and a refused date", DateRange);
        Run("months", Months);
        Run("paging and export", PagingAndExport);
        Run("export with no rows", ExportNothing);
        Run("file link", FileLink);
        Run("notification lists", Notifications);
        Run("page methods", PageMethods);
        Console.WriteLine(passed + " passed, " + failed + " failed");
        // Exit code 0 only when every test passed.
        return failed == 0 ? 0 : 1;
    }
}
