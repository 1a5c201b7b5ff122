using System;
using System.Collections;
using Microsoft.Win32;

namespace QuaroRix.Utilities
{
    /// <summary>
    /// Helper class for dealing with ODBC connections on a Windows platform.
    /// </summary>
    public class ODBCHelper
    {
        private ODBCHelper()
        {

        }

        private const string ODBC_LOC_IN_REGISTRY = @"SOFTWARE\ODBC\";
        private const string ODBC_INI_LOC_IN_REGISTRY = @"SOFTWARE\ODBC\ODBC.INI\";
        private const string DSN_LOC_IN_REGISTRY = @"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources\";
        private const string ODBCINST_INI_LOC_IN_REGISTRY = @"SOFTWARE\ODBC\ODBCINST.INI\";
        private const string ODBC_DRIVERS_LOC_IN_REGISTRY = @"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers\";

        /// <summary>
        /// Retrieves the array of ODBC drivers registered on the local machine.
        /// </summary>
        /// <returns>The array of ODBC drivers installed or null if there are none.</returns>        
        public static ODBCDriver[] GetODBCDrivers()
        {
            // Create an ArrayList to hold the Drivers
            ArrayList arr_Drivers = new ArrayList();
            // Stays null when no drivers are found, so callers must check for null rather than an
            // empty array.
            ODBCDriver[] arr_Result = null;

            // Open the ODBC registry key
            RegistryKey regODBCDrivers = OpenComplexSubKey(Registry.LocalMachine, ODBC_DRIVERS_LOC_IN_REGISTRY, false);
            if (regODBCDrivers != null)
            {
                // Driver names are the value names under "ODBC Drivers", not subkeys.
                string[] str_Drivers = regODBCDrivers.GetValueNames();
                regODBCDrivers.Close();

                if (str_Drivers != null)
                {
                    // Loop through each driver in the list
                    ODBCDriver driver;
                    foreach (string str_Driver in str_Drivers)
                    {
                        driver = GetODBCDriver(str_Driver);
                        // Process the found driver
                        if (driver != null)
                            arr_Drivers.Add(driver);
                    }

                    if (arr_Drivers.Count > 0)
                    {
                        arr_Result = new ODBCDriver[arr_Drivers.Count];
                        arr_Drivers.CopyTo(arr_Result, 0);
                    }
                }
            }

            return arr_Result;
        }

        /// <summary>
        /// Retrieves information about the given driver.
        /// </summary>
        /// <param name="driverName">Name of the driver to retrieve information about.</param>
        /// <returns>The ODBCDriver object for the given driver or null if the driver doesn't exist.</returns>        
        public static ODBCDriver GetODBCDriver(string driverName)
        {
            int int_Counter = 0;
            ODBCDriver driver = null;
            string[] arr_Keys = null;
            string[] arr_Attributes = null;

            // Open the ODBCINST.INI registry key
            RegistryKey regODBCInst = null;

            // Open the key for this driver            
            regODBCInst = OpenComplexSubKey(Registry.LocalMachine, ODBCINST_INI_LOC_IN_REGISTRY + driverName, false);
            if (regODBCInst != null)
            {
                // Load the names and values into arrays so we can use the method applicable
                // for both user and system DSN info
                arr_Keys = regODBCInst.GetValueNames();
                arr_Attributes = new string[arr_Keys.Length];
                foreach (string str_Key in arr_Keys)
                {
                    // A value that is missing or unreadable here makes ToString throw; keys and
                    // values stay aligned by index.
                    arr_Attributes[int_Counter] = regODBCInst.GetValue(str_Key).ToString();
                    int_Counter++;
                }

                // Get the DSN details from the arrays of keys and values
                driver = ODBCDriver.ParseForDriver(driverName, arr_Keys, arr_Attributes);

                regODBCInst.Close();
            }

            return driver;
        }

        /// <summary>
        /// Get all the System DSNs on the system.
        /// </summary>
        /// <returns>The ODBCDSN objects for all the system DSNs or null if there are no system DSNs.</returns>        
        public static ODBCDSN[] GetSystemDSNList()
        {
            return GetDSNList(Registry.LocalMachine);
        }

        /// <summary>
        /// Get the System DSN with the given name.
        /// </summary>
        /// <param name="dsnName">The name of the System DSN to retrieve.</param>
        /// <returns>The ODBCDSN object for the given system DSN or null if the system DSN doesn't exist.</returns>        
        public static ODBCDSN GetSystemDSN(string dsnName)
        {
            return GetDSN(Registry.LocalMachine, dsnName);
        }

        /// <summary>
        /// Get all the User DSNs on the system.
        /// </summary>
        /// <returns>The ODBCDSN objects for all the user DSNs or null if there are no user DSNs.</returns>        
        public static ODBCDSN[] GetUserDSNList()
        {
            return GetDSNList(Registry.CurrentUser);
        }

        /// <summary>
        /// Get the  User DSN with the given name.
        /// </summary>
        /// <param name="dsnName">The name of the User DSN to retrieve.</param>
        /// <returns>The ODBCDSN object for the given User DSN or null if the User DSN doesn't exist.</returns>        
        public static ODBCDSN GetUserDSN(string dsnName)
        {
            return GetDSN(Registry.CurrentUser, dsnName);
        }

