namespace QuaroRix.Utilities
{
    /// <summary>
    /// One ODBC data source name (DSN) as registered on the machine: its name and the driver it
    /// uses.
    /// </summary>
    public class ODBCDSN
    {
        private string str_DSNName = "";
        private string str_DriverName = "";

        private ODBCDSN()
        {

        }

        /// <summary>
        /// Builds an ODBCDSN from the values read for one DSN.
        /// </summary>
        /// <param name="dsnName">The name of the DSN.</param>
        /// <param name="driverName">The name of the driver the DSN uses.</param>
        /// <param name="keys">The value names stored under the DSN.</param>
        /// <param name="values">The values, in the same order as the keys.</param>
        public static ODBCDSN ParseForODBCDSN(string dsnName, string driverName, string[] keys, string[] values)
        {
            ODBCDSN dsn = new ODBCDSN();
            dsn.str_DSNName = dsnName;
            dsn.str_DriverName = driverName;
            return dsn;
        }

        /// <summary>
        /// Returns the name of the DSN.
        /// </summary>
        public string GetDSNName()
        {
            return str_DSNName;
        }

        /// <summary>
        /// Returns the name of the driver the DSN uses.
        /// </summary>
        public string GetDSNDriverName()
        {
            return str_DriverName;
        }

        /// <summary>
        /// The DSN's name, which is what a list of DSNs shows.
        /// </summary>
        public override string ToString()
        {
            return str_DSNName;
        }
    }
}
