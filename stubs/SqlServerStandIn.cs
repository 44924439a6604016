// Stand-in for SQL Server: an ADO.NET provider that runs the project's T-SQL on SQLite (Mono.Data.Sqlite).
// It does only what the project's SQL needs. SQLite already takes [bracketed names], LTRIM/RTRIM, DISTINCT,
// subqueries and @name parameters; CONVERT(type, expr, style) is rewritten onto the function below.
// Datetimes are kept as 'yyyy-MM-dd HH:mm:ss' text.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();

        static SqlServerStandInFactory()
        {
            SqliteFunction.RegisterFunction(typeof(ConvertStyle));
        }

        public override DbConnection CreateConnection() { return new SqliteConnection(); }
        public override DbCommand CreateCommand() { return new StandInCommand(); }
        public override DbParameter CreateParameter() { return new SqliteParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new SqliteDataAdapter(); }
    }

    // convert_style(expr, style): 103 turns 'dd/mm/yyyy' or 'dd-mm-yyyy' into a datetime, as SQL Server does,
    // refusing a date that does not exist; 106 turns a datetime into 'dd Mon yyyy'.
    [SqliteFunction(Name = "convert_style", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class ConvertStyle : SqliteFunction
    {
        const string Stored = "yyyy-MM-dd HH:mm:ss";

        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return DBNull.Value;
            string value = Convert.ToString(args[0], CultureInfo.InvariantCulture).Trim();
            switch (Convert.ToInt32(args[1]))
            {
                case 103:
                    DateTime date;
                    if (!DateTime.TryParseExact(value.Replace('-', '/'), new[] { "d/M/yyyy", "d/M/yyyy H:m:s" },
                            CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        throw new FormatException("Conversion failed when converting date and/or time from character string: " + value);
                    return date.ToString(Stored, CultureInfo.InvariantCulture);
                case 106:
                    return DateTime.ParseExact(value, new[] { Stored, "yyyy-MM-dd" }, CultureInfo.InvariantCulture,
                        DateTimeStyles.None).ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
                default:
                    throw new NotSupportedException("CONVERT style " + args[1]);
            }
        }
    }

    // A command that hands everything to a SqliteCommand, rewriting CONVERT(type, expr, style) on the way.
    public sealed class StandInCommand : DbCommand
    {
        static readonly Regex ConvertCall = new Regex(@"\bCONVERT\s*\(\s*\w+\s*(\(\s*\d+\s*\))?\s*,", RegexOptions.IgnoreCase);
        readonly SqliteCommand inner = new SqliteCommand();

        public override string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value == null ? null : ConvertCall.Replace(value, "convert_style("); }
        }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return inner.Connection; } set { inner.Connection = (SqliteConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (SqliteTransaction)value; } }
        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { inner.Prepare(); }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return inner.ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return inner.ExecuteScalar(); }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }
}
