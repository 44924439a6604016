using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

/// <summary>
/// Runs SQL against the "constr" connection string through the provider that it names.
/// New SQL passes its values as @p0, @p1, ... parameters.
/// </summary>
public class dbconnect
{
    public static DataTable getData(string query, params object[] values)
    {
        ConnectionStringSettings constr = ConfigurationManager.ConnectionStrings["constr"];
        DbProviderFactory factory = DbProviderFactories.GetFactory(constr.ProviderName);
        using (DbConnection con = factory.CreateConnection())
        using (DbCommand cmd = factory.CreateCommand())
        {
            con.ConnectionString = constr.ConnectionString;
            cmd.Connection = con;
            cmd.CommandText = query;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            DbDataAdapter da = factory.CreateDataAdapter();
            da.SelectCommand = cmd;
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
    }
}
