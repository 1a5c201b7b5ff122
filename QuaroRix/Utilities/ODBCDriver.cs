namespace QuaroRix.Utilities
{
    /// <summary>
    /// One ODBC driver as registered on the machine.
    /// </summary>
    public class ODBCDriver
    {
        private string str_DriverName = "";

        private ODBCDriver()
        {

        }

        /// <summary>
        /// Builds an ODBCDriver from the values read for one driver.
        /// </summary>
        /// <param name="driverName">The name of the driver.</param>
        /// <param name="keys">The value names stored under the driver.</param>
        /// <param name="values">The values, in the same order as the keys.</param>
        public static ODBCDriver ParseForDriver(string driverName, string[] keys, string[] values)
        {
            ODBCDriver driver = new ODBCDriver();
            driver.str_DriverName = driverName;
            return driver;
        }

        /// <summary>
        /// Returns the name of the driver.
        /// </summary>
        public string GetODBCDriverName()
        {
            return str_DriverName;
        }

        public override string ToString()
        {
            return str_DriverName;
        }
    }
}
