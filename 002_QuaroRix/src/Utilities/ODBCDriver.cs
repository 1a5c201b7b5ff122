using System;
using System.Reflection;

namespace QuaroRix.Utilities
{
    /// <summary>
    /// One ODBC driver as registered on the machine: its name and the key/value pairs stored
    /// under it.
    /// </summary>
    public class ODBCDriver
    {
        //Fields
        //--------------------------------------

        private string str_DriverName = "";
        /// <summary>
        /// The value names read for this driver; arr_Values holds their values at the same index.
        /// </summary>
        private string[] arr_Keys = new string[0];
        private string[] arr_Values = new string[0];

        //Constructor
        //--------------------------------------

        private ODBCDriver()
        {

        }

        //Methods
        //------------------------------------

        /// <summary>
        /// Builds an ODBCDriver from the values read for one driver.
        /// </summary>
        /// <param name="driverName">The name of the driver.</param>
        /// <param name="keys">The value names stored under the driver.</param>
        /// <param name="values">The values, in the same order as the keys.</param>
        /// <returns>The new ODBCDriver, or null if it could not be built.</returns>
        public static ODBCDriver ParseForDriver(string driverName, string[] keys, string[] values)
        {
            ODBCDriver driver = null;

            try
            {
                driver = new ODBCDriver();
                driver.str_DriverName = driverName ?? "";
                if (keys != null)
                    driver.arr_Keys = keys;
                if (values != null)
                    driver.arr_Values = values;
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
                driver = null;
            }

            return driver;
        }

        /// <summary>
        /// Returns the name of the driver.
        /// </summary>
        public string GetODBCDriverName()
        {
            return str_DriverName;
        }

        /// <summary>
        /// Returns the name of the driver.
        /// </summary>
        public override string ToString()
        {
            return str_DriverName;
        }
    }
}
