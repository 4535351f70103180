using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using RenvoDor.Properties;
using DranoNo.Platform;


namespace RenvoDor.Platform
{
    /// <summary>
    /// Provides static access to data connectivity context.
    /// </summary>
    public static class DataConnector
    {

        /// <summary>
        /// Within each group, earlier entries are preferred: GetProvider returns the first one
        /// found installed on this machine.
        /// </summary>
        private static string[] SqlServerProviders = new string[] { "SQLNCLI10", "SQLNCLI", "SQLOLEDB" };
        private static string[] ExcelProviders     = new string[] { "Microsoft.ACE.OLEDB.12.0", "Microsoft.Jet.OLEDB.4.0" };
        private static string[] AccessProviders    = new string[] { "Microsoft.ACE.OLEDB.12.0", "Microsoft.Jet.OLEDB.4.0" };
        private static string[] TextFileProviders  = new string[] { "Microsoft.ACE.OLEDB.12.0", "Microsoft.Jet.OLEDB.4.0" };

        private static string[] OracleProviders    = new string[] { "OraOLEDB.Oracle", "MSDAORA" };
        private static string[] DB2Providers       = new string[] { "IBMDADB2" };
        private static string[] InformixProviders  = new string[] { "Ifxoledbc" };
        private static string[] MySqlProviders     = new string[] { "MySQLProv" };

        // Provider info is static so that we don't need to determine provider every time datasource is used.
        private static Dictionary<BindingSource, string[]> mProviders;

        /// <summary>
        /// An enumeration of the supported connection strings.
        /// </summary>
        public enum BindingSource
        {
            SqlServer = 0,
            Oracle = 1,
            DB2 = 2,
            Informix = 3,
            MySql = 4,
            Excel = 5,
            Text = 6,
            Access = 7
        }

        /// <remarks>
        /// These enumerations are used to store values in mCommand.Parameters[].Value arrays to save space.
        /// </remarks>
        /// <summary>
        /// An enumeration of the command parameters.
        /// </summary>
        public enum CmdParam
        {
            TextFile = 0,
            TextCol1Id = 1,
            TextCol2Id = 2,
            TextUnits1 = 3,
            TextUnits2 = 4,
            DbCmdType = 5,
            DbCmdText = 6,
            DbCol1Id = 7,
            DbCol2Id = 8,
            DbUnits1Id = 9,
            DbUnits2Id = 10,
            ExcelRange1 = 11,
            ExcelUnitFmt1 = 12,
            ExcelUnits1 = 13,
            ExcelField1 = 14,
            ExcelRange2 = 15,
            ExcelUnitFmt2 = 16,
            ExcelUnits2 = 17,
            ExcelField2 = 18
        }

        /// <summary>
        /// An enumeration of the connection parameters.
        /// </summary>
        public enum ConnectParam
        {
            // 0) A single parameter indicating the type of binding, 
            // and the rest of the parameters are provided for 
            // example original environment.  
            // ***In that case we ignore all the other params.  
            // Evently they can be read in and used to prompt for re-binding....
            DataSource = 0, // SqlServer, Access, Excel, or Text
            // 1) Excel path\filename
            ExcelFile = 1,
            // 2) Excel Headers (YES/NO)
            ExcelHeaders = 2,
            // 3) Access path\filename
            AccessFile = 3,
            // 4) Access user (UID)
            AccessUser = 4,
            // 5) Access password (PWD)
            AccessPwd = 5,
            // 6) SQL Server Trusted Security (TRUETRUST|FALSETRUST)
            SqlServerTrusted = 6,
            // 7) SQL Server instance name
            SqlServerName = 7,
            // 8) SQL Server database (Catalog)
            SqlServerDB = 8,
            // 9) SQL Server user (UID)
            SqlServerUser = 9,
            // 10) SQL Server password (PWD)
            SqlServerPwd = 10,
            // 11) Oracle database (Data Source)
            OracleDB = 11,
            // 12) Oracle User ID
            OracleUser = 12,
            // 13) Oracle User Password
            OraclePwd = 13,
            // 14) DB2 Sever
            DB2Server = 14,
            // 15) DB2 Database
            DB2DB = 15,
            // 16) DB2 Port
            DB2Port = 16,
            // 17) DB2 User ID
            DB2User = 17,
            // 18) DB2 Password
            DB2Pwd = 18,
            // 19) Informix Server
            InformixServer = 19,
            // 20) Informix Database
            InformixDB = 20,
            // 21) Informix User ID
            InformixUser = 21,
            // 22) Informix Password
            InformixPwd = 22,
            // 23) MySql Database
            MySqlDB = 23,
            // 24) MySQL User ID
            MySqlUser = 24,
            // 25) MySSQL Password
            MySqlPwd = 25,
            // 26) Text File Directory
            TextDirectory = 26,
            // 27) Text File Headers
            TextHeaders = 27,
        };

        /// <summary>
        /// An enumeration of available unit formatting options.
        /// </summary>
        public enum UnitsFormat
        {
            /// <summary>
            /// Units are user defined using DranoNo Student strings.
            /// </summary>
            UserDefined = 0,
            /// <summary>
            /// Units are pulled from the corresponding file header.
            /// If no header is present, then UserDefined units are 
            /// applied.
            /// </summary>
            Header = 1,
            /// <summary>
            /// Units are pulled from another column in the 
            /// binding source.
            /// </summary>
            Bound = 2
        }


        /// <summary>
        /// An collection of supported binding sources.
        /// </summary>
        public static System.Collections.Generic.ICollection<BindingSource> SupportedSources
        {
            get
            {
                List<BindingSource> supported = new List<BindingSource>();
                // Assumes InitProviders or GetProvider has already run; while mProviders is null
                // this throws.
                foreach (BindingSource source in mProviders.Keys)
                    if (GetProvider(source).Length > 0)
                        supported.Add(source);
                return supported;
            }
        }


