/*
 * Keeps product and package metadata in the MySQL tables product_list, product_detail and
 * udisubmit, and parses and builds UDI strings made of "(code)value" pairs. A product changes
 * state in two steps: its current row is moved aside by prefixing its key with "S", then a new row
 * is inserted whose UOUUDI marks the state and whose tag holds a timestamp. GetProductList loads
 * the products once into a static cache and builds each package tree and a DI-to-package map
 * through _solveOneRoot; the lookup methods fill that cache on first use and _cleanLocalData drops
 * it. The submission methods expand a start UDI and count into consecutive codes and check or
 * insert each one in udisubmit, reporting failure through false or null and the shared _cnMsg
 * text.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// Passes null through and otherwise escapes with MySqlHelper; every query here is built by
        /// string concatenation, with values placed inside single-quoted literals after this call.
        /// </summary>
        private static string _sqlEscape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Approves a package's product only when that product is in script or phaseout mode,
        /// recording the change as a new row in product_list and on the in-memory node.
        /// </summary>
        public static bool ApproveProduct(PackageNode package)
        {
            ProductNode product = package.Product;
            // This branch runs when there is no product or when the product is in neither script
            // nor phaseout mode; a package that is itself flagged as script is unflagged and
            // resynced in memory only, and reports success without any SQL.
            if (product == null || !(product.IsScript() || product.IsPhaseout()))
            {
                if (package.isScript())
                {
                    package.setScript(false);
                    _syncProductPackages(product);
                    return true;
                }
                _cnMsg = "Can't approve non-script or non-phaseout mode product!";
                return false;
            }

            // The current row is archived by rewriting its key to "S" + DI, which is where
            // GetProductHistory reads it back; DI "(01)123" becomes "S(01)123".
            string sDI = "S" + product.DI;
            if (!_executeSingleSqlCmd("UPDATE product_list SET PRODUCT_PK_UNITPACKAGE = '"
                + _sqlEscape(sDI) + "' WHERE PRODUCT_PK_UNITPACKAGE = '" + _sqlEscape(product.DI) + "'"))
            {
                // A failed archive update returns before anything is inserted.
                return false;
            }

            string uou = product.GetUOU();
            // The UOUUDI value marks the approved state: with a UOU of "X" it becomes "L_X", and
            // with no UOU it is the fixed "LOCAL".
            string sUOUUDI = string.IsNullOrEmpty(uou) ? "LOCAL" : "L_" + uou;

            // The tag is the current time text plus the username; history lists are ordered by
            // this tag, newest first.
            string tag = _dateTimeToString(DateTime.Now) + " - " + Setting.GetUsername();
            // The new row goes in under the unprefixed DI, so it becomes the current row that
            // GetProductList loads.
            if (!_insertProductSQL(product.Name, product.Model, product.DI, sUOUUDI, tag))
            {
                return false;
            }

            // The cached node is updated only after both SQL steps have succeeded.
            product.UOUUDI = sUOUUDI;
            product.tag = tag;

            return true;
        }

        /// <summary>
        /// Phases out any product that is not in script mode, using the same archive-then-insert
        /// steps as ApproveProduct, with UOUUDI "P_" + UOU or "LOCAL_PHASEOUT".
        /// </summary>
        public static bool PhaseoutProduct(ProductNode product)
        {
            if (product == null || product.IsScript())
            {
                _cnMsg = "Can't phaseout script mode product!";
                return false;
            }

            string sDI = "S" + product.DI;
            if (!_executeSingleSqlCmd("UPDATE product_list SET PRODUCT_PK_UNITPACKAGE = '"
                + _sqlEscape(sDI) + "' WHERE PRODUCT_PK_UNITPACKAGE = '" + _sqlEscape(product.DI) + "'"))
            {
                return false;
            }

            string uou = product.GetUOU();
            string sUOUUDI = string.IsNullOrEmpty(uou) ? "LOCAL_PHASEOUT" : "P_" + uou;

            string tag = _dateTimeToString(DateTime.Now) + " - " + Setting.GetUsername();
            if (!_insertProductSQL(product.Name, product.Model, product.DI, sUOUUDI, tag))
            {
                return false;
            }

            product.UOUUDI = sUOUUDI;
            product.tag = tag;

            return true;
        }

        /// <summary>
        /// Returns an approved product, meaning one in neither script nor phaseout mode, to script
        /// mode with the same archive-then-insert steps, with UOUUDI "S_" + UOU or "LOCAL_SCRIPT".
        /// </summary>
        public static bool ScriptProduct(ProductNode product)
        {
            if (product == null || product.IsScript() || product.IsPhaseout())
            {
                _cnMsg = "Only approved product can back to script mode!";
                return false;
            }

            string sDI = "S" + product.DI;
            if (!_executeSingleSqlCmd("UPDATE product_list SET PRODUCT_PK_UNITPACKAGE = '"
                + _sqlEscape(sDI) + "' WHERE PRODUCT_PK_UNITPACKAGE = '" + _sqlEscape(product.DI) + "'"))
            {
                return false;
            }

            string uou = product.GetUOU();
            string sUOUUDI = string.IsNullOrEmpty(uou) ? "LOCAL_SCRIPT" : "S_" + uou;

            string tag = _dateTimeToString(DateTime.Now) + " - " + Setting.GetUsername();
            if (!_insertProductSQL(product.Name, product.Model, product.DI, sUOUUDI, tag))
            {
                return false;
            }

            product.UOUUDI = sUOUUDI;
            product.tag = tag;

            return true;
        }

        /// <summary>
        /// Computes a check digit from the first 13 characters, each taken as its offset from '0';
        /// shorter input returns -1. For "1234567890123" the even positions sum to 29 and the odd
        /// positions to 22, so (29*3+22)%10 = 9 and the result is 10-9 = 1.
        /// </summary>
        public static int SolveDIChecksum(string sDI)
        {
            if (sDI.Length < 13)
            {
                return -1;
            }
            int evenSum = 0;
            int oddSum = 0;
            int idx = 0;
            for (; idx < 13; idx++)
            {
                if (0 == (idx % 2))
                {
                    evenSum += (sDI[idx] - '0');
                }
                else
                {
                    oddSum += (sDI[idx] - '0');
                }
            }
            // A remainder of 0 stays 0 and any other remainder is complemented to 10, so the
            // result is always 0 to 9.
            int sum = (evenSum * 3 + oddSum) % 10;
            if (0 != sum)
            {
                sum = 10 - sum;
            }
            return sum;
        }

        /// <summary>
        /// Scans a CSV export at a fixed local path and checks the check digit of every "(01)" DI
        /// in the fifth field, sorting the results into local mismatch and match lists.
        /// File.OpenText throws when the file is missing.
        /// </summary>
        public static bool CheckDynamoCSV()
        {
            int errCount = 0;
            List<ErrorDI> errList = new List<ErrorDI>();
            List<ErrorDI> correctList = new List<ErrorDI>();

            using (StreamReader reader = File.OpenText(@"C:\Users\user\Downloads\results (1).csv"))
            {
                string info;
                int recCount = 0;
                while (null != (info = reader.ReadLine()))
                {
                    recCount++;
                    // Fields are split on the quote-comma-quote sequence, so quoted fields come
                    // apart at their boundaries; a line with fewer than five fields throws on
                    // sattrs[4].
                    string[] sattrs = info.Split(
                        new string[] { "\",\"" },
                        StringSplitOptions.RemoveEmptyEntries);
                    string sourceDI = sattrs[4];
                    int idx = 0;
                    // Each search resumes 4 characters past the previous match, so the first
                    // search starts at index 4; IndexOf returning -1 ends the loop.
                    while (sourceDI.Length > idx + 4 && 0 < (idx = sourceDI.IndexOf("(01)", idx + 4)))
                    {
                        errCount++;
                        // The 14 characters after "(01)" are the 13 digits fed to SolveDIChecksum
                        // plus the stored check digit at index 13; fewer than 14 remaining
                        // characters make Substring throw.
                        string sDI = sourceDI.Substring(idx + 4, 14);
                        int oriChecksum = sDI[13] - '0';
                        int checksum = SolveDIChecksum(sDI);
                        ErrorDI error = new ErrorDI();
                        error.PRIMARY_UDI_DI = sattrs[0];
                        error.C_ACCOUNT = sattrs[1];
                        error.DI = "(01)" + sDI;
                        error.CheckSum = checksum;
                        // The two lists stay local to this method, and the method returns true
                        // once the whole file has been read.
                        if (oriChecksum != checksum)
                        {
                            errList.Add(error);
                            continue;
                        }
                        correctList.Add(error);
                    }
                }
                reader.Close();
                return true;
            }
        }

        /// <summary>
        /// Reports whether the cloud account or product list differs from the saved snapshot by
        /// comparing response hash codes. It returns false when any of the three saved hashes is -1
        /// or when the company or password setting is empty.
        /// </summary>
        public static bool CheckCompanyDataChanged()
        {
            if (-1 == Setting.GetUserHashCode() || -1 == Setting.GetProductHashCode()
                || -1 == Setting.GetDetailHashCode())
            {
                return false;
            }
            if (string.IsNullOrEmpty(Setting.GetCompany())
                || string.IsNullOrEmpty(Setting.GetCompanyPassword()))
            {
                return false;
            }

            // The trial or release server base URL is chosen by the test-cloud setting, the same
            // choice UploadCompanyData makes.
            string sApiUrl = Setting.IsTestCloud() ? MetaData.TrialServerUrl : MetaData.ReleaseServerUrl;
            string sApi = sApiUrl + "api/user_account";
            // The form body has a fixed ADMIN role, and its values are URL-encoded so that '&' or
            // '=' in the credentials cannot split fields.
            string sPostData = "account=" + System.Net.WebUtility.UrlEncode(Setting.GetCompany()) + "&rolecode=ADMIN&password="
                + System.Net.WebUtility.UrlEncode(Setting.GetCompanyPassword());
            // The user check runs first and short-circuits: a changed user response returns true
            // without querying the product list. Equal string hash codes count as unchanged.
            if (_httpPostRequest(sApi, sPostData).GetHashCode() != Setting.GetUserHashCode())
            {
                return true;
            }

            sApi = sApiUrl + "api/productlist";
            if (_httpPostRequest(sApi, sPostData).GetHashCode() != Setting.GetProductHashCode())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Serializes the whole cached product list as JSON and posts it as the data field. Besides
        /// the DI, UOUUDI, name and model, it sends fixed values: account ADMIN, brand "a", status
        /// "Draft" and empty strings. Success requires a parsed response whose status is "200".
        /// </summary>
        public static bool UploadCompanyData()
        {
            string sApiUrl = Setting.IsTestCloud() ? MetaData.TrialServerUrl : MetaData.ReleaseServerUrl;
            string sApi = sApiUrl + "api/putProductList";
            string sPostData = "account=" + System.Net.WebUtility.UrlEncode(Setting.GetCompany()) + "&rolecode=ADMIN&password="
                + System.Net.WebUtility.UrlEncode(Setting.GetCompanyPassword());

            ProductListJson productJson = new ProductListJson();
            productJson.status = "200";
            productJson.description = new List<Product>();
            // On the first call GetProductList queries the database and builds the cache.
            foreach (ProductNode node in GetProductList())
            {
                Product product = new Product();
                product.PRODUCT_PK_UNITPACKAGE = node.DI;
                product.UOUUDI = node.UOUUDI;
                product.account = "ADMIN";
                product.PRODUCT_COMMON_NAME = node.Name;
                product.BRAND_NAME = "a";
                product.MODEL_NAME = node.Model;
                product.VERSION = "";
                product.PRODUCT_NUMBER = "";
                product.APPROVEDSTATUS = "Draft";
                product.APPROVEDBY = "";
                productJson.description.Add(product);
            }
            string sData = Newtonsoft.Json.JsonConvert.SerializeObject(productJson);
            sPostData = sPostData + "&data=" + System.Net.WebUtility.UrlEncode(sData);
            string sResult = _httpPostRequest(sApi, sPostData);
            ResponseCode response;
            try
            {
                // A response that is not valid JSON lands in the catch block, which stores the
                // exception and the raw response in _cnMsg.
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseCode>(sResult);
            }
            catch (Exception ex)
            {
                _cnMsg = "Put Product List data from cloud server failed for:\n" + ex.ToString() + "\n\t" + sResult;
                return false;
            }
            if (response.status != "200")
            {
                _cnMsg = "Put Product List data from cloud server failed for:\n" + response.description;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empties and drops both caches so the next GetProductList reloads from the database.
        /// Clear runs first, so a caller still holding the list GetProductList returned sees it
        /// empty.
        /// </summary>
        private static void _cleanLocalData()
        {
            if (null != _productList)
            {
                _productList.Clear();
                _productList = null;
            }
            if (null != _packageMap)
            {
                _packageMap.Clear();
                _packageMap = null;
            }
            _deleteSqlConnection();
        }

        /// <summary>
        /// Returns the archived product rows, those keyed "S" + DI, newest tag first. With SELECT *
        /// the columns are read by position as DI, UOUUDI, name, model and tag, which depends on
        /// the table's column order. The connection is closed only when the query succeeded.
        /// </summary>
        public static List<ProductNode> GetProductHistory(ProductNode product)
        {
            List<ProductNode> subProductList = new List<ProductNode>();
            MySqlDataReader rdr;
            if (_executeQuerySqlCmd("SELECT * FROM udidb.product_list WHERE PRODUCT_PK_UNITPACKAGE = 'S" + _sqlEscape(product.DI) + "' ORDER BY tag DESC", out rdr))
            {
                while (rdr.Read())
                {
                    ProductNode node = new ProductNode();
                    node.DI = rdr[0].ToString();
                    node.UOUUDI = rdr[1].ToString();
                    node.Name = rdr[2].ToString();
                    node.Model = rdr[3].ToString();
                    node.tag = rdr[4].ToString();
                    subProductList.Add(node);
                }
                _closeSqlConnection();
            }
            return subProductList;
        }

        /// <summary>
        /// Sorts in descending order by swapping the operands, using string.CompareTo, which
        /// compares with the current culture.
        /// </summary>
        private static int ComparePackageHistory(PackageNode x, PackageNode y)
        {
            return y.tag.CompareTo(x.tag);
        }

        /// <summary>
        /// Rebuilds every archived package tree stored under "S" + DI and returns their roots
        /// newest first. Each depth-0 row starts a new tree, and deeper rows attach beneath it, so
        /// the rows must arrive in tree order with each child after its parent.
        /// </summary>
        public static List<PackageNode> GetPackageHistory(ProductNode product)
        {
            List<PackageNode> packageList = new List<PackageNode>();
            MySqlDataReader rdr;
            if (_executeQuerySqlCmd("SELECT * FROM udidb.product_detail WHERE PRODUCT_PK_UNITPACKAGE = 'S" + _sqlEscape(product.DI) + "'", out rdr))
            {
                PackageNode root = null;
                while (rdr.Read())
                {
                    // Rows with fewer than 15 columns are skipped because _rdrToPackage reads
                    // columns up to index 14.
                    if (rdr.FieldCount >= 15)
                    {
                        PackageNode package = _rdrToPackage(rdr);
                        package.Product = product;

                        if (0 == package.Depth)
                        {
                            packageList.Add(package);
                            root = package;
                            continue;
                        }
                        // For depth d the walk steps d-1 times into the last child: a depth-1 row
                        // attaches to the root, and a depth-2 row attaches to
                        // root.Children.Last().
                        PackageNode parent = root;
                        for (int idx = 0; idx < package.Depth - 1; idx++)
                        {
                            parent = parent.Children.Last();
                        }
                        if (null == parent.Children)
                        {
                            parent.Children = new List<PackageNode>();
                        }
                        parent.Children.Add(package);
                    }
                }
            }
            // Here the connection is closed whether or not the query succeeded.
            _closeSqlConnection();
            packageList.Sort(ComparePackageHistory);
            return packageList;
        }

        /// <summary>
        /// Requires the "(01)" prefix and at least 18 characters, which is the 4-character prefix
        /// plus a 14-character DI.
        /// </summary>
        public static bool CheckUDI(string UDI)
        {
            if (string.IsNullOrEmpty(UDI) || UDI.Length < 18 || !UDI.StartsWith("(01)"))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the first 18 characters, "(01)" and 14 characters, without checking the prefix,
        /// so "(01)12345678901234(10)AB" gives "(01)12345678901234".
        /// </summary>
        public static string UDItoDI(string UDI)
        {
            if (string.IsNullOrEmpty(UDI) || UDI.Length < 18)
            {
                return null;
            }
            return UDI.Substring(0, 18);
        }

        /// <summary>
        /// Returns what follows the 18-character DI, or null when nothing follows.
        /// </summary>
        public static string UDItoPI(string UDI)
        {
            if (string.IsNullOrEmpty(UDI) || UDI.Length <= 18)
            {
                return null;
            }
            return UDI.Substring(18);
        }

        /// <summary>
        /// Reads the idx-th (0-based) "(code)value" field of a PI string. With "(17)991231(10)AB"
        /// and idx 1 it gives code 10 and value "AB". The value runs to the next '(' or to the end.
        /// A code that is not numeric leaves code at 0 but still returns true, because TryParse
        /// overwrites the -1.
        /// </summary>
        public static bool PItoField(string PI, int idx, out int code, out string value)
        {
            code = -1;
            value = null;
            if (string.IsNullOrEmpty(PI))
            {
                return false;
            }
            int brackStart = 0, brackEnd = 0;
            // The loop runs idx+1 times, leaving brackEnd on the '(' of the wanted field; it
            // returns false when there are too few fields.
            for (int th = 0; th <= idx; th++)
            {
                brackEnd = PI.IndexOf('(', brackStart);
                if (brackEnd < 0)
                {
                    return false;
                }
                brackStart = brackEnd + 1;
            }
            int nextBrack = PI.IndexOf(')', brackEnd);
            if (nextBrack < 0)
            {
                return false;
            }
            Int32.TryParse(PI.Substring(brackEnd + 1, nextBrack - brackEnd - 1), out code);
            brackStart = PI.IndexOf('(', nextBrack + 1);
            if (brackStart < 0)
            {
                value = PI.Substring(nextBrack + 1);
            }
            else
            {
                value = PI.Substring(nextBrack + 1, brackStart - nextBrack - 1);
            }
            return true;
        }

        /// <summary>
        /// Searches SupportPICode in order. An unsupported code returns index 0, so it is named
        /// with whatever entry sits first in the name arrays.
        /// </summary>
        public static int PICodeToSupportIndex(int code)
        {
            for (int idx = 0; idx < SupportPICode.Length; idx++)
            {
                if (code == SupportPICode[idx])
                {
                    return idx;
                }
            }
            return 0;
        }

        /// <summary>
        /// The language is matched exactly: "zh-Hant" or "zh-Hans", while any other value, null
        /// included, falls back to SupportPICodeName. Each name array is indexed in parallel with
        /// SupportPICode.
        /// </summary>
        private static string[] _solvePICodeNameArray(string lang)
        {
            if ("zh-Hant" == lang)
            {
                return SupportPICodeName_zh_Hant;
            }
            if ("zh-Hans" == lang)
            {
                return SupportPICodeName_zh_Hans;
            }
            return SupportPICodeName;
        }

        public static string[] PICodeNameArray(string lang)
        {
            return _solvePICodeNameArray(lang);
        }

        public static string CodeToString(int code, string lang)
        {
            return _solvePICodeNameArray(lang)[PICodeToSupportIndex(code)];
        }

        /// <summary>
        /// For example, code 10 gives "(10)" followed by the name found for 10 in the chosen
        /// language.
        /// </summary>
        public static string PICodeToString(int code, string lang)
        {
            return "(" + code.ToString() + ")" + CodeToString(code, lang);
        }

        /// <summary>
        /// Builds display text for a run of count codes. With count 1 it returns sUDI unchanged,
        /// and with no variable it returns "sUDI ^ count". Otherwise sVariable is the trailing
        /// start number: "(01)X(21)A001" with variable "001" and count 5 gives "(01)X(21)A001 ~
        /// 005". When another AI follows (21), that AI comes after the end number instead. A
        /// variable that is not numeric makes Int64.Parse throw.
        /// </summary>
        public static string FormMultiUDI(string sUDI, string sVariable, int count)
        {
            if (1 == count)
            {
                return sUDI;
            }
            if (string.IsNullOrEmpty(sVariable))
            {
                return sUDI + " ^ " + count.ToString();
            }
            int nDigit = sVariable.Length;
            long num = Int64.Parse(sVariable);
            string sConstant = sUDI.Substring(0, sUDI.Length - nDigit);
            string sNextPI;
            _solveNextPI(sUDI, nDigit, ref sConstant, out sNextPI);
            // The end value is start + count - 1, padded to the variable's width; a larger number
            // simply grows longer than nDigit.
            string sEnd = (num + (count - 1)).ToString();
            return sConstant + num.ToString().PadLeft(nDigit, '0')
                + " ~ " + sEnd.PadLeft(nDigit, '0') + sNextPI;
        }

        /// <summary>
        /// Splits a string of "(code)value" pairs from its start, so "(01)123(10)AB" gives
        /// (1,"123") and (10,"AB"). It stops at the first position that does not open a bracket or
        /// at a code that is not numeric, and a value containing '(' is cut there.
        /// </summary>
        public static List<KeyValuePair<int, string>> UDItoCodeList(string UDI)
        {
            List<KeyValuePair<int, string>> codeList = new List<KeyValuePair<int, string>>();
            int idx = 0;
            while (idx >= 0 && '(' == UDI[idx])
            {
                int brackEnd = UDI.IndexOf(')', idx + 1);
                int code;
                // IndexOf returning -1 gives a brackEnd below idx, which stops parsing when no
                // closing bracket follows.
                if (brackEnd < idx || !Int32.TryParse(UDI.Substring(idx + 1, brackEnd - idx - 1), out code))
                {
                    break;
                }
                idx = UDI.IndexOf('(', brackEnd + 1);
                string sValue;
                if (idx > brackEnd)
                {
                    sValue = UDI.Substring(brackEnd + 1, idx - brackEnd - 1);
                }
                else
                {
                    sValue = UDI.Substring(brackEnd + 1);
                }
                codeList.Add(new KeyValuePair<int, string>(code, sValue));
            }

            return codeList;
        }

        /// <summary>
        /// Parses a six-character YYMMDD string with the century fixed at 2000, so "991231" becomes
        /// the last day of 2099. The wrong length or non-numeric parts return DateTime.MinValue,
        /// but numbers out of range, such as month 13, reach the DateTime constructor, which
        /// throws.
        /// </summary>
        public static DateTime PIDateStringToDate(string sPIDate)
        {
            if (6 != sPIDate.Length)
            {
                return DateTime.MinValue;
            }
            int year, month, day;
            if (!Int32.TryParse(sPIDate.Substring(0, 2), out year)
                || !Int32.TryParse(sPIDate.Substring(2, 2), out month)
                || !Int32.TryParse(sPIDate.Substring(4), out day))
            {
                return DateTime.MinValue;
            }
            year += 2000;
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Input that does not parse is returned as given. The default "yyyy/MM/dd" format writes
        /// '/' as the current culture's date separator.
        /// </summary>
        public static string PIDateStringFormat(string sPIDate, string format = "")
        {
            DateTime dtVal = PIDateStringToDate(sPIDate);
            if (dtVal == DateTime.MinValue)
            {
                return sPIDate;
            }
            if (string.IsNullOrEmpty(format))
            {
                format = "yyyy/MM/dd";
            }
            return dtVal.ToString(format);
        }

        /// <summary>
        /// Writes the year unpadded and the month and day zero-padded, with literal '/' separators,
        /// which StringToDate reads back.
        /// </summary>
        public static string DateToString(DateTime date)
        {
            return string.Format("{0}/{1:00}/{2:00}", date.Year, date.Month, date.Day);
        }

        /// <summary>
        /// Empty parts are dropped before counting, so repeated slashes still give three fields.
        /// Any part that is not numeric, or a date out of range, returns DateTime.MinValue.
        /// </summary>
        public static DateTime StringToDate(string sDate)
        {
            string[] attrs = sDate.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (3 != attrs.Length)
            {
                return DateTime.MinValue;
            }
            int year;
            if (!Int32.TryParse(attrs[0], out year))
            {
                return DateTime.MinValue;
            }
            int month;
            if (!Int32.TryParse(attrs[1], out month))
            {
                return DateTime.MinValue;
            }
            int day;
            if (!Int32.TryParse(attrs[2], out day))
            {
                return DateTime.MinValue;
            }
            try
            {
                return new DateTime(year, month, day);
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Uses the 24-hour Hour value, so the result is always HH:mm:ss with two digits each.
        /// </summary>
        public static string TimeToString(DateTime date)
        {
            return date.Hour.ToString("00") + ":" + date.Minute.ToString("00") + ":" + date.Second.ToString("00");
        }

        /// <summary>
        /// When info.Origin.Y is 3, the method returns info.Size and then increments it, so each
        /// such call hands out the next number and changes the passed TagInfo. Otherwise, if the
        /// last pair's code is 10, 21 or 22, it parses the trailing digits of that value, so
        /// "(21)XXX000001" gives 1; any other code gives -1. A value with no trailing digits makes
        /// Int32.Parse("") throw.
        /// </summary>
        public static int UDItoSerial(string sUDI, TagInfo info)
        {
            int serial = -1;
            if (3 == info.Origin.Y)
            {
                return info.Size++;
            }
            List<KeyValuePair<int, string>> codeList = UDItoCodeList(sUDI);
            if (10 == codeList.Last().Key || 21 == codeList.Last().Key || 22 == codeList.Last().Key)
            {
                int idx = codeList.Last().Value.Length - 1;
                for (; idx >= 0 && char.IsNumber(codeList.Last().Value[idx]); idx--) ;
                serial = Int32.Parse(codeList.Last().Value.Substring(idx + 1));
            }
            return serial;
        }

        /// <summary>
        /// Maps 0 to 15 to '0'-'9' and 'A'-'F'; values outside that range give '0'.
        /// </summary>
        private static char _numToHex(long num)
        {
            if (num < 0 || num > 15)
            {
                return '0';
            }
            if (num < 10)
            {
                return (char)('0' + num);
            }
            return (char)('A' + num - 10);
        }

        /// <summary>
        /// Writes the low 4*digit bits of num as digit hex characters, most significant first; 255
        /// with 3 digits gives "0FF".
        /// </summary>
        private static string _numToNHex(long num, int digit)
        {
            string sHex = "";
            for (int idx = digit - 1; idx >= 0; idx--)
            {
                sHex = sHex + _numToHex((num >> (idx * 4)) & 15).ToString();
            }
            return sHex;
        }

        /// <summary>
        /// Packs digits from fixed positions into 24 hex characters. Index 4 and indices 14 to 16
        /// form subCode, and indices 5 to 13 form mainCode. For "(01)01234567890128" with serial 1,
        /// mainCode 123456789 &gt;&gt; 28 is 0, giving 'C'; its low 28 bits give "75BCD15"; subCode
        /// 12 &lt;&lt; 2 is 48, giving "0030"; so the result is "302C75BCD150030000000001".
        /// </summary>
        public static string UDItoSGTIN(string sUDI, int serial)
        {
            int mainCode = Int32.Parse(sUDI.Substring(5, 9));
            int subCode = Int32.Parse(sUDI[4].ToString() + sUDI.Substring(14, 3));
            return "302" + _numToHex(12 + (mainCode >> 28)).ToString()
                + _numToNHex(mainCode & 0xfffffff, 7)
                + _numToNHex((subCode << 2) | (long)serial >> 36, 4)
                + _numToNHex(serial & 0xfffffffff, 9);
        }

        /// <summary>
        /// Joins the 14 characters after "(01)" with everything after the first "(10)", later AIs
        /// included: "(01)01234567890128(10)AB" gives "01234567890128AB".
        /// </summary>
        public static string UDItoLGTIN(string sUDI)
        {
            string sLGTIN = sUDI.Substring(4, 14);
            int idx = sUDI.IndexOf("(10)");
            if (idx > 0)
            {
                sLGTIN += sUDI.Substring(idx + 4);
            }
            return sLGTIN;
        }

        /// <summary>
        /// An empty product list counts as local; otherwise only the first product decides.
        /// </summary>
        public static bool IsLocalMode()
        {
            List<ProductNode> productNodeList = GetProductList();
            return productNodeList.Count == 0 || productNodeList[0].IsLocal();
        }
        /// <summary>
        /// Returns the cached list, building it on the first call. The list and map are created
        /// before the query, so a failed query leaves an empty cache that is not retried until
        /// _cleanLocalData. Only keys starting with "(01)" are loaded, which excludes the archived
        /// "S"-prefixed rows.
        /// </summary>
        public static List<ProductNode> GetProductList()
        {
            if (_productList != null)
            {
                return _productList;
            }
            _productList = new List<ProductNode>();
            _packageMap = new Dictionary<string, PackageNode>();
            MySqlDataReader rdr;
            if (!_executeQuerySqlCmd("SELECT PRODUCT_COMMON_NAME, MODEL_NAME, PRODUCT_PK_UNITPACKAGE,UOUUDI,tag FROM udidb.product_list", out rdr))
            {
                return _productList;
            }
            while (rdr.Read())
            {
                // The FieldCount check matches the five columns named in the SELECT.
                if (5 == rdr.FieldCount && rdr[2].ToString().StartsWith("(01)"))
                {
                    ProductNode node = new ProductNode();
                    node.Name = rdr[0].ToString();
                    node.Model = rdr[1].ToString();
                    node.DI = rdr[2].ToString();
                    node.UOUUDI = rdr[3].ToString();
                    node.tag = rdr[4].ToString();
                    _productList.Add(node);
                }
            }
            // The reader's connection is closed before the per-product detail queries run.
            _closeSqlConnection();
            foreach (ProductNode node in _productList)
            {
                _solveOneRoot(node.DI, node);
            }
            return _productList;
        }

        /// <summary>
        /// Fills the cache when needed and then looks up the exact key, which is either a trimmed
        /// package DI or a product's original DI; an unknown key returns null.
        /// </summary>
        public static PackageNode GetPackageDI(string DI)
        {
            if (_productList == null)
            {
                GetProductList();
            }
            PackageNode package = null;
            _packageMap.TryGetValue(DI, out package);
            return package;
        }

        /// <summary>
        /// Returns the first product whose GetUOU() equals the argument exactly, or null.
        /// </summary>
        public static ProductNode GetProductUOU(string DI)
        {
            if (_productList == null)
            {
                GetProductList();
            }
            foreach (ProductNode product in _productList)
            {
                if (product.GetUOU() == DI)
                {
                    return product;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps one product_detail row by column position. Index 1 is the DI, 2 the depth, 3 the
        /// note, 4 to 6 the counts, 7 the number of PI codes stored from index 8 on, and 14 the
        /// tag. Unparsable numbers become 0.
        /// </summary>
        private static PackageNode _rdrToPackage(MySqlDataReader rdr)
        {
            PackageNode package = new PackageNode();
            string sDI = rdr[1].ToString();
            // The DI is cut at the second '(', so "(01)123(10)X" is stored as "(01)123"; the
            // search starts at index 1 to skip the leading bracket.
            int secidx = sDI.IndexOf('(', 1);
            if (secidx > 0)
            {
                package.DI = sDI.Substring(0, secidx);
            }
            else
            {
                package.DI = sDI;
            }
            package.NOTE = rdr[3].ToString();
            Int32.TryParse(rdr[4].ToString(), out package.QUANTITY);
            Int32.TryParse(rdr[5].ToString(), out package.UnitsInPackage);
            Int32.TryParse(rdr[6].ToString(), out package.UnitsInPerPackage);
            Int32.TryParse(rdr[7].ToString(), out int countPICODE);
            package.detailList = new List<KeyValuePair<int, string>>();
            for (int idx = 0; idx < countPICODE; idx++)
            {
                // Each detail such as "(10)ABC" becomes the pair (10, "ABC").
                string sDetail = rdr[idx + 8].ToString();
                int brackStart = sDetail.IndexOf('(');
                int brackEnd = sDetail.IndexOf(')');
                int code;
                Int32.TryParse(sDetail.Substring(brackStart + 1, brackEnd - brackStart - 1), out code);
                package.detailList.Add(new KeyValuePair<int, string>(code, sDetail.Substring(brackEnd + 1)));
            }
            package.tag = rdr[14].ToString();
            Int32.TryParse(rdr[2].ToString(), out int packageDepth);
            package.Depth = packageDepth;

            return package;
        }

        /// <summary>
        /// Builds one product's package tree from product_detail and registers its nodes in
        /// _packageMap. The first valid row becomes the root whatever its depth, and later rows
        /// attach by the same depth walk as GetPackageHistory. A query failure shows a message box
        /// and returns false.
        /// </summary>
        private static bool _solveOneRoot(string DI, ProductNode product)
        {
            MySqlDataReader rdr;
            if (!_executeQuerySqlCmd("SELECT * FROM udidb.product_detail WHERE PRODUCT_PK_UNITPACKAGE = '" + _sqlEscape(DI) + "'", out rdr))
            {
                MessageBox.Show(_cnMsg, "Database Error");
                return false;
            }
            PackageNode root = null;
            while (rdr.Read())
            {
                if (rdr.FieldCount >= 15)
                {
                    PackageNode package = _rdrToPackage(rdr);
                    package.Product = product;

                    if (null == root)
                    {
                        root = package;
                        product.rootPackage = root;
                        continue;
                    }
                    PackageNode parent = root;
                    for (int idx = 0; idx < package.Depth - 1; idx++)
                    {
                        parent = parent.Children.Last();
                    }
                    if (null == parent.Children)
                    {
                        parent.Children = new List<PackageNode>();
                    }
                    parent.Children.Add(package);
                    // Children are keyed by their trimmed DI, and a later node with the same DI
                    // replaces an earlier one in the map.
                    _packageMap[package.DI] = package;
                }
            }
            _closeSqlConnection();
            // The root is registered after its children, so it wins any clash with a child that
            // has the same trimmed DI.
            if (root != null)
            {
                _packageMap[root.DI] = root; // trim DI as Key, too
                if (DI != root.DI)
                {
                    _packageMap[DI] = root; // original DI as Key
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves a full UDI through its first 18 characters, so attached PI fields do not affect
        /// the lookup.
        /// </summary>
        public static PackageNode GetPackageUDI(string UDI)
        {
            string DI = UDItoDI(UDI);
            if (string.IsNullOrEmpty(DI))
            {
                return null;
            }
            return GetPackageDI(DI);
        }

        /// <summary>
        /// Builds an example UDI: a fixed demonstration string when there is no package, and
        /// otherwise the package DI followed by a placeholder for each detail code in stored order.
        /// Codes 11, 16 and 17 take today's date as yyMMdd, and codes not listed add nothing.
        /// </summary>
        public static string GetSampleUDI(PackageNode package)
        {
            if (package == null)
            {
                return "(01)12345678901234(11)" + DateTime.Now.ToString("yyMMdd")
                    + "(17)" + DateTime.Now.ToString("yyMMdd") + "(10)ABC1234(21)XXX000001";
            }
            string sUDI = package.DI;
            foreach (KeyValuePair<int, string> pair in package.detailList)
            {
                if (10 == pair.Key)
                {
                    sUDI = sUDI + "(10)" + "ABC1234";
                    continue;
                }
                if (11 == pair.Key)
                {
                    sUDI = sUDI + "(11)" + DateTime.Now.ToString("yyMMdd");
                    continue;
                }
                if (16 == pair.Key)
                {
                    sUDI = sUDI + "(16)" + DateTime.Now.ToString("yyMMdd");
                    continue;
                }
                if (17 == pair.Key)
                {
                    sUDI = sUDI + "(17)" + DateTime.Now.ToString("yyMMdd");
                    continue;
                }
                if (21 == pair.Key)
                {
                    sUDI = sUDI + "(21)" + "XXX000001";
                    continue;
                }
                if (22 == pair.Key)
                {
                    sUDI = sUDI + "(22)" + "ABC1234";
                    continue;
                }
                if (30 == pair.Key)
                {
                    sUDI = sUDI + "(30)" + "12345678";
                    continue;
                }
                if (37 == pair.Key)
                {
                    sUDI = sUDI + "(37)" + "12345678";
                    continue;
                }
                if (240 == pair.Key)
                {
                    sUDI = sUDI + "(240)" + "XXX000001";
                    continue;
                }
                if (250 == pair.Key)
                {
                    sUDI = sUDI + "(250)" + "XXX000001";
                    continue;
                }
                if (91 == pair.Key)
                {
                    sUDI = sUDI + "(91)XXX";
                    continue;
                }
                if (92 == pair.Key)
                {
                    sUDI = sUDI + "(92)XXX";
                    continue;
                }
            }
            return sUDI;
        }
        /// <summary>
        /// Searches depth-first in pre-order and returns the first node whose NOTE contains
        /// sPackage, with a case-sensitive comparison.
        /// </summary>
        private static PackageNode _hierFindPackageNode(PackageNode package, string sPackage)
        {
            if (package.NOTE.Contains(sPackage))
            {
                return package;
            }
            if (package.Children != null)
            {
                foreach (PackageNode child in package.Children)
                {
                    PackageNode node = _hierFindPackageNode(child, sPackage);
                    if (node != null)
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Considers products whose name or model equals sProduct exactly, in cache order, and
        /// returns the first package whose note matches; a product with no match lets the search
        /// continue.
        /// </summary>
        public static PackageNode GetPackageKeyword(string sProduct, string sPackage)
        {
            if (_productList == null)
            {
                GetProductList();
            }
            foreach (ProductNode product in _productList)
            {
                if (product.Name == sProduct || product.Model == sProduct)
                {
                    PackageNode root = GetPackageDI(product.DI);
                    if (root != null)
                    {
                        PackageNode child;
                        if ((child = _hierFindPackageNode(root, sPackage)) != null)
                        {
                            return child;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// When an AI follows the (21) serial, the variable digits sit just before it. With
        /// "(01)X(21)A001(17)Y" and nDigit 3, sConstant becomes "(01)X(21)A" and sNextPI becomes
        /// "(17)Y". When no '(' follows, or the code has no (21), both are left as given and
        /// sNextPI stays null, which concatenates as empty.
        /// </summary>
        public static void _solveNextPI(string sUDI, int nDigit, ref string sConstant, out string sNextPI)
        {
            sNextPI = null;
            if (0 == nDigit)
            {
                return;
            }
            int serialAI = sUDI.IndexOf("(21)");
            if (serialAI < 0)
            {
                return;
            }
            int nextStart = sUDI.IndexOf('(', serialAI + 4);
            if (nextStart > 0)
            {
                sConstant = sUDI.Substring(0, nextStart - nDigit);
                sNextPI = sUDI.Substring(nextStart);
            }
        }

        /// <summary>
        /// Has three outcomes: null after a failed query and a message box, "" when the code is
        /// absent, and the code itself when a row exists. CheckExist stops on any result other than
        /// "", so it passes a null straight back to its caller.
        /// </summary>
        private static string _checkOneExist(string sUDI)
        {
            MySqlDataReader rdr;
            if (!_executeQuerySqlCmd("SELECT 1 FROM udidb.udisubmit WHERE UDI='" + _sqlEscape(sUDI) + "'", out rdr))
            {
                MessageBox.Show(_cnMsg, "Database Error");
                return null;
            }
            bool bExist = rdr.Read();
            _closeSqlConnection();
            if (!bExist)
            {
                return "";
            }
            return sUDI;
        }

        /// <summary>
        /// Expands the run of count codes the same way SubmitUDI stores them and returns the first
        /// one already in udisubmit, or "" when none is.
        /// </summary>
        public static string CheckExist(string sUDI, string sVariable, int count)
        {
            // A repeated code (no variable) is stored under sUDI itself, whatever the count.
            if (1 == count || string.IsNullOrEmpty(sVariable))
            {
                return _checkOneExist(sUDI);
            }
            int nDigit = sVariable.Length;
            long num = Int64.Parse(sVariable);
            string sConstant = sUDI.Substring(0, sUDI.Length - nDigit);
            string sNextPI;
            _solveNextPI(sUDI, nDigit, ref sConstant, out sNextPI);

            int digit2 = 0;
            int poLen = 0, poEnd = 0;
            long num2 = 0;
            // When the serial ends the code and "(250)" is present, the digit run just before the
            // next '(' is counted up in step. For "(250)PO17(90)" it finds 17 in two digits,
            // giving 17, 18 and so on across the run.
            if (null == sNextPI)
            {
                int start250 = sUDI.IndexOf("(250)");
                if (start250 > 0)
                {
                    start250 += 5;
                    poEnd = sUDI.IndexOf('(', start250); // then (90)
                    poLen = poEnd - 1;
                    for (; char.IsNumber(sUDI[poLen]); poLen--) ;
                    poLen++; // start of number
                    digit2 = poEnd - poLen;
                    num2 = Int64.Parse(sUDI.Substring(poLen, digit2));
                }
            }

            for (int idx = 0; idx < count; idx++)
            {
                // num is post-incremented and padded to the variable's width: with sConstant
                // "(01)X(21)A", nDigit 3, start 9 and count 2, the codes are "(01)X(21)A009" and
                // "(01)X(21)A010".
                string middle = sConstant + num++.ToString().PadLeft(nDigit, '0') + sNextPI;
                if (digit2 > 0)
                {
                    // The (250) positions are taken from sUDI and still hold in middle because the
                    // (250) field lies before the serial digits.
                    middle = middle.Substring(0, poLen) + num2++.ToString().PadLeft(digit2, '0') + middle.Substring(poEnd);
                }
                string result = _checkOneExist(middle);
                if ("" != result)
                {
                    return result;
                }
            }
            return "";
        }

        /// <summary>
        /// With a non-null variable the row records the variable and count; with null those columns
        /// are left out of the INSERT. An empty remark stays empty, and an empty user becomes the
        /// current username.
        /// </summary>
        public static bool _insertOneUDI(string sUDI, string sVariable, int count, string sRemark = "", string sUser = "")
        {
            string remark = string.IsNullOrEmpty(sRemark) ? "" : sRemark;
            string user = string.IsNullOrEmpty(sUser) ? Setting.GetUsername() : sUser;
            string sql;
            if (null != sVariable)
            {
                sql = "INSERT INTO udidb.udisubmit (UDI, variable, count, user, tag) VALUES ('" + _sqlEscape(sUDI) + "', '" + _sqlEscape(sVariable) + "', '" + count.ToString() + "', '" + _sqlEscape(user) + "', '" + _sqlEscape(remark) + "')";
            }
            else
            {
                sql = "INSERT INTO udidb.udisubmit (UDI, user, tag) VALUES ('" + _sqlEscape(sUDI) + "', '" + _sqlEscape(user) + "', '" + _sqlEscape(remark) + "')";
            }
            return _executeSingleSqlCmd(sql);
        }
        /// <summary>
        /// Stores submitted codes in udisubmit with a note built from the ERP record: its CSV name
        /// and date, then "|" and "key:value;" for each label field.
        /// </summary>
        public static bool SubmitUDI(string sUDI, string sVariable, int count, ERPRec erp = null)
        {
            string sNote = "";
            if (erp != null)
            {
                sNote = erp.CSVName + " - " + erp.CSVDate.ToString();
                if (erp.LabelDataList != null)
                {
                    sNote += "|";
                    foreach (KeyValuePair<string, string> pair in erp.LabelDataList)
                    {
                        sNote = sNote + pair.Key + ":" + pair.Value + ";";
                    }
                }
            }
            // An empty-string variable means repeat mode. A summary row under the plain sUDI keeps
            // the batch count in count and the running item total in user, and each batch gets its
            // own "sUDI ^ n" row. A first submit of 5 inserts the summary (count 1, user "5") and
            // "sUDI ^ 1"; a second submit of 3 updates it to count 2, user "8", and inserts "sUDI
            // ^ 2".
            if ("" == sVariable)
            {
                int nTotal = 1;
                SubmitRecord rec = QuerySubmitUDI(sUDI);
                if (null == rec)
                {
                    _insertOneUDI(sUDI, "", 1, "", count.ToString());
                }
                else
                {
                    int.TryParse(rec.User, out int nIDMax);
                    nIDMax += count;
                    nTotal = rec.Count + 1;
                    if (!_executeSingleSqlCmd("UPDATE udidb.udisubmit SET count = '" + nTotal.ToString() + "',user = '" + nIDMax.ToString() + "' WHERE UDI = '" + _sqlEscape(sUDI) + "'"))
                    {
                        return false;
                    }
                }
                return _insertOneUDI(sUDI + " ^ " + nTotal.ToString(), "", count, sNote);
            }
            // A single code is stored with a null variable, so its variable and count columns are
            // not written.
            if (1 == count)
            {
                return _insertOneUDI(sUDI, null, 1, sNote);
            }
            int nDigit = sVariable.Length;
            long num = Int64.Parse(sVariable);
            string sConstant = sUDI.Substring(0, sUDI.Length - nDigit);
            string sNextPI;
            _solveNextPI(sUDI, nDigit, ref sConstant, out sNextPI);

            int digit2 = 0;
            int poLen = 0, poEnd = 0;
            long num2 = 0;
            if (null == sNextPI)
            {
                int start250 = sUDI.IndexOf("(250)");
                if (start250 > 0)
                {
                    start250 += 5;
                    poEnd = sUDI.IndexOf('(', start250);
                    poLen = poEnd - 1; // then (90)
                    for (; char.IsNumber(sUDI[poLen]); poLen--) ;
                    poLen++; // start of number
                    digit2 = poEnd - poLen;
                    num2 = Int64.Parse(sUDI.Substring(poLen, digit2));
                }
            }

            // Each expanded code is inserted as its own row carrying the start variable and the
            // total count. The first failed insert returns false, and the rows already inserted
            // stay.
            for (int idx = 0; idx < count; idx++)
            {
                string middle = sConstant + num++.ToString().PadLeft(nDigit, '0') + sNextPI;
                if (digit2 > 0)
                {
                    middle = middle.Substring(0, poLen) + num2++.ToString().PadLeft(digit2, '0') + middle.Substring(poEnd);
                }
                if (!_insertOneUDI(middle, sVariable, count, sNote))
                {
                    return false;
                }
            }
            return true;
        }

    }
}
