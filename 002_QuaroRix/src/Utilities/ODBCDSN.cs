using System;
using System.Reflection;

namespace QuaroRix.Utilities
{
    /// <summary>
    /// One ODBC data source name (DSN) as registered on the machine: its name, the driver it uses,
    /// and the key/value pairs stored under it.
    /// </summary>
    public class ODBCDSN
    {
        //Fields
        //--------------------------------------

        private string str_DSNName = "";
        private string str_DriverName = "";
        /// <summary>
        /// The value names read for this DSN; arr_Values holds their values at the same index.
        /// </summary>
        private string[] arr_Keys = new string[0];
        private string[] arr_Values = new string[0];

        //Constructor
        //--------------------------------------

        private ODBCDSN()
        {

        }

        //Methods
        //------------------------------------

        /// <summary>
        /// Builds an ODBCDSN from the values read for one DSN.
        /// </summary>
        /// <param name="dsnName">The name of the DSN.</param>
        /// <param name="driverName">The name of the driver the DSN uses.</param>
        /// <param name="keys">The value names stored under the DSN.</param>
        /// <param name="values">The values, in the same order as the keys.</param>
        /// <returns>The new ODBCDSN, or null if it could not be built.</returns>
        public static ODBCDSN ParseForODBCDSN(string dsnName, string driverName, string[] keys, string[] values)
        {
            ODBCDSN dsn = null;

            try
            {
                dsn = new ODBCDSN();
                dsn.str_DSNName = dsnName ?? "";
                dsn.str_DriverName = driverName ?? "";
                if (keys != null)
                    dsn.arr_Keys = keys;
                if (values != null)
                    dsn.arr_Values = values;
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
                dsn = null;
            }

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
        /// Returns the name of the DSN, which is what a ComboBox listing DSNs shows.
        /// </summary>
        public override string ToString()
        {
            return str_DSNName;
        }
    }
}