        ///////////////////////////////////////////////////////////////////////
        // 
        // The following section is included for backwards compatibility 
        // and should be deprecated.
        //
        public static string GetConnectionString()
        {
            return string.Empty;
        }

        public static CommandType GetCommandType()
        {
            return CommandType.Text;
        }


        /// <summary>
        /// Returns the first installed provider for the source in preference order, or an empty
        /// string if none of its providers is installed or the source is unknown.
        /// </summary>
        private static string GetProvider(BindingSource format)
        {
            // Provider discovery is deferred until first use, and after that the registry scan is
            // not repeated.
            if (mProviders == null)
                InitProviders();

            string[] providerGroup = null;
            if (mProviders.TryGetValue(format, out providerGroup))
            {
                for (int index = 0; index < providerGroup.Length; index++)
                {
                    if (providerGroup[index] != null)
                        return providerGroup[index];
                }
            }

            return string.Empty;
        }




        /// <summary>
        /// Initializes the data connection providers that are installed on
        /// the user's machine.
        /// </summary>
        public static void InitProviders()
        {
            // Each slot array matches its candidate list, so a slot stays null until AddProvider
            // finds that provider installed.
            mProviders = new Dictionary<BindingSource, string[]>();
            mProviders.Add(BindingSource.SqlServer, new string[SqlServerProviders.Length]);
            mProviders.Add(BindingSource.Excel, new string[ExcelProviders.Length]);
            mProviders.Add(BindingSource.Access, new string[AccessProviders.Length]);
            mProviders.Add(BindingSource.Text, new string[TextFileProviders.Length]);
            mProviders.Add(BindingSource.Oracle, new string[OracleProviders.Length]);
            mProviders.Add(BindingSource.DB2, new string[DB2Providers.Length]);
            mProviders.Add(BindingSource.Informix, new string[InformixProviders.Length]);
            mProviders.Add(BindingSource.MySql, new string[MySqlProviders.Length]);

            LoadProviders();
        }

        /// <summary>
        /// Determines which data connection providers are installed on the user's machine.
        /// </summary>
        private static void LoadProviders()
        {
            // Scans every CLSID under HKEY_CLASSES_ROOT and keeps those with an OLEDB_SERVICES
            // value, which marks them as OLE DB providers.
            Microsoft.Win32.RegistryKey classesRoot = Microsoft.Win32.Registry.ClassesRoot;
            Microsoft.Win32.RegistryKey clsId = classesRoot.OpenSubKey("CLSID");
            if (clsId != null)
            {
                string[] clsIds = clsId.GetSubKeyNames();
                foreach (string id in clsIds)
                {
                    Microsoft.Win32.RegistryKey key = clsId.OpenSubKey(id);
                    // Assumes every listed subkey can be opened; a null key here would throw.
                    List<string> keyNames = new List<string>(key.GetValueNames());
                    if (keyNames.Contains("OLEDB_SERVICES"))
                    {
                        Microsoft.Win32.RegistryKey progIdKey = key.OpenSubKey("ProgID");
                        if (progIdKey != null)
                        {
                            // The default value of the ProgID subkey holds the provider's
                            // programmatic name.
                            object val = progIdKey.GetValue("");
                            if (val != null)
                            {
                                AddProvider(val.ToString());

                                // Some older providers report a version,
                                // but the connections string only accepts
                                // non-version providers (for example Microsoft.Jet.OLEDB.4.0)
                                string[] progIdStrs = val.ToString().Split('.');
                                // Drops the last dot-separated segment, so "Foo.Bar.1" becomes
                                // "Foo.Bar"; a name with no dot becomes an empty string, which
                                // matches no candidate.
                                string cleanProgId = string.Empty;
                                for (int index = 0; index < progIdStrs.Length-1; index++)
                                {
                                    cleanProgId += progIdStrs[index];
                                    if (index < progIdStrs.Length - 2)
                                        cleanProgId += ".";
                                }
                                AddProvider(cleanProgId);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records progId in the matching slot of every source that lists it, so one ACE or Jet
        /// provider fills the Excel, Access and Text entries together.
        /// </summary>
        private static void AddProvider(string progId)
        {
            int progIdIndex = -1;
            if (!((progIdIndex = Array.FindIndex(SqlServerProviders, id => id == progId)) == -1))
                mProviders[BindingSource.SqlServer][progIdIndex] = progId;
            if (!((progIdIndex = Array.FindIndex(ExcelProviders, id => id == progId)) == -1))
                mProviders[BindingSource.Excel][progIdIndex] = progId;
            if (!((progIdIndex = Array.FindIndex(AccessProviders, id => id == progId)) == -1))
                mProviders[BindingSource.Access][progIdIndex] = progId;
            if (!((progIdIndex = Array.FindIndex(TextFileProviders, id => id == progId)) == -1))
                mProviders[BindingSource.Text][progIdIndex] = progId;
            if (!((progIdIndex = Array.FindIndex(OracleProviders, id => id == progId)) == -1))
                mProviders[BindingSource.Oracle][progIdIndex] = progId;
            if (!((progIdIndex = Array.FindIndex(InformixProviders, id => id == progId)) == -1))
                mProviders[BindingSource.Informix][progIdIndex] = progId;
            if (!((progIdIndex = Array.FindIndex(MySqlProviders, id => id == progId)) == -1))
                mProviders[BindingSource.MySql][progIdIndex] = progId;
            if (!((progIdIndex = Array.FindIndex(DB2Providers, id => id == progId)) == -1))
                mProviders[BindingSource.DB2][progIdIndex] = progId;
        }

    }
}