        /// <summary>
        /// Retrieves the array of user or system DSNs.
        /// </summary>
        /// <param name="baseKey">The base key of the registry to read the DSNs from.</param>
        /// <returns>The array of ODBCDSN objects with all the DSN info for the base key or null if there are none.</returns>        
        private static ODBCDSN[] GetDSNList(RegistryKey baseKey)
        {
            // Create an ArrayList to hold the DSN entries
            ArrayList arr_DSNs = new ArrayList();
            ODBCDSN[] arr_Result = null;

            // A null base key yields null, the same as finding no DSNs.
            if (baseKey == null)
                return null;

            // Open the ODBC.ini registry key and the ODBC Data Sources key
            RegistryKey regODBCINI = OpenComplexSubKey(baseKey, DSN_LOC_IN_REGISTRY, false);
            if (regODBCINI != null)
            {
                string[] str_DSNs = regODBCINI.GetValueNames();
                if (str_DSNs != null)
                {
                    // Loop through each DSN in the list
                    ODBCDSN dsn;
                    foreach (string str_DSNName in str_DSNs)
                    {
                        dsn = GetDSN(baseKey, str_DSNName);
                        // Process the found DSN
                        if (dsn != null)
                            arr_DSNs.Add(dsn);
                    }

                    if (arr_DSNs.Count > 0)
                    {
                        arr_Result = new ODBCDSN[arr_DSNs.Count];
                        arr_DSNs.CopyTo(arr_Result, 0);
                    }
                }

                regODBCINI.Close();
            }

            return arr_Result;
        }

        /// <summary>
        /// Retrieves info about the given DSN for either user or system DSNs determined by the base key provided.
        /// </summary>
        /// <param name="baseKey">The base key of the registry to get the DSN info from.</param>
        /// <param name="dsnName">The DSN to retrieve info about.</param>
        /// <returns>The ODBCDSN for the DSN based on the base key provided or null if the DSN doesn't exist.</returns>        
        private static ODBCDSN GetDSN(RegistryKey baseKey, string dsnName)
        {
            int int_Counter = 0;
            string str_Driver = null;
            RegistryKey regODBCINI = null;
            RegistryKey regDSNValues = null;
            string[] arr_Keys = null;
            string[] arr_Attributes = null;
            ODBCDSN dsn = null;

            // Open the ODBC.ini\ODBC Data Sources registry key            
            regODBCINI = OpenComplexSubKey(baseKey, DSN_LOC_IN_REGISTRY, false);
            if (regODBCINI != null)
            {
                // Get the driver associated with this DSN; a DSN that is not listed has none.
                str_Driver = Convert.ToString(regODBCINI.GetValue(dsnName));

                regODBCINI.Close();
            }

            // Open key for this DSN.
            regDSNValues = OpenComplexSubKey(baseKey, ODBC_INI_LOC_IN_REGISTRY + dsnName, false);
            if (regDSNValues != null)
            {
                // Load the names and values into arrays so we can use the method applicable
                // for both user and system DSN info
                arr_Keys = regDSNValues.GetValueNames();
                arr_Attributes = new string[arr_Keys.Length];
                foreach (string str_Key in arr_Keys)
                {
                    arr_Attributes[int_Counter] = regDSNValues.GetValue(str_Key).ToString();
                    int_Counter++;
                }

                // Get the DSN details from the arrays of keys and values.
                dsn = ODBCDSN.ParseForODBCDSN(dsnName, str_Driver, arr_Keys, arr_Attributes);

                regDSNValues.Close();
            }

            return dsn;
        }

        /// <summary>
        /// This method takes a RegistryKey and a complex (separated by '\') string
        /// and recurses the keys while opening the new key.
        /// </summary>
        /// <param name="baseKey">
        /// The RegistryKey object to start from (i.e. Registry.CurrentUser)
        /// </param>
        /// <param name="complexKeyStr">
        /// The complex key to recurse and open (i.e. SOFTWARE\ODBC)
        /// </param>
        /// <param name="writable">
        /// Specifies whether or not the RegistryKey should be opened with write access. True specifies 
        /// that it will be opened with write access.
        /// </param>
        /// <returns>The RegistryKey object that results from recursing/opening all of the subkeys.</returns>        
        public static RegistryKey OpenComplexSubKey(RegistryKey baseKey, string complexKeyStr, bool writable)
        {
            // Start index of the current path segment within complexKeyStr.
            int int_KeyStart = 0;
            int int_SepInd = 0;
            string str_Key = complexKeyStr;
            RegistryKey regCurrKey = baseKey;

            // NULL checks
            if (baseKey == null)
                return null;
            if (complexKeyStr == null)
                return regCurrKey;

            do
            {
                // Each pass takes the text up to the next '\'; the trailing '\' in the path
                // constants produces an empty last segment, which is skipped.
                int_SepInd = complexKeyStr.IndexOf("\\", int_KeyStart);
                if (int_SepInd != -1)
                {
                    str_Key = complexKeyStr.Substring(int_KeyStart, int_SepInd - int_KeyStart);
                    int_KeyStart = int_SepInd + 1;
                }
                else
                {
                    str_Key = complexKeyStr.Substring(int_KeyStart);
                }
                if (!str_Key.Equals(string.Empty))
                {
                    // Each key on the way is closed once the next one is open; a missing key
                    // ends the walk with null.
                    RegistryKey regNextKey = regCurrKey.OpenSubKey(str_Key, writable);
                    if (regCurrKey != baseKey)
                        regCurrKey.Close();
                    regCurrKey = regNextKey;
                }
            } while (int_SepInd != -1 && regCurrKey != null);
            return regCurrKey;
        }
    }    
}
