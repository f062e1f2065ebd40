/*
 * Reads and writes the program's per-user configuration through static get/set pairs over the
 * current user's registry; the class holds no instance state. Most pairs read one named value of
 * the station key and return a hard-coded default when it is absent, and several setters delete
 * the value when it equals that default so the getter's fallback applies again. The database host,
 * user and password can also be seeded from a three-line text file that is read once into static
 * fields. Four subkey tables are loaded lazily into static collections on first use and written
 * through to the registry on every change. Changes to the database host, port, backup folder or
 * backup day rewrite a tab-separated text file under the public documents folder.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;


namespace UDI_API
{
	/// <summary>
	/// All settings live as values under HKCU\Software\MivoZa\UDI_Station, so each Windows user
	/// has their own copy. Getters reopen the key on every call and fall back to a default when the
	/// key or value is missing. Setters create the key if needed. Only the mapping, variable and
	/// count tables and the udiDemo.txt values are cached in static fields.
	/// </summary>
	public class Setting
    {
        /// <summary>
        /// First line of udiDemo.txt, or an empty string when the file could not be read. It also
        /// acts as the loaded flag for _initTry: while it is null, the file is read again on the
        /// next call.
        /// </summary>
        private static string _tryMySQL;
        /// <summary>
        /// Second line of the same file. It stays null if the file has only one line, because
        /// ReadLine returns null past the end of the file.
        /// </summary>
        private static string _tryUser;
        /// <summary>
        /// Third line of the same file, with the same null rule when the file is shorter than three
        /// lines.
        /// </summary>
        private static string _tryPassword;
        /// <summary>
        /// Fills the three fields from udiDemo.txt. The name has no folder, so it is resolved
        /// against the process's current working directory. The fields are set to empty strings
        /// before the read, so a missing or unreadable file leaves them empty and the non-null
        /// _tryMySQL stops any retry. An empty file behaves differently: ReadLine returns null,
        /// _tryMySQL becomes null again, and every later call reopens the file.
        /// </summary>
        private static void _initTry()
        {
            if (_tryMySQL == null)
            {
                _tryMySQL = "";
                _tryUser = "";
                _tryPassword = "";
                try
                {
                    // Any exception from opening or reading the file lands in the empty catch
                    // below, so callers only ever see empty or null fields and never an error.
                    StreamReader reader = File.OpenText("udiDemo.txt");
                    _tryMySQL = reader.ReadLine();
                    _tryUser = reader.ReadLine();
                    _tryPassword = reader.ReadLine();
                    reader.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// All three accessors run the one-time load first, so no caller reads the fields before
        /// _initTry has had a chance to fill them.
        /// </summary>
        private static string getTryMySQL()
        {
            _initTry();
            return _tryMySQL;
        }
        /// <summary>
        /// Can return null when the demo file has a single line, which GetUsername then passes on
        /// unless the registry holds a value.
        /// </summary>
        private static string getTryUser()
        {
            _initTry();
            return _tryUser;
        }
        /// <summary>
        /// Can return null when the demo file has fewer than three lines, which GetUserPassword
        /// passes on unless the registry holds a value.
        /// </summary>
        private static string getTryPassword()
        {
            _initTry();
            return _tryPassword;
        }

		/// <summary>
		/// Public so other code can open the same station key. Every flat setting in this class is
		/// stored as a value directly under it, and only the four tables use subkeys.
		/// </summary>
		public const string c_sUDIStationKeyName = @"Software\MivoZa\UDI_Station";

		// Language

		private const string c_sLangValueName = "Language";

		/// <summary>
		/// Returns the stored language code, or "en" when the key or the value is missing. Because
		/// it calls ToString on the stored object, a value of any registry type is accepted.
		/// </summary>
		public static string GetLang()
		{
            string sValue = "en";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sLangValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
			}
			return sValue;
		}

		/// <summary>
		/// CreateSubKey opens the key when it already exists and creates it otherwise, so the call
		/// works on first run and later alike. The using block closes the handle after the write.
		/// </summary>
		public static void SetLang(string sLang)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sLangValueName, sLang);
			}
		}

		// Sql IP

		private const string c_sSqlIPValueName = "SqlIP";

		/// <summary>
		/// Resolves the database host in three layers: a registry value wins, then the first line
		/// of udiDemo.txt, then the loopback address. For example, with no registry value and a
		/// demo file whose first line is a host name, that name is returned. With neither, the
		/// default is returned.
		/// </summary>
		public static string GetSqlIP()
		{
			string sValue = getTryMySQL();
            // IsNullOrEmpty catches both the empty string left by a missing file and the null left
            // by an empty file.
            if (string.IsNullOrEmpty(sValue))
            {
                sValue = "127.0.0.1";
            }
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sSqlIPValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		/// <summary>
		/// Writes the host and then refreshes the swap file, whose second line carries the host and
		/// port. The order matters because _writeSwapFileForService reads the host back from the
		/// registry rather than taking it as an argument.
		/// </summary>
		public static void SetSqlIP(string sIP)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sSqlIPValueName, sIP);
			}
            _writeSwapFileForService();
		}

        // Sql Port

        private const string c_sSqlPortValueName = "SqlPort";

        /// <summary>
        /// Returns 3306 unless a port value is stored. The cast to int expects a DWORD, which is
        /// the type SetSqlPort writes for an int argument. A value stored as text would make the
        /// cast throw InvalidCastException.
        /// </summary>
        public static int GetSqlPort()
        {
            int nValue = 3306;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sSqlPortValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        public static void SetSqlPort(int nPort)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                // The default is never stored: 3306 removes the value, and GetSqlPort then falls
                // back to the same number. For example, setting 3307 writes a DWORD 3307, and
                // setting 3306 afterwards deletes it.
                if (nPort == 3306)
                {
                    // DeleteValue with one argument throws when the name is missing, so the
                    // value's presence is checked first.
                    if (key.GetValue(c_sSqlPortValueName) != null)
                    {
                        key.DeleteValue(c_sSqlPortValueName);
                    }
                }
                else
                {
                    key.SetValue(c_sSqlPortValueName, nPort);
                }
            }
            // Runs after the using block has closed the key, so the swap file gets the new port,
            // or the default if the value was removed.
            _writeSwapFileForService();
        }

        /// <summary>
        /// True only when the resolved host, after the registry and demo-file layers, equals this
        /// exact name. The string comparison is ordinal and case-sensitive.
        /// </summary>
        public static Boolean IsTestSqlServer()
        {
            return (GetSqlIP() == "testdb.example");
        }

		// Company

		private const string c_sCompanyValueName = "Company";

		/// <summary>
		/// Empty string when no company is stored, so callers cannot tell an unset value from one
		/// explicitly set to empty.
		/// </summary>
		public static string GetCompany()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sCompanyValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		/// <summary>
		/// Writes the string as given and overwrites any earlier value of the same name.
		/// </summary>
		public static void SetCompany(string sCompany)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sCompanyValueName, sCompany);
			}
		}

		// Company Password

		private const string c_sCompanyPasswordValueName = "CompanyPassword";

		/// <summary>
		/// Returns the stored text unchanged, or an empty string when nothing is stored. Unlike the
		/// user password, it has no demo-file fallback.
		/// </summary>
		public static string GetCompanyPassword()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sCompanyPasswordValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		/// <summary>
		/// Stored as a plain string value under the station key, next to the company name.
		/// </summary>
		public static void SetCompanyPassword(string sPassword)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sCompanyPasswordValueName, sPassword);
			}
		}

        // Test Cloud

        private const string c_sTestCloudValueName = "TestCloud";

        /// <summary>
        /// SetValue stores a bool as text, because only Int32 and a few other types map to numeric
        /// registry kinds; the text "True" comes from Boolean.ToString. Any other text, including
        /// "False" or a lower-case "true", reads as false, and so does a missing value.
        /// </summary>
        public static Boolean IsTestCloud()
		{
            Boolean bValue = false;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sTestCloudValueName);
				if (oValue != null)
				{
                    bValue = (oValue.ToString() == "True");
				}
			}
            return bValue;
		}

        /// <summary>
        /// Always writes the value, so false is stored as the text "False" rather than deleted.
        /// </summary>
        public static void SetTestCloud(Boolean testCloud)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sTestCloudValueName, testCloud);
			}
		}

        // Username

		private const string c_sUsernameValueName = "Username";

		/// <summary>
		/// Same layering as GetSqlIP without the hard default: the registry value first, otherwise
		/// the second line of udiDemo.txt. If the demo file has exactly one line or is empty and no
		/// registry value exists, this returns null rather than an empty string.
		/// </summary>
		public static string GetUsername()
		{
            string sValue = getTryUser();
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sUsernameValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		/// <summary>
		/// Once written, the registry value hides the demo-file user name for every later read.
		/// </summary>
		public static void SetUsername(string sUsername)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sUsernameValueName, sUsername);
			}
		}

		// Sql Password

		private const string c_sUserPasswordValueName = "UserPassword";

		/// <summary>
		/// Registry value first, otherwise the third line of udiDemo.txt. As with the user name, a
		/// short demo file can make this return null.
		/// </summary>
		public static string GetUserPassword()
		{
			string sValue = getTryPassword();
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sUserPasswordValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		/// <summary>
		/// Once written, this value takes precedence over the demo file's third line.
		/// </summary>
		public static void SetUserPassword(string sPassword)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sUserPasswordValueName, sPassword);
			}
		}

        // Auto Logout

        private const string c_sAutoLogoutValueName = "AutoLogout";

        /// <summary>
        /// A missing value reads as false. Only the exact text "True", which is what SetAutoLogout
        /// writes for true, turns the setting on.
        /// </summary>
        public static Boolean IsAutoLogout()
        {
            Boolean bValue = false;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sAutoLogoutValueName);
                if (oValue != null)
                {
                    bValue = (oValue.ToString() == "True");
                }
            }
            return bValue;
        }

        /// <summary>
        /// Writes "True" or "False" and never deletes, so after the first call the value always
        /// exists.
        /// </summary>
        public static void SetAutoLogout(Boolean AutoLogout)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sAutoLogoutValueName, AutoLogout);
            }
        }

		// CSV Path

		private const string c_sCSVPathValueName = "CSVPath";

		/// <summary>
		/// Returns the path text without checking it; empty when unset. Nothing here confirms that
		/// the folder exists.
		/// </summary>
		public static string GetCSVPath()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sCSVPathValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		/// <summary>
		/// Stores whatever string is given, including an empty one, which GetCSVPath then returns
		/// as is.
		/// </summary>
		public static void SetCSVPath(string sCSVPath)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sCSVPathValueName, sCSVPath);
			}
		}

		// Print Package Path

		private const string c_sPrintPackagePathValueName = "PrintPackagePath";

		/// <summary>
		/// Empty string when unset; like the other path getters, it does not touch the file system.
		/// </summary>
		public static string GetPrintPackagePath()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrintPackagePathValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		public static void SetPrintPackagePath(string sPrintPackagePath)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sPrintPackagePathValueName, sPrintPackagePath);
			}
		}

		// Print Image Path

		private const string c_sPrintImagePathValueName = "PrintImagePath";

		/// <summary>
		/// Empty string when unset; the text is returned exactly as SetPrintImagePath stored it.
		/// </summary>
		public static string GetPrintImagePath()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrintImagePathValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		public static void SetPrintImagePath(string sPrintImagePath)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sPrintImagePathValueName, sPrintImagePath);
			}
		}

		// Print Check

		private const string c_sPrintCheckValueName = "PrintCheck";

		/// <summary>
		/// Defaults to 0. Like the port, it relies on the stored value being a DWORD for the int
		/// cast.
		/// </summary>
		public static int GetPrintCheck()
		{
			int nValue = 0;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrintCheckValueName);
				if (oValue != null)
				{
					nValue = (int)oValue;
				}
			}
			return nValue;
		}

		public static void SetPrintCheck(int nCheck)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				// 0 is the default, so it is stored by removing the value. Any other number,
				// including a negative one, is written as a DWORD.
				if (nCheck == 0)
				{
					if (key.GetValue(c_sPrintCheckValueName) != null)
					{
						key.DeleteValue(c_sPrintCheckValueName);
					}
				}
				else
				{
					key.SetValue(c_sPrintCheckValueName, nCheck);
				}
			}
		}

		// Print First Check

		private const string c_sPrintFirstCheckValueName = "PrintFirstCheck";

		/// <summary>
		/// Missing value or any text other than "True" reads as false.
		/// </summary>
		public static Boolean IsPrintFirstCheck()
		{
            Boolean bValue = false;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrintFirstCheckValueName);
				if (oValue != null)
				{
                    bValue = (oValue.ToString() == "True");
				}
			}
            return bValue;
		}

        /// <summary>
        /// Always writes the flag, so false is stored as "False" rather than removed.
        /// </summary>
        public static void SetPrintFirstCheck(Boolean PrintFirstCheck)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sPrintFirstCheckValueName, PrintFirstCheck);
			}
		}

		// Print Last Check

		private const string c_sPrintLastCheckValueName = "PrintLastCheck";

		/// <summary>
		/// Same text-to-bool rule as the other print flags; a missing value is false.
		/// </summary>
		public static Boolean IsPrintLastCheck()
		{
            Boolean bValue = false;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrintLastCheckValueName);
				if (oValue != null)
				{
                    bValue = (oValue.ToString() == "True");
				}
			}
            return bValue;
		}

		/// <summary>
		/// Always writes "True" or "False".
		/// </summary>
		public static void SetPrintLastCheck(Boolean PrintLastCheck)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sPrintLastCheckValueName, PrintLastCheck);
			}
		}

		// Print Middle Check

		private const string c_sPrintMiddleCheckValueName = "PrintMiddleCheck";

		/// <summary>
		/// Same text-to-bool rule; false unless the stored text is exactly "True".
		/// </summary>
		public static Boolean IsPrintMiddleCheck()
		{
            Boolean bValue = false;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrintMiddleCheckValueName);
				if (oValue != null)
				{
                    bValue = (oValue.ToString() == "True");
				}
			}
            return bValue;
		}

        /// <summary>
        /// Always writes the flag, never deletes it.
        /// </summary>
        public static void SetPrintMiddleCheck(Boolean PrintMiddleCheck)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sPrintMiddleCheckValueName, PrintMiddleCheck);
			}
		}

		// Print Duplicate

		private const string c_sPrintDuplicateValueName = "PrintDuplicate";

		/// <summary>
		/// Defaults to 1. Because SetPrintDuplicate deletes the value when given 1, an absent value
		/// and an explicit 1 are the same state.
		/// </summary>
		public static int GetPrintDuplicate()
		{
			int nValue = 1;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrintDuplicateValueName);
				if (oValue != null)
				{
					nValue = (int)oValue;
				}
			}
			return nValue;
		}

		public static void SetPrintDuplicate(int nDuplicate)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				// For example, setting 3 writes a DWORD 3, and setting 1 afterwards deletes it so
				// the getter returns its default of 1.
				if (nDuplicate == 1)
				{
					if (key.GetValue(c_sPrintDuplicateValueName) != null)
					{
						key.DeleteValue(c_sPrintDuplicateValueName);
					}
				}
				else
				{
					key.SetValue(c_sPrintDuplicateValueName, nDuplicate);
				}
			}
		}

		// Paper X

		private const string c_sPaperXValueName = "PrintPaddingLeft";

		/// <summary>
		/// Reads the value named PrintPaddingLeft, whatever the method name says. SetValue stores a
		/// double as its string form, so the getter casts to string and parses it back with
		/// double.Parse under the current culture. For example, SetPaperX(2.5) under a culture that
		/// uses a period writes "2.5", which parses back to 2.5.
		/// </summary>
		public static double GetPaperX()
		{
			double nValue = 0;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPaperXValueName);
				if (oValue != null)
				{
					nValue = double.Parse((string)oValue);
				}
			}
			return nValue;
		}

		/// <summary>
		/// Unlike the int settings, 0 is written rather than deleted; the getter's default of 0
		/// gives the same result either way.
		/// </summary>
		public static void SetPaperX(double nX)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sPaperXValueName, nX);
			}
		}

		// Paper Y

		private const string c_sPaperYValueName = "PrintPaddingTop";

		/// <summary>
		/// Same string round trip as GetPaperX, using the PrintPaddingTop value name; 0 when unset.
		/// </summary>
		public static double GetPaperY()
		{
			double nValue = 0;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPaperYValueName);
				if (oValue != null)
				{
					nValue = double.Parse((string)oValue);
				}
			}
			return nValue;
		}

		/// <summary>
		/// Stores the double as text under PrintPaddingTop.
		/// </summary>
		public static void SetPaperY(double nY)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sPaperYValueName, nY);
			}
		}

		// Margin X

		private const string c_sMarginXValueName = "PrintPaddingRight";

		/// <summary>
		/// Reads the PrintPaddingRight value and parses it from its string form, like the paper
		/// offsets; 0 when unset.
		/// </summary>
		public static double GetMarginX()
		{
			double nValue = 0;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sMarginXValueName);
				if (oValue != null)
				{
					nValue = double.Parse((string)oValue);
				}
			}
			return nValue;
		}

		/// <summary>
		/// Stores the double as text under PrintPaddingRight.
		/// </summary>
		public static void SetMarginX(double nX)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sMarginXValueName, nX);
			}
		}

		// Margin Y

		private const string c_sMarginYValueName = "PrintPaddingBottom";

		/// <summary>
		/// Reads the PrintPaddingBottom value and parses it the same way; 0 when unset.
		/// </summary>
		public static double GetMarginY()
		{
			double nValue = 0;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sMarginYValueName);
				if (oValue != null)
				{
					nValue = double.Parse((string)oValue);
				}
			}
			return nValue;
		}

		/// <summary>
		/// Stores the double as text under PrintPaddingBottom.
		/// </summary>
		public static void SetMarginY(double nY)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sMarginYValueName, nY);
			}
		}

		// Print DPI

		private const int _defaultPrintDPI = 300;
		private const string c_sPrintDPIValueName = "PrintDPI";

		/// <summary>
		/// Falls back to _defaultPrintDPI, which is 300, when nothing is stored. The setter always
		/// writes, so a stored 300 and an absent value read the same.
		/// </summary>
		public static int GetPrintDPI()
		{
			int nValue = _defaultPrintDPI;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrintDPIValueName);
				if (oValue != null)
				{
					nValue = (int)oValue;
				}
			}
			return nValue;
		}

        /// <summary>
        /// Writes any int, including 0 or a negative number, without range checks.
        /// </summary>
        public static void SetPrintDPI(int nDPI)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sPrintDPIValueName, nDPI);
			}
		}

		// Label Width

		private const int _defaultLabelWidth = 100;
		private const string c_sLabelWidthValueName = "LabelWidth";

		/// <summary>
		/// Defaults to 100 from _defaultLabelWidth. Nothing in this class converts the number
		/// between units; IsLabelInch is a separate flag stored beside it.
		/// </summary>
		public static int GetLabelWidth()
		{
			int nValue = _defaultLabelWidth;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sLabelWidthValueName);
				if (oValue != null)
				{
					nValue = (int)oValue;
				}
			}
			return nValue;
		}

		/// <summary>
		/// Always writes the DWORD, even when it equals the default.
		/// </summary>
		public static void SetLabelWidth(int nW)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sLabelWidthValueName, nW);
			}
		}

		// Label Height

		private const int _defaultLabelHeight = 60;
		private const string c_sLabelHeightValueName = "LabelHeight";

		/// <summary>
		/// Defaults to 60 from _defaultLabelHeight; the cast expects a DWORD, as SetLabelHeight
		/// writes.
		/// </summary>
		public static int GetLabelHeight()
		{
			int nValue = _defaultLabelHeight;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sLabelHeightValueName);
				if (oValue != null)
				{
					nValue = (int)oValue;
				}
			}
			return nValue;
		}

		/// <summary>
		/// Always writes the DWORD, even when it equals the default.
		/// </summary>
		public static void SetLabelHeight(int nH)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sLabelHeightValueName, nH);
			}
		}

		// Label Inch

		private const string c_sLabelInchValueName = "LabelInch";

		/// <summary>
		/// False unless the stored text is exactly "True"; a missing value is the normal false
		/// state because the setter deletes it.
		/// </summary>
		public static Boolean IsLabelInch()
		{
            Boolean bValue = false;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sLabelInchValueName);
				if (oValue != null)
				{
                    bValue = (oValue.ToString() == "True");
				}
			}
            return bValue;
		}

		public static void SetLabelInch(Boolean LabelInch)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				// False is stored by deleting the value, which the getter reads as false anyway.
				// True is written as the text "True".
				if (!LabelInch)
				{
					if (key.GetValue(c_sLabelInchValueName) != null)
					{
						key.DeleteValue(c_sLabelInchValueName);
					}
				}
				else
				{
					key.SetValue(c_sLabelInchValueName, LabelInch);
				}
			}
		}

		// Printer

		private const string c_sPrinterValueName = "Printer";

		/// <summary>
		/// Qualifies the key constant with its namespace and class, which names the same constant
		/// every other getter uses.
		/// </summary>
		public static string GetPrinter()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(UDI_API.Setting.c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sPrinterValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		/// <summary>
		/// Overwrites the printer name; an empty string is stored as an empty value, not deleted.
		/// </summary>
		public static void SetPrinter(string sPrinter)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(UDI_API.Setting.c_sUDIStationKeyName))
			{
				key.SetValue(c_sPrinterValueName, sPrinter);
			}
		}

		// Argox Model Name

		private const string c_sArgoxModelNameValueName = "ArgoxModelName";

		/// <summary>
		/// Returns the stored model name text, or an empty string when unset.
		/// </summary>
		public static string GetArgoxModelName()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sArgoxModelNameValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		public static void SetArgoxModelName(string sArgoxModelName)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sArgoxModelNameValueName, sArgoxModelName);
			}
		}

		// Argox USB Path

		private const string c_sArgoxUSBPathValueName = "ArgoxUSBPath";

		/// <summary>
		/// Returns the stored device path text, or an empty string when unset.
		/// </summary>
		public static string GetArgoxUSBPath()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sArgoxUSBPathValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		public static void SetArgoxUSBPath(string sArgoxUSBPath)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sArgoxUSBPathValueName, sArgoxUSBPath);
			}
		}

		// Domino IP

		private const string c_sDominoIPValueName = "DominoIP";

		/// <summary>
		/// Returns the stored address text unparsed, or an empty string when unset.
		/// </summary>
		public static string GetDominoIP()
		{
			string sValue = "";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
			if (key != null)
			{
				object oValue = key.GetValue(c_sDominoIPValueName);
				if (oValue != null)
				{
					sValue = oValue.ToString();
				}
			}
			return sValue;
		}

		public static void SetDominoIP(string sDominoIP)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
			{
				key.SetValue(c_sDominoIPValueName, sDominoIP);
			}
		}

        // Zebra Connection Type

        private const string c_sZebraConnTypeValueName = "ZebraConnType";

        /// <summary>
        /// Connection type is kept as free text; the getter returns an empty string when unset and
        /// does not validate the value.
        /// </summary>
        public static string GetZebraConnType()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sZebraConnTypeValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetZebraConnType(string sZebraConnType)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sZebraConnTypeValueName, sZebraConnType);
            }
        }

        // Zebra Printer Name

        private const string c_sZebraPrinterNameValueName = "ZebraPrinterName";

        /// <summary>
        /// Empty string when no name is stored.
        /// </summary>
        public static string GetZebraPrinterName()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sZebraPrinterNameValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetZebraPrinterName(string sZebraPrinterName)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sZebraPrinterNameValueName, sZebraPrinterName);
            }
        }

        // Windows Printer Name

        private const string c_sWindowsPrinterNameValueName = "WindowsPrinterName";

        /// <summary>
        /// Empty string when no name is stored; no check is made against installed printers.
        /// </summary>
        public static string GetWindowsPrinterName()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sWindowsPrinterNameValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetWindowsPrinterName(string sWindowsPrinterName)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sWindowsPrinterNameValueName, sWindowsPrinterName);
            }
        }

        // Print as Image

        private const string c_sPrintAsImageValueName = "PrintAsImage";

        /// <summary>
        /// Named without a Get or Is prefix, but it reads like the other flags: false unless the
        /// value is the text "True".
        /// </summary>
        public static Boolean PrintAsImage()
        {
            Boolean bValue = false;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sPrintAsImageValueName);
                if (oValue != null)
                {
                    bValue = (oValue.ToString() == "True");
                }
            }
            return bValue;
        }

        public static void SetPrintAsImage(Boolean AsImage)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                // False is stored by deleting the value, and true by writing "True", so the
                // registry only ever holds the true case.
                if (!AsImage)
                {
                    if (key.GetValue(c_sPrintAsImageValueName) != null)
                    {
                        key.DeleteValue(c_sPrintAsImageValueName);
                    }
                }
                else
                {
                    key.SetValue(c_sPrintAsImageValueName, AsImage);
                }
            }
        }

        // LotNum as One

        private const string c_sLotNumAsOneValueName = "LotNumAsOne";
        
        /// <summary>
        /// Same flag pattern as PrintAsImage: a missing value is false.
        /// </summary>
        public static Boolean LotNumAsOne()
        {
            Boolean bValue = false;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sLotNumAsOneValueName);
                if (oValue != null)
                {
                    bValue = (oValue.ToString() == "True");
                }
            }
            return bValue;
        }

        public static void SetLotNumAsOne(Boolean AsOne)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                // False deletes the value when present; true writes "True".
                if (!AsOne)
                {
                    if (key.GetValue(c_sLotNumAsOneValueName) != null)
                    {
                        key.DeleteValue(c_sLotNumAsOneValueName);
                    }
                }
                else
                {
                    key.SetValue(c_sLotNumAsOneValueName, AsOne);
                }
            }
        }

        // ERP Folder

        private const string c_sERPFolderPathValueName = "ERPFolder";

        /// <summary>
        /// Empty string when unset; returned without checking that the folder exists.
        /// </summary>
        public static string GetERPFolder()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERPFolderPathValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetERPFolder(string sERPFolderPath)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERPFolderPathValueName, sERPFolderPath);
            }
        }

        // ERP DI Index

        private const string c_sERP_DIIndexValueName = "ERPDIIndex";

        /// <summary>
        /// Defaults to 1, while the product, package and count indexes below default to 0. The
        /// setter always writes, so none of these index values is ever deleted.
        /// </summary>
        public static int GetERPDIIndex()
        {
            int nValue = 1;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERP_DIIndexValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        public static void SetERPDIIndex(int nIndex)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERP_DIIndexValueName, nIndex);
            }
        }

        // ERP DI Remark

        private const string c_sERPDIRemarkValueName = "ERPDIRemark";

        /// <summary>
        /// Empty string when no remark is stored.
        /// </summary>
        public static string GetERPDIRemark()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERPDIRemarkValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetERPDIRemark(string sRemark)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERPDIRemarkValueName, sRemark);
            }
        }

        // ERP Product Index

        private const string c_sERP_ProductIndexValueName = "ERPProductIndex";

        /// <summary>
        /// Defaults to 0; the cast expects a DWORD, as the setter writes.
        /// </summary>
        public static int GetERPProductIndex()
        {
            int nValue = 0;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERP_ProductIndexValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        public static void SetERPProductIndex(int nIndex)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERP_ProductIndexValueName, nIndex);
            }
        }

        // ERP Product Remark

        private const string c_sERPProductRemarkValueName = "ERPProductRemark";

        /// <summary>
        /// Empty string when no remark is stored.
        /// </summary>
        public static string GetERPProductRemark()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERPProductRemarkValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetERPProductRemark(string sRemark)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERPProductRemarkValueName, sRemark);
            }
        }

        // ERP Package Index

        private const string c_sERP_PackageIndexValueName = "ERPPackageIndex";

        /// <summary>
        /// Defaults to 0; stored as a DWORD by SetERPPackageIndex.
        /// </summary>
        public static int GetERPPackageIndex()
        {
            int nValue = 0;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERP_PackageIndexValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        public static void SetERPPackageIndex(int nIndex)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERP_PackageIndexValueName, nIndex);
            }
        }

        // ERP Package Remark

        private const string c_sERPPackageRemarkValueName = "ERPPackageRemark";

        /// <summary>
        /// Empty string when no remark is stored.
        /// </summary>
        public static string GetERPPackageRemark()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERPPackageRemarkValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetERPPackageRemark(string sRemark)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERPPackageRemarkValueName, sRemark);
            }
        }

        // ERP Count Index

        private const string c_sERP_CountIndexValueName = "ERPCountIndex";

        /// <summary>
        /// Defaults to 0; stored as a DWORD by SetERPCountIndex.
        /// </summary>
        public static int GetERPCountIndex()
        {
            int nValue = 0;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERP_CountIndexValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        public static void SetERPCountIndex(int nIndex)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERP_CountIndexValueName, nIndex);
            }
        }

        // ERP Count Remark

        private const string c_sERPCountRemarkValueName = "ERPCountRemark";

        /// <summary>
        /// Empty string when no remark is stored.
        /// </summary>
        public static string GetERPCountRemark()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERPCountRemarkValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetERPCountRemark(string sRemark)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERPCountRemarkValueName, sRemark);
            }
        }

        // ERP PI Index

        private const string c_sERP_PIIndexValueName = "ERPPIIndex";

        /// <summary>
        /// The value name is built by appending the number to the prefix, so there is one setting
        /// for each nPI. For example, nPI 2 reads ERPPIIndex2 and nPI 10 reads ERPPIIndex10.
        /// Missing names read as 0.
        /// </summary>
        public static int GetERPPIIndex(int nPI)
        {
            int nValue = 0;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERP_PIIndexValueName + nPI.ToString());
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        /// <summary>
        /// Writes under the same composed name the getter reads, so both calls must be given the
        /// same nPI.
        /// </summary>
        public static void SetERPPIIndex(int nPI, int nIndex)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERP_PIIndexValueName + nPI.ToString(), nIndex);
            }
        }

        // ERP PI Remark

        private const string c_sERP_PIRemarkValueName = "ERPPIRemark";

        /// <summary>
        /// Text counterpart of GetERPPIIndex, using the ERPPIRemark prefix plus the number; empty
        /// string when unset.
        /// </summary>
        public static string GetERPPIRemark(int nPI)
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sERP_PIRemarkValueName + nPI.ToString());
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        /// <summary>
        /// For example, nPI 3 writes the value ERPPIRemark3.
        /// </summary>
        public static void SetERPPIRemark(int nPI, string sRemark)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sERP_PIRemarkValueName + nPI.ToString(), sRemark);
            }
        }

        // ERP Label Mapping
        private static List<KeyValuePair<string, int>> _ERPLabelMappingList;
        /// <summary>
        /// This is spelled Mivoza here but MivoZa in c_sUDIStationKeyName. Registry key names are
        /// case-insensitive, so both open the same station key. The same applies to the other
        /// subkey names below.
        /// </summary>
        private const string c_sUDIStationERPLabelMappingKeyName = @"Software\Mivoza\UDI_Station\ERPLabelMapping";

        /// <summary>
        /// Builds the cache from every value under the label-mapping subkey, in the order
        /// GetValueNames returns them. The list is assigned before the key is opened, so a missing
        /// or empty subkey still leaves an empty, non-null list and later calls do not reload. Each
        /// value is cast to int, so every value there must be a DWORD.
        /// </summary>
        private static void _initERPLabelMappingList()
        {
            _ERPLabelMappingList = new List<KeyValuePair<string, int>>();
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationERPLabelMappingKeyName);
            if (key == null)
            {
                return;
            }
            string[] nameList = key.GetValueNames();
            if (nameList.Length == 0)
            {
                return;
            }
            foreach (String name in nameList)
            {
                int index = (int)key.GetValue(name);
                _ERPLabelMappingList.Add(new KeyValuePair<string, int>(name, index));
            }
        }

        /// <summary>
        /// Returns the cached list object itself, not a copy, so changes a caller makes to it alter
        /// the cache without reaching the registry.
        /// </summary>
        public static List<KeyValuePair<String, int>> GetERPLabelMappingList()
        {
            if (_ERPLabelMappingList == null)
            {
                _initERPLabelMappingList();
            }
            return _ERPLabelMappingList;
        }

        /// <summary>
        /// Linear search over the cache with an ordinal, case-sensitive name comparison; -1 signals
        /// no mapping. The registry is not reread after the first load, so values changed outside
        /// this class are not seen while the static list exists.
        /// </summary>
        public static int GetERPLabelMapping(String name)
        {
            if (_ERPLabelMappingList == null)
            {
                _initERPLabelMappingList();
            }
            foreach(KeyValuePair<string,int> kv in _ERPLabelMappingList)
            {
                if (kv.Key == name)
                {
                    return kv.Value;
                }
            }
            return -1;
        }

        /// <summary>
        /// Updates the cache and the registry together. An existing entry with the same index is
        /// left alone and nothing is written. A changed entry is removed and re-added, which moves
        /// it to the end of the list. A new name is appended and written.
        /// </summary>
        public static void SetERPLabelMapping(String name, int index)
        {
            if (_ERPLabelMappingList == null)
            {
                _initERPLabelMappingList();
            }
            foreach (KeyValuePair<string, int> kv in _ERPLabelMappingList)
            {
                if (kv.Key == name)
                {
                    if (kv.Value != index)
                    {
                        // Changing the list while it is being enumerated is only possible here
                        // because the method returns right afterwards; continuing the foreach
                        // would make the enumerator throw InvalidOperationException.
                        _ERPLabelMappingList.Remove(kv);
                        _ERPLabelMappingList.Add(new KeyValuePair<string, int>(name,index));
                        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationERPLabelMappingKeyName))
                        {
                            key.SetValue(name, index);
                        }
                    }
                    return;
                }
            }
            _ERPLabelMappingList.Add(new KeyValuePair<string, int>(name, index));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationERPLabelMappingKeyName))
            {
                key.SetValue(name, index);
            }
        }

        /// <summary>
        /// Removes the first cache entry with this name and its registry value; an unknown name
        /// does nothing. The registry value is deleted only when the name was in the cache, and the
        /// return after Remove keeps the foreach from advancing over the changed list.
        /// </summary>
        public static void DeleteEPRLabelMapping(String name)
        {
            if (_ERPLabelMappingList == null)
            {
                _initERPLabelMappingList();
            }
            foreach (KeyValuePair<string, int> kv in _ERPLabelMappingList)
            {
                if (kv.Key == name)
                {
                    _ERPLabelMappingList.Remove(kv);
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationERPLabelMappingKeyName))
                    {
                        key.DeleteValue(name);
                    }
                    return;
                }
            }
        }

        // DI Mapping
        private static Dictionary<string, string> _DImappingDict;
        /// <summary>
        /// Value names under this subkey are the keys of _DImappingDict and the values are their
        /// mapped text.
        /// </summary>
        private const string c_sUDIStationDImappingKeyName = @"Software\Mivoza\UDI_Station\DImapping";

        /// <summary>
        /// Loads every non-empty value into the dictionary and deletes the empty ones from the
        /// registry in a second pass, so an empty mapping never survives a load. The deletion comes
        /// after the loop and uses a separate writable handle, because OpenSubKey with one argument
        /// opens the key read-only.
        /// </summary>
        private static void _initDImappingList()
        {
            _DImappingDict = new Dictionary<string, string>();
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationDImappingKeyName);
            if (key == null)
            {
                return;
            }
            string[] nameList = key.GetValueNames();
            if (nameList.Length == 0)
            {
                return;
            }
            List<String> lstDelName = new List<string>();
            foreach (String name in nameList)
            {
                // ToString turns any stored type into text; the empty check then catches values
                // that were written as empty strings.
                string val = key.GetValue(name).ToString();
                if (string.IsNullOrEmpty(val))
                {
                    lstDelName.Add(name);   // Clear all that NULL
                }
                else
                {
                    // Uses the indexer rather than Add, so a repeated name overwrites the earlier
                    // entry instead of throwing.
                    _DImappingDict[name] = val;
                }
            }
            if (lstDelName.Count > 0)
            {
                using (RegistryKey k2 = Registry.CurrentUser.CreateSubKey(c_sUDIStationDImappingKeyName))
                {
                    foreach (String name in lstDelName)
                    {
                        k2.DeleteValue(name);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the DI has no mapping, because TryGetValue sets its out parameter to
        /// the default on a miss. Lookups use the dictionary's default comparer, which is ordinal
        /// and case-sensitive.
        /// </summary>
        public static string GetDImapping(string DI)
        {
            if (_DImappingDict == null)
            {
                _initDImappingList();
            }
            string r = null;
            _DImappingDict.TryGetValue(DI, out r);
            return r;
        }

        /// <summary>
        /// A null or empty value means removal: the entry leaves the dictionary, and the registry
        /// value is deleted only if the dictionary held it, so DeleteValue is never called on a
        /// missing name. Any other value is stored in both places, replacing an earlier mapping.
        /// </summary>
        public static void SetDImapping(string DI, string value)
        {
            if (_DImappingDict == null)
            {
                _initDImappingList();
            }
            if (string.IsNullOrEmpty(value))
            {   // Remove
                if (_DImappingDict.Remove(DI))
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationDImappingKeyName))
                    {
                        key.DeleteValue(DI);
                    }
                }
                return;
            }
            _DImappingDict[DI] = value;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationDImappingKeyName))
            {
                key.SetValue(DI, value);
            }
        }

        /// <summary>
        /// Counts only non-empty mappings, since the load discards empty ones and SetDImapping
        /// removes them rather than storing them.
        /// </summary>
        public static int DImappingCount()
        {
            if (_DImappingDict == null)
            {
                _initDImappingList();
            }
            return _DImappingDict.Count;
        }

        // Routine Backup Day

        public const string c_sRoutineBackupValueName = "RoutineBackupDay";

        /// <summary>
        /// Defaults to 30. _writeSwapFileForService also reads it and copies it into the swap file.
        /// </summary>
        public static int GetRoutineBackupDay()
        {
            int nValue = 30;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sRoutineBackupValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        /// <summary>
        /// Writes the day count and then refreshes the swap file. If no backup folder is set, the
        /// refresh deletes the file instead, so the count is not exported.
        /// </summary>
        public static void SetRoutineBackupDay(int nDay)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sRoutineBackupValueName, nDay);
            }
            _writeSwapFileForService();
        }

        // BAckup Folder

        public const string c_sBackupFolderPathValueName = "BackupFolder";

        /// <summary>
        /// An empty result turns the swap file off: _writeSwapFileForService deletes it rather than
        /// writing it.
        /// </summary>
        public static string GetBackupFolder()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sBackupFolderPathValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        /// <summary>
        /// Refreshes the swap file after writing; setting an empty string here deletes the file.
        /// </summary>
        public static void SetBackupFolder(string sBackupFolderPath)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sBackupFolderPathValueName, sBackupFolderPath);
            }
            _writeSwapFileForService();
        }

        /// <summary>
        /// Absolute path under the shared public documents folder, outside the per-user registry
        /// hive the settings live in. Within this class, only _writeSwapFileForService writes or
        /// deletes it.
        /// </summary>
        public const string BACKUP_SWAP_FILE = @"C:\Users\Public\Documents\UDiBar_backup.txt";

        /// <summary>
        /// Copies four settings into the swap file as two tab-separated lines: backup folder and
        /// day count, then database host and port. For example, a folder B with the default 30 days
        /// and the default port gives the lines "B&lt;tab&gt;30" and "&lt;host&gt;&lt;tab&gt;3306".
        /// An empty backup folder deletes the file instead. Values are reread from the registry, so
        /// callers must write their setting first. Any exception is swallowed silently.
        /// </summary>
        private static void _writeSwapFileForService()
        {
            try
            {
                if (string.IsNullOrEmpty(UDI_API.Setting.GetBackupFolder()))
                {
                    if (File.Exists(BACKUP_SWAP_FILE))
                    {
                        File.Delete(BACKUP_SWAP_FILE);
                    }
                    return;
                }
                // The false argument truncates an existing file, so each call replaces the whole
                // contents.
                StreamWriter writer = new StreamWriter(BACKUP_SWAP_FILE, false);
                writer.WriteLine(UDI_API.Setting.GetBackupFolder() + "\t" + UDI_API.Setting.GetRoutineBackupDay().ToString());
                // GetSqlIP here includes the demo-file and default fallbacks, so a host line is
                // written even when no host is stored.
                writer.WriteLine(UDI_API.Setting.GetSqlIP() + "\t" + UDI_API.Setting.GetSqlPort().ToString());
                writer.Close();
            }
            catch
            {
            }
        }

        // DI Variables 
        private static List<KeyValuePair<string, string>> _DIvariableList;

        /// <summary>
        /// Value names under this subkey are DI strings. The subkey name is spelled DIvaribles, and
        /// it must stay exactly that way to find values already stored.
        /// </summary>
        private const string c_sUDIStationDIvariableKeyName = @"Software\Mivoza\UDI_Station\DIvaribles";

        /// <summary>
        /// Loads every value under the subkey as text and keeps empty ones, unlike the DI mapping
        /// load. The list is created before the key is opened, so a missing subkey yields an empty
        /// list and no reload.
        /// </summary>
        private static void _initDIvariableList()
        {
            _DIvariableList = new List<KeyValuePair<string, string>>();
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationDIvariableKeyName);
            if (key == null)
            {
                return;
            }
            string[] nameList = key.GetValueNames();
            if (nameList.Length == 0)
            {
                return;
            }
            foreach (String name in nameList)
            {
                Object val = key.GetValue(name);
                _DIvariableList.Add(new KeyValuePair<string, string>(name, val.ToString()));
            }
        }

        /// <summary>
        /// Linear, case-sensitive search of the cache; null means no variable is stored for this
        /// DI.
        /// </summary>
        public static string GetDIvariable(string DI)
        {
            if (_DIvariableList == null)
            {
                _initDIvariableList();
            }
            foreach (KeyValuePair<string, string> kv in _DIvariableList)
            {
                if (kv.Key == DI)
                {
                    return kv.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing when the stored value already equals the new one. Otherwise any old entry
        /// is removed and the new pair appended, so an updated DI moves to the end of the list, and
        /// then the registry value is written.
        /// </summary>
        public static void SetDIvariable(string DI, string value)
        {
            if (_DIvariableList == null)
            {
                _initDIvariableList();
            }
            foreach (KeyValuePair<string, string> kv in _DIvariableList)
            {
                if (kv.Key == DI)
                {
                    if (kv.Value == value)
                    {
                        return;
                    }
                    _DIvariableList.Remove(kv);
                    // The break leaves the foreach immediately after Remove, since continuing to
                    // enumerate a changed list would throw.
                    break;
                }
            }
            _DIvariableList.Add(new KeyValuePair<string, string>(DI, value));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationDIvariableKeyName))
            {
                key.SetValue(DI, value);
            }
        }

        // DI Counts 
        private static List<KeyValuePair<string, int>> _DIcountList;

        private const string c_sUDIStationDIcountKeyName = @"Software\Mivoza\UDI_Station\DIcount";

        /// <summary>
        /// Same lazy load as the variable list, but each value is cast to int, so values under this
        /// subkey must be DWORDs.
        /// </summary>
        private static void _initDIcountList()
        {
            _DIcountList = new List<KeyValuePair<string, int>>();
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationDIcountKeyName);
            if (key == null)
            {
                return;
            }
            string[] nameList = key.GetValueNames();
            if (nameList.Length == 0)
            {
                return;
            }
            foreach (String name in nameList)
            {
                Object val = key.GetValue(name);
                _DIcountList.Add(new KeyValuePair<string, int>(name, (int)val));
            }
        }

        /// <summary>
        /// A DI with no stored count reads as 1, not 0. For example, a new DI returns 1 until
        /// SetDIcount stores another number.
        /// </summary>
        public static int GetDIcount(string DI)
        {
            if (_DIcountList == null)
            {
                _initDIcountList();
            }
            foreach (KeyValuePair<string, int> kv in _DIcountList)
            {
                if (kv.Key == DI)
                {
                    return kv.Value;
                }
            }
            return 1;
        }

        /// <summary>
        /// Works like SetDIvariable: an unchanged value writes nothing, a changed one moves to the
        /// end of the cache, and the registry gets the int as a DWORD. Storing 1 still writes a
        /// value, although 1 is also the default on read.
        /// </summary>
        public static void SetDIcount(string DI, int value)
        {
            if (_DIcountList == null)
            {
                _initDIcountList();
            }
            foreach (KeyValuePair<string, int> kv in _DIcountList)
            {
                if (kv.Key == DI)
                {
                    if (kv.Value == value)
                    {
                        return;
                    }
                    _DIcountList.Remove(kv);
                    // Leaving the loop here is required, for the same enumerator reason as in
                    // SetDIvariable.
                    break;
                }
            }
            _DIcountList.Add(new KeyValuePair<string, int>(DI, value));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationDIcountKeyName))
            {
                key.SetValue(DI, value);
            }
        }

        // User Estimated HashCode

		private const string c_sUserHashValueName = "UserHashCode";

        /// <summary>
        /// -1 means no hash has been stored. The setter writes any int, so a stored -1 reads the
        /// same as no value.
        /// </summary>
        public static int GetUserHashCode()
        {
            int nValue = -1;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sUserHashValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        /// <summary>
        /// Stores the int as a DWORD; negative numbers are written as given.
        /// </summary>
        public static void SetUserHashCode(int hashCode)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sUserHashValueName, hashCode);
            }
        }

        // Product Estimated HashCode

        private const string c_sProductHashValueName = "ProductHashCode";

        /// <summary>
        /// Same -1 default as the user hash; the cast expects a DWORD.
        /// </summary>
        public static int GetProductHashCode()
        {
            int nValue = -1;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sProductHashValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        public static void SetProductHashCode(int hashCode)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sProductHashValueName, hashCode);
            }
        }

        // Detail Estimated HashCode

        private const string c_sDetailHashValueName = "DetailHashCode";

        /// <summary>
        /// Same -1 default as the other hash values.
        /// </summary>
        public static int GetDetailHashCode()
        {
            int nValue = -1;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sDetailHashValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        public static void SetDetailHashCode(int hashCode)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sDetailHashValueName, hashCode);
            }
        }

        // TagPattern Folder

        private const string c_sTagFolderValueName = "TagFolder";

        /// <summary>
        /// Empty string when unset; returned without checking that the folder exists.
        /// </summary>
        public static string GetTagFolder()
        {
            string sValue = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sTagFolderValueName);
                if (oValue != null)
                {
                    sValue = oValue.ToString();
                }
            }
            return sValue;
        }

        public static void SetTagFolder(string sTagFolder)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sTagFolderValueName, sTagFolder);
            }
        }

        // RowLimit

        private const string c_sRowLimitValueName = "RowLimit";

        /// <summary>
        /// Falls back to _defaultLabelWidth, so an unset row limit reads as 100.
        /// </summary>
        public static int GetRowLimit()
        {
            int nValue = _defaultLabelWidth;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sUDIStationKeyName);
            if (key != null)
            {
                object oValue = key.GetValue(c_sRowLimitValueName);
                if (oValue != null)
                {
                    nValue = (int)oValue;
                }
            }
            return nValue;
        }

        /// <summary>
        /// Always writes the DWORD; no range is enforced.
        /// </summary>
        public static void SetRowLimit(int limit)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sUDIStationKeyName))
            {
                key.SetValue(c_sRowLimitValueName, limit);
            }
        }

    }
}
