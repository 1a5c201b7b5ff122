/*
 * Keeps two ODBC connection strings, one for the repository and one for the history database, plus
 * the history DSN's driver name, all in static fields that the Set methods fill and the query
 * methods read. Each query creates its own connection, fills a DataSet through an OdbcDataAdapter
 * and returns it. On failure the error goes to Globals.ThrowError and an empty DataSet with no
 * tables is returned.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;

namespace QuaroRix.Utilities
{
    /// <summary>
    /// Static class for managing Database connections.
    /// </summary>
    class Database
    {
        static string str_RepositryDBConnection = "";
        static string str_HistoryDBConnection = "";

        /// <summary>
        /// The ODBC Driver Name.
        /// </summary>
        public static string str_DriverName = "";

        /// <summary>
        /// Builds a repository connection based on user inputs.
        /// </summary>
        public static void SetRepositoryConnection(string str_SourceName, string str_UserName, string str_Password)
        {
            // An empty source name yields "Dsn=;", the marker the query methods test for to detect
            // unset settings.
            str_RepositryDBConnection = "Dsn=" + str_SourceName + ";Uid=" + str_UserName + ";Pwd=" + str_Password + ";LONGDATACOMPAT=1;";
        }

        /// <summary>
        /// Builds a history connection based on user inputs.
        /// </summary>
        public static void SetHistoryConnection(string str_SourceName, string str_UserName, string str_Password)
        {
            // The driver name comes from the system DSN of that name in the registry.
            // DORMENEXFilter.GetTotalNumberOfHits checks it for "DB2" to choose FETCH FIRST over
            // TOP, so this must run before those history queries.
            ODBCDSN dsn = ODBCHelper.GetSystemDSN(str_SourceName);
            str_DriverName = dsn.GetDSNDriverName();
            str_HistoryDBConnection = "Dsn=" + str_SourceName + ";Uid=" + str_UserName + ";Pwd=" + str_Password + ";LONGDATACOMPAT=1;";
        }

        private OdbcConnection GetRepositoryDBConnection()
        {
            return new OdbcConnection(str_RepositryDBConnection);
        }

        /// <summary>
        /// Get  a dataset from the repository based on a given query.
        /// </summary>
        public static DataSet GetRepositoryDataset(string str_Query)
        {
            // The connection below reads the field again after the settings form has been shown,
            // so any string set in the meantime is the one used.
            if (str_RepositryDBConnection.Contains("Dsn=;"))
            {
                MessageBox.Show("Database settings not set.");
                Globals.frm_Main.ShowSettingsForm();
            }
            DataSet ds_Temp = new DataSet();
            // Fill opens the connection around the query and closes it again when it was not
            // already open.
            OdbcConnection cn = new OdbcConnection(str_RepositryDBConnection);
            OdbcDataAdapter da = new OdbcDataAdapter(str_Query, cn);
            try
            {
                da.Fill(ds_Temp);
                return ds_Temp;
            }
            catch (Exception e)
            {
                // A missing DSN is reported with a plainer message, and other errors pass on
                // unchanged. Either way the caller gets an empty DataSet with no tables.
                if (e.Message.Contains("Data source name not found"))
                    Globals.ThrowError(new Exception("Error connecting to DORMENEX database - check current settings and ODBC connections."), "GetRepositoryDataset");
                else
                    Globals.ThrowError(e, "GetRepositoryDataset");
                return new DataSet();
            }
        }

        /// <summary>
        /// Get  a dataset from the history Database using a supplied query.
        /// </summary>
        public static DataSet GetHistoryDataset(string str_Query)
        {
            if (str_HistoryDBConnection.Contains("Dsn=;"))
            {
                MessageBox.Show("Database settings not set.");
                Globals.frm_Main.ShowSettingsForm();
            }
            DataSet ds_Temp = new DataSet();
            OdbcConnection cn = new OdbcConnection(str_HistoryDBConnection);
            OdbcDataAdapter da = new OdbcDataAdapter(str_Query, cn);
            try
            {
                da.Fill(ds_Temp);
                return ds_Temp;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Data source name not found"))
                    Globals.ThrowError(new Exception("Error connecting to DORMENEX database - check current settings and ODBC connections."), "GetHistoryDataset");
                else
                    Globals.ThrowError(e, "GetHistoryDataset");
                Globals.frm_Main.ShowRunTime(false);
                return new DataSet();
            }
        }

        /// <summary>
        /// Get  a dataset from the history Database using a supplied query with positional (?) parameters.
        /// </summary>
        public static DataSet GetHistoryDataset(string str_Query, params string[] arr_Parameters)
        {
            if (str_HistoryDBConnection.Contains("Dsn=;"))
            {
                MessageBox.Show("Database settings not set.");
                Globals.frm_Main.ShowSettingsForm();
            }
            DataSet ds_Temp = new DataSet();
            OdbcConnection cn = new OdbcConnection(str_HistoryDBConnection);
            OdbcCommand cmd = new OdbcCommand(str_Query, cn);
            if (arr_Parameters != null)
            {
                // ODBC markers are positional: each ? takes the next value in array order, so
                // callers must pass values in the order the markers appear. DORMENEXFilter passes
                // the optional event instance first, then the filter ID, then the rule ID. A null
                // value is sent as an empty string.
                foreach (string str_Parameter in arr_Parameters)
                    cmd.Parameters.AddWithValue("?", str_Parameter ?? "");
            }
            // The adapter takes the prepared command, so the values travel as parameters instead
            // of being joined into the query text.
            OdbcDataAdapter da = new OdbcDataAdapter(cmd);
            try
            {
                da.Fill(ds_Temp);
                return ds_Temp;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Data source name not found"))
                    Globals.ThrowError(new Exception("Error connecting to DORMENEX database - check current settings and ODBC connections."), "GetHistoryDataset");
                else
                    Globals.ThrowError(e, "GetHistoryDataset");
                Globals.frm_Main.ShowRunTime(false);
                return new DataSet();
            }
        }
    }
}
