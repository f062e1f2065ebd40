/*
 * Turns the product and print data held in memory into files and back again. It fills registry
 * Excel templates and builds print records from ERP CSV exports. It writes and reads print lists
 * and the product package tree as CSV. It bundles a print list with its label tag into a zip. It
 * also draws a rotated Data Matrix bitmap with its PI text lines. Failures are reported as false
 * or -1 with the exception text stored in _cnMsg. One loaded print package at a time is kept in
 * _printPackageTag, and its extracted temp folder lives until ClosePrintPackage or the next
 * LoadPrintPackage removes it.
 */
namespace UDI_API
{
    using MySql.Data.MySqlClient;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;

    public partial class MetaData
    {
        private static MySqlConnection _cn = null;
        private static string _sqlIP = null;
        private static List<string> _userList = null;
        private static List<string> _SuperuserList = null;
        private static bool _isPremium = false;
        private static DateTime _expireDate = DateTime.MinValue;
        /// <summary>
        /// Whole days left before the license date, as computed by UpdateExpireDay; it can be
        /// negative once the date has passed.
        /// </summary>
        private static int _expireDay = 0;
        public static string TrialServerUrl = "http://203.0.113.10/";
        public static string ReleaseServerUrl = "http://release-server.example/";
        public static string TEST_MYSQL = "trial-db.example";
        public static string TEST_ACOOUNT = "udiDemo";
        public static string TEST_ADMIN_PASS = "YOUR_ADMIN_PASSWORD";
        public static string TEST_USER_PASS = "YOUR_USER_PASSWORD";
        /// <summary>
        /// Only the statement head up to VALUES; row tuples are appended after it, in the column
        /// order listed here.
        /// </summary>
        private static string _InsertDetailSql = "INSERT INTO product_detail (PRODUCT_PK_UNITPACKAGE, UDI, depth, NOTE, QUANTITY, UnitsInPackage, UnitsInPerPackage, numDetail, Detail1, Detail2, Detail3, Detail4, Detail5, Detail6,tag) VALUES ";
        private static bool _hasConfirmNoPrimaryKey = false;
        private static List<ProductNode> _productList = null;
        private static Dictionary<string, PackageNode> _packageMap = null;
        /// <summary>
        /// Each position lines up with SortPIWeight, PIFormat, PIDetail and the three name arrays,
        /// so reorder or extend them together.
        /// </summary>
        public static int[] SupportPICode = new int[] { 10, 11, 16, 17, 21, 22, 240, 250, 30, 37, 91, 92 };
        private static int[] SortPIWeight = new int[] { 310, 111, 116, 117, 321, 222, 340, 350, 230, 237, 291, 292 };
        /// <summary>
        /// GS1 notation after the code in brackets: N6 means exactly six digits, N8 exactly eight,
        /// and X..20 or X..90 up to twenty or ninety characters.
        /// </summary>
        public static string[] PIFormat = new string[] { "(10)X..20", "(11)N6", "(16)N6", "(17)N6", "(21)X..20", "(22)X..20", "(240)X..20", "(250)X..20", "(30)N8", "(37)N8", "(91)X..90", "(92)X..90" };
        private static string[] PIDetail = new string[] { "(10)Batch or lot number", "(11)Production date (YYMMDD)", "(16)Sell by date (YYMMDD)", "(17)Expiration date (YYMMDD)", "(21)Serial number", "(22)Consumer product variant", "(240)Additional item identification", "(250)Second serial number", "(30)Variable count of items", "(37)Count of trade items", "(91)Internal Company Codes", "(92)Internal Company Codes" };
        private static string[] SupportPICodeName = new string[] { "Batch or Lot Number", "Production Date", "Sell By Date", "Expiration Date", "Serial Number", "Consumer Product Variant", "Additional Item Identification", "Second Serial Number", "Variable Count of Items", "Count of trade items", "Internal Company Codes 1", "Internal Company Codes 2" };
        private static string[] SupportPICodeName_zh_Hant = new string[] { "批號", "生產日期", "保質日期", "有效期限", "序號", "第二層包裝上的資料欄位", "製造商所指定的附加產品識別", "第二序號", "單品數量", "品項 / 部件數量", "公司內碼1", "公司內碼2" };
        private static string[] SupportPICodeName_zh_Hans = new string[] { "批号", "生产日期", "保质日期", "有效期限", "序号", "第二层包装上的数据字段", "制造商所指定的附加产品识别", "第二序号", "单品数量", "品项 / 部件数量", "公司内码1", "公司内码2" };
        private static Dictionary<string, List<Tag>> _tagMap = new Dictionary<string, List<Tag>>();
        /// <summary>
        /// Index 0 stands for a tag with no status and maps to the empty string.
        /// </summary>
        private static string[] _TAG_STATUS_ARRAY = new string[] { "", "LOCKED", "PHASEOUT" };
        /// <summary>
        /// Field positions in a label record, running 0 to 9 in the order below.
        /// </summary>
        private static int LABEL_DI_name_IDX = 0;
        private static int LABEL_numKey_IDX = 1;
        private static int LABEL_origin_X_IDX = 2;
        private static int LABEL_origin_Y_IDX = 3;
        private static int LABEL_size_IDX = 4;
        private static int LABEL_attribute_IDX = 5;
        private static int LABEL_extraAttribute_IDX = 6;
        private static int LABEL_font_IDX = 7;
        private static int LABEL_orient_IDX = 8;
        private static int LABEL_create_at_IDX = 9;
        public static bool DRAW_PRINT = true;
        private static StreamWriter _backupF = null;
        /// <summary>
        /// One template file name per registry that an upload can target.
        /// </summary>
        private static string[] _sExcelDB = new string[] { "EUDAMED.xlsx", "GUDID.xlsx", "NMPA.xls", "TUDID.xlsx" };
        /// <summary>
        /// The one print package loaded now. Its Folder is the temp extraction directory that
        /// ClosePrintPackage deletes.
        /// </summary>
        private static Tag _printPackageTag = null;

        /// <summary>
        /// Clones the template for the chosen registry, opens it in Excel and fills it. GUDID and
        /// EUDAMED share one filler. On success it saves the workbook and leaves Excel running with
        /// interaction turned back on; neither app nor wb is closed here. A db value that matches
        /// no case skips filling but still saves the clone. On failure the error text comes back in
        /// result and the method returns false.
        /// </summary>
        public static bool FillExcelTemplate(string UsrPath, UploadDB_E db, out string result)
        {
            result = "";
            string sError = null;
            // On failure, sError carries the error text that goes back in result. On success,
            // result is the filled workbook path.
            string xlsxFile = GetCloneExcel(UsrPath, db, ref sError);
            if (string.IsNullOrEmpty(xlsxFile))
            {
                result = sError;
                return false;
            }
            Microsoft.Office.Interop.Excel.Application app = null;
            Microsoft.Office.Interop.Excel._Workbook wb = null;
            if (!_openExcelFile(xlsxFile, ref app, ref wb, ref sError))
            {
                result = sError;
                return false;
            }
            switch (db)
            {
                case UploadDB_E.ENUM_NMPA:
                    if (_fillNMPA(app, wb, ref sError))
                    {
                        break;
                    }
                    result = sError;
                    return false;

                case UploadDB_E.ENUM_GUDID:
                case UploadDB_E.ENUM_EUDAMED:
                    if (_fillGUDID(app, wb, ref sError))
                    {
                        break;
                    }
                    result = sError;
                    return false;

                case UploadDB_E.ENUM_TUDID:
                    if (_fillTUDID(app, wb, ref sError))
                    {
                        break;
                    }
                    result = sError;
                    return false;
            }
            // Reached only when the chosen filler succeeded, or when no case matched.
            wb.Save();
            app.Interactive = true;
            result = xlsxFile;
            return true;
        }

        /// <summary>
        /// Appends every matched row to ERPRecList and every rejected row to ERRRecList. The lists
        /// are not cleared first. If the ERP folder setting is empty or the directory is missing,
        /// nothing happens. Each *.csv file is processed on its own, so a failure in one file does
        /// not stop the others.
        /// </summary>
        public static void ScanERPCSV(ref List<ERPRec> ERPRecList, ref List<ERPRec> ERRRecList)
        {
            if (string.IsNullOrEmpty(Setting.GetERPFolder()) || !Directory.Exists(Setting.GetERPFolder()))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(Setting.GetERPFolder(), "*.csv"))
            {
                _processOneERP(file, ref ERPRecList, ref ERRRecList);
            }
        }

        /// <summary>
        /// Matches each CSV row to a package, first by DI and then by product plus package keyword.
        /// It then reads one PI value per package detail, and adds the row to recList or errList.
        /// All column indexes from Setting are 1-based; 0 or an index past the row's end means "no
        /// column", and the matching remark setting is used as the default value. Any exception
        /// ends this file silently, and records already added stay in the lists.
        /// </summary>
        private static void _processOneERP(string file, ref List<ERPRec> recList, ref List<ERPRec> errList)
        {
            int ERPDIIndex = Setting.GetERPDIIndex();
            int ERPProductIndex = Setting.GetERPProductIndex();
            int ERPPackageIndex = Setting.GetERPPackageIndex();
            int ERPCountIndex = Setting.GetERPCountIndex();
            List<KeyValuePair<string, int>> labelMappingList = Setting.GetERPLabelMappingList();
            try
            {
                // Encoding.Default is the system ANSI code page on .NET Framework, so ERP files
                // are read as legacy-encoded text rather than UTF-8.
                using (StreamReader sr = new StreamReader(file, Encoding.Default))
                {
                    int numLine = 0;
                    while (true)
                    {
                        string line = sr.ReadLine();
                        if (line == null)
                        {
                            sr.Close();
                            return;
                        }
                        numLine++;
                        string[] items = line.Split(new char[] { ',' });
                        PackageNode package = null;
                        // The DI starts as the configured remark and is replaced only by a
                        // non-blank cell, so a blank DI cell falls back to the setting.
                        string di = Setting.GetERPDIRemark();
                        if ((ERPDIIndex > 0) && (ERPDIIndex <= items.Length))
                        {
                            string diCell = items[ERPDIIndex - 1];
                            if (!string.IsNullOrWhiteSpace(diCell))
                            {
                                di = diCell;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(di))
                        {
                            // Normalizes to "(01)" plus 14 digits. For example, "04712345678901"
                            // becomes "(01)04712345678901", which is 18 characters.
                            if (!di.StartsWith("(01)"))
                            {
                                di = "(01)" + di;
                            }
                            // 18 is the length of "(01)" plus 14 digits, so any extra characters are
                            // cut off.
                            if (di.Length > 18)
                            {
                                di = di.Substring(0, 18);
                            }
                            package = GetPackageDI(di);
                        }
                        // The keyword lookup runs only when the DI gave no package, and it needs
                        // both product and package text to be non-blank.
                        string product = string.Empty;
                        string pkg = string.Empty;
                        if (package == null)
                        {
                            product = Setting.GetERPProductRemark();
                            if ((ERPProductIndex > 0) && (ERPProductIndex <= items.Length))
                            {
                                string productCell = items[ERPProductIndex - 1];
                                if (!string.IsNullOrWhiteSpace(productCell))
                                {
                                    product = productCell;
                                }
                            }
                            pkg = Setting.GetERPPackageRemark();
                            if ((ERPPackageIndex > 0) && (ERPPackageIndex <= items.Length))
                            {
                                string packageCell = items[ERPPackageIndex - 1];
                                if (!string.IsNullOrWhiteSpace(packageCell))
                                {
                                    pkg = packageCell;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(product) && !string.IsNullOrWhiteSpace(pkg))
                            {
                                package = GetPackageKeyword(product, pkg);
                            }
                        }
                        // An unmatched first line is taken to be a header and skipped. Unmatched
                        // later lines become error records.
                        if ((package == null) && (numLine == 1))
                        {
                            continue;
                        }
                        if (package == null)
                        {
                            // The error record keeps the DI, product and package text that were
                            // tried, so the user can see why the lookup failed.
                            ERPRec rec = new ERPRec();
                            rec.CSVName = Path.GetFileName(file);
                            rec.CSVDate = File.GetLastWriteTime(file);
                            rec.CSVLine = line;
                            rec.numLine = numLine;
                            rec.Package = null;
                            rec.PIList = new List<KeyValuePair<string, string>>();
                            rec.PIList.Add(new KeyValuePair<string, string>("DI", di));
                            rec.PIList.Add(new KeyValuePair<string, string>("Product", product));
                            rec.PIList.Add(new KeyValuePair<string, string>("Package", pkg));
                            errList.Add(rec);
                            continue;
                        }
                        // Script and phased-out products are rejected, but the matched package is
                        // kept in the record.
                        if (package.Product.IsScript() || package.Product.IsPhaseout())
                        {
                            ERPRec phaseoutRec = new ERPRec();
                            phaseoutRec.CSVName = Path.GetFileName(file);
                            phaseoutRec.CSVDate = File.GetLastWriteTime(file);
                            phaseoutRec.CSVLine = line;
                            phaseoutRec.numLine = numLine;
                            phaseoutRec.Package = package;
                            errList.Add(phaseoutRec);
                            continue;
                        }
                        // Collects one value per detail entry of the package, in detail order.
                        // Each pair holds the cell value as Key and the configured PI remark as
                        // Value.
                        List<KeyValuePair<string, string>> piList = new List<KeyValuePair<string, string>>();
                        for (int i = 0; i < package.detailList.Count; i++)
                        {
                            int piPICode = package.detailList[i].Key;
                            int piIndex = Setting.GetERPPIIndex(piPICode);
                            string piVal = "";
                            if ((piIndex > 0) && (piIndex <= items.Length) && !string.IsNullOrWhiteSpace(items[piIndex - 1]))
                            {
                                piVal = items[piIndex - 1];
                                // di.Substring(4) is the 14 digits after "(01)". If the cell
                                // contains them, as a scanned full code would, only the text after
                                // those digits is kept. For example, "0471234567890112345" with
                                // that DI found at index 0 yields "12345".
                                if (di.Length > 4)
                                {
                                    int index = piVal.IndexOf(di.Substring(4));
                                    if (index >= 0)
                                    {
                                        piVal = piVal.Substring(index + 14);
                                    }
                                }
                            }
                            // Stops at the first missing PI. The shorter list is then caught by
                            // the count check below.
                            if (string.IsNullOrEmpty(piVal))
                            {
                                break;
                            }
                            string piContent = Setting.GetERPPIRemark(piPICode);
                            piList.Add(new KeyValuePair<string, string>(piVal, piContent));
                        }
                        // A row must give a value for every PI the package defines; otherwise it
                        // goes to errList with the partial list.
                        if (piList.Count != package.detailList.Count)
                        {
                            ERPRec piErrRec = new ERPRec();
                            piErrRec.CSVName = Path.GetFileName(file);
                            piErrRec.CSVDate = File.GetLastWriteTime(file);
                            piErrRec.CSVLine = line;
                            piErrRec.numLine = numLine;
                            piErrRec.Package = package;
                            piErrRec.PIList = piList;
                            errList.Add(piErrRec);
                            continue;
                        }
                        ERPRec item = new ERPRec();
                        item.CSVName = Path.GetFileName(file);
                        item.CSVDate = File.GetLastWriteTime(file);
                        item.CSVLine = line;
                        item.numLine = numLine;
                        // Count is kept as raw text and is not parsed here.
                        string count = Setting.GetERPCountRemark();
                        if ((ERPCountIndex > 0) && (ERPCountIndex <= items.Length))
                        {
                            string countCell = items[ERPCountIndex - 1];
                            if (!string.IsNullOrWhiteSpace(countCell))
                            {
                                count = countCell;
                            }
                        }
                        item.Count = count;
                        item.Package = package;
                        item.PIList = piList;
                        // Extra label fields come from the mapped columns. LabelDataList stays
                        // null when no mapped cell has text.
                        foreach (KeyValuePair<string, int> pair in labelMappingList)
                        {
                            int index = pair.Value;
                            if ((index > 0) && (index <= items.Length))
                            {
                                string val = items[index - 1];
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    if (item.LabelDataList == null)
                                    {
                                        item.LabelDataList = new List<KeyValuePair<string, string>>();
                                    }
                                    item.LabelDataList.Add(new KeyValuePair<string, string>(pair.Key, val));
                                }
                            }
                        }
                        recList.Add(item);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes one line per UDI produced by SubmitListIter, under a fixed 12-column header. The
        /// Count column shows rec.Count only when it is above 1 and the record has no Variable;
        /// otherwise it shows 1. PI values come from UDItoCodeList. If QueryPrintUDI finds print
        /// history, the PI cells are padded to six before the date, user, tag and optional remark.
        /// Without history the line ends after the last PI value. Exceptions go to _cnMsg and
        /// return false.
        /// </summary>
        public static bool SaveCSVFile(List<SubmitRecord> printList, string csvFile)
        {
            string line;
            try
            {
                using (StreamWriter F = new StreamWriter(csvFile, false, Encoding.UTF8))
                {
                    line = "UDI,Count,PI_1,PI_2,PI_3,PI_4,PI_5,PI_6,PrintDate,PrintUser,PrintLabel,PrintRemark";
                    F.WriteLine(line);
                    SubmitListIter iter = new SubmitListIter(printList, false);
                    line = "";
                    string udi;
                    List<KeyValuePair<string, string>> newPI = null;
                    while ((udi = iter.NextUDI(out newPI)) != null)
                    {
                        SubmitRecord rec = iter.CurrRec();
                        if ((rec.Count > 1) && string.IsNullOrEmpty(rec.Variable))
                        {
                            line = udi + "," + rec.Count.ToString();
                        }
                        else
                        {
                            line = udi + ",1";
                        }
                        List<KeyValuePair<int, string>> codeList = UDItoCodeList(udi);
                        for (int i = 0; i < codeList.Count; i++)
                        {
                            line = line + "," + codeList[i].Value;
                        }
                        PrintRecord record = QueryPrintUDI(udi, false);
                        if (record != null)
                        {
                            // Padding keeps PrintDate in column 9. With two PIs the line is
                            // "udi,1,A,B" plus four commas, and then ",date", which leaves PI_3 to
                            // PI_6 empty.
                            for (int i = 0; i < (6 - codeList.Count); i++)
                            {
                                line = line + ",";
                            }
                            line = line + "," + record.Date.ToString();
                            line = line + "," + record.Usr;
                            line = line + "," + record.Tag;
                            if (!string.IsNullOrEmpty(record.Remark))
                            {
                                line = line + "," + record.Remark;
                            }
                        }
                        F.WriteLine(line);
                    }
                    F.Close();
                }
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends a SubmitRecord for each line whose first cell starts with "(01)" and that has at
        /// least two cells, so the header and blank lines are skipped. Only UDI and Count are read
        /// back; an unparsable count becomes 1. The other columns written by SaveCSVFile are
        /// ignored.
        /// </summary>
        public static bool LoadCSVFile(string csvFile, List<SubmitRecord> printList)
        {
            try
            {
                StreamReader F = File.OpenText(csvFile);
                string line = "";
                string[] eles = null;
                while ((line = F.ReadLine()) != null)
                {
                    eles = line.Split(new char[] { ',' });
                    if ((eles.Length >= 2) && eles[0].StartsWith("(01)"))
                    {
                        SubmitRecord rec = new SubmitRecord();
                        rec.UDI = eles[0];
                        int count;
                        rec.Count = int.TryParse(eles[1], out count) ? count : 1;
                        printList.Add(rec);
                    }
                }
                F.Close();
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes UDI.csv and UDI.tag into a temp folder named after the zip's base name, then zips
        /// that folder. The includeBaseDirectory argument is true, so entries sit under that folder
        /// name; LoadPrintPackage depends on this when it extracts to the temp root. Failure to
        /// remove the temp folder afterwards is ignored and still counts as success.
        /// </summary>
        public static bool ExportPrintPackage(List<SubmitRecord> printList, Tag tag, string zipFile)
        {
            string tmpFolder = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(zipFile));
            try
            {
                Directory.CreateDirectory(tmpFolder);
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return false;
            }
            string csvFile = Path.Combine(tmpFolder, "UDI.csv");
            if (!SaveCSVFile(printList, csvFile))
            {
                return false;
            }
            string tagFile = Path.Combine(tmpFolder, "UDI.tag");
            if (!SaveTagFile(tag, tagFile))
            {
                return false;
            }
            try
            {
                ZipFile.CreateFromDirectory(tmpFolder, zipFile, CompressionLevel.Optimal, true);
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return false;
            }
            try
            {
                Directory.Delete(tmpFolder, true);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Extracts the zip into the temp root and expects the files in a folder named after the
        /// zip's base name, which is the layout ExportPrintPackage produces. On success the loaded
        /// tag becomes _printPackageTag, and any other package loaded before has its folder
        /// deleted.
        /// </summary>
        public static bool LoadPrintPackage(string zipFile, List<SubmitRecord> printList, out Tag tag)
        {
            tag = null;
            string tmpFolder = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(zipFile));
            try
            {
                // A leftover folder is removed first, because ZipFile.ExtractToDirectory throws
                // when a file it would write already exists.
                if (Directory.Exists(tmpFolder))
                {
                    Directory.Delete(tmpFolder, true);
                }
                ZipFile.ExtractToDirectory(zipFile, Path.GetTempPath());
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return false;
            }
            string csvFile = Path.Combine(tmpFolder, "UDI.csv");
            if (!LoadCSVFile(csvFile, printList))
            {
                return false;
            }
            string tagFile = Path.Combine(tmpFolder, "UDI.tag");
            if (!LoadTagFile(tagFile, out tag))
            {
                return false;
            }
            // The tag remembers its extraction folder so that ClosePrintPackage can delete it
            // later.
            tag.Folder = tmpFolder;
            // The same package loaded again shares this folder, so its old tag is dropped without
            // deleting the folder.
            if (_printPackageTag != null && _printPackageTag.Folder == tmpFolder)
            {
                _printPackageTag.InfoList.Clear();
                _printPackageTag = null;
            }
            // This must run after the same-folder check above. Otherwise it would delete the files
            // just extracted.
            ClosePrintPackage();
            _printPackageTag = tag;
            return true;
        }

        /// <summary>
        /// Deletes the current package's temp folder, ignoring errors such as files in use. It then
        /// clears the tag's info list and forgets the tag. Calling it when nothing is loaded does
        /// nothing.
        /// </summary>
        public static void ClosePrintPackage()
        {
            if (_printPackageTag != null)
            {
                try
                {
                    Directory.Delete(_printPackageTag.Folder, true);
                }
                catch
                {
                }
                _printPackageTag.InfoList.Clear();
                _printPackageTag = null;
            }
        }

        /// <summary>
        /// Writes one CSV line for package and then recurses into its children, so parents always
        /// come before their descendants. ImportProdUDI depends on this order to find each
        /// ParentDI. The root gets an empty ParentDI cell. The PI columns hold each detailList key
        /// and are padded to six cells. ImportProdUDI reads them back through PICodeToSupportIndex.
        /// </summary>
        private static void _hierExportProdUDI(PackageNode package, int level, ProductNode product, StreamWriter F, PackageNode parent = null)
        {
            string line = product.Name + "," + product.Model + "," + package.DI + "," + product.GetUOU() + "," + (parent != null ? parent.DI + "," : ",") + package.NOTE + "," + package.QUANTITY.ToString();
            foreach (KeyValuePair<int, string> pair in package.detailList)
            {
                line = line + "," + pair.Key.ToString();
            }
            for (int i = 0; i < (6 - package.detailList.Count); i++)
            {
                line = line + ",";
            }
            F.WriteLine(line);
            if (package.Children != null)
            {
                foreach (PackageNode pkg in package.Children)
                {
                    _hierExportProdUDI(pkg, level + 1, product, F, package);
                }
            }
        }

        /// <summary>
        /// Writes the 13-column product tree with a header in the UI language. For each product
        /// that is not a script and not phased out, it walks the package tree from the root found
        /// by the product's DI. A null product list yields a header-only file and still returns
        /// true.
        /// </summary>
        public static bool ExportProdUDI(string csvFile)
        {
            string title;
            try
            {
                using (StreamWriter F = new StreamWriter(csvFile, false, Encoding.UTF8))
                {
                    string lang = Setting.GetLang();
                    if (lang == "zh-Hant")
                    {
                        title = "產品,型號,DI,UoU_DI,上層DI,包裝,數量,PI_1,PI_2,PI_3,PI_4,PI_5,PI_6";
                    }
                    else if (lang == "zh-Hans")
                    {
                        title = "产品,型号,DI,UoU_DI,上层DI,包装,数量,PI_1,PI_2,PI_3,PI_4,PI_5,PI_6";
                    }
                    else
                    {
                        title = "Product,Model,DI,UoU_DI,ParentDI,Package,Quantity,PI_1,PI_2,PI_3,PI_4,PI_5,PI_6";
                    }
                    F.WriteLine(title);
                    List<ProductNode> prodList = GetProductList();
                    if (prodList == null)
                    {
                        F.Close();
                        return true;
                    }
                    foreach (ProductNode prod in prodList)
                    {
                        if (!prod.IsScript() && !prod.IsPhaseout())
                        {
                            PackageNode root = GetPackageDI(prod.DI);
                            if (root != null)
                            {
                                _hierExportProdUDI(root, 0, prod, F, null);
                            }
                        }
                    }
                    F.Close();
                }
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds products and packages from a file in ExportProdUDI's layout. It returns the number
        /// added, or -1 on an exception with the text in _cnMsg. Rows with fewer than 13 cells are
        /// skipped. The header has 13 cells but fails the DI check, so it is skipped too. A DI that
        /// already exists is counted in nExist and not changed. Rows with an invalid DI or no PI
        /// column are skipped without being counted.
        /// </summary>
        public static int ImportProdUDI(string csvFile, out int nExist)
        {
            nExist = 0;
            int nNew = 0;
            try
            {
                using (StreamReader F = new StreamReader(csvFile, true))
                {
                    string line = "";
                    string[] eles = null;
                    while ((line = F.ReadLine()) != null)
                    {
                        eles = line.Split(new char[] { ',' });
                        if (eles.Length < 13)
                        {
                            continue;
                        }
                        int index = 0;
                        string product = eles[index++];
                        string model = eles[index++];
                        string DI = eles[index++];
                        // A bare 14-digit DI gets the "(01)" prefix. It must then be 18
                        // characters, all digits after the prefix, and its last digit must equal
                        // SolveDIChecksum of those 14 digits.
                        if (DI.Length == 14)
                        {
                            DI = "(01)" + DI;
                        }
                        if ((DI.Length == 18) && DI.StartsWith("(01)") && DI.Substring(4).All(char.IsDigit) &&
                            (SolveDIChecksum(DI.Substring(4)) == (DI[17] - '0')))
                        {
                            if (GetPackageDI(DI) != null)
                            {
                                nExist++;
                                continue;
                            }
                            string uouDI = eles[index++];
                            string parentDI = eles[index++];
                            PackageNode parent = null;
                            // A ParentDI that is empty or not found, including one whose parent
                            // row comes later in the file, makes the row a new product instead of
                            // a child package.
                            if (!string.IsNullOrEmpty(parentDI))
                            {
                                parent = GetPackageDI(parentDI);
                            }
                            string packageRemark = eles[index++];
                            int quantity;
                            if (!int.TryParse(eles[index++], out quantity))
                            {
                                quantity = 1;
                            }
                            List<int> piList = new List<int>();
                            // PI cells are read from column 8 on until the first empty or
                            // non-numeric cell, and each is converted to a support index.
                            for (; index < 13; index++)
                            {
                                int supportIndex;
                                if (string.IsNullOrEmpty(eles[index]) || !int.TryParse(eles[index], out supportIndex))
                                {
                                    break;
                                }
                                piList.Add(PICodeToSupportIndex(supportIndex));
                            }
                            if (piList.Count >= 1)
                            {
                                if (parent == null)
                                {
                                    if (AddProduct(product, model, DI, uouDI, packageRemark, quantity, piList))
                                    {
                                        nNew++;
                                    }
                                }
                                else if (AddPackage(parent, DI, packageRemark, quantity, piList))
                                {
                                    nNew++;
                                }
                            }
                        }
                    }
                    F.Close();
                }
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return -1;
            }
            return nNew;
        }

        /// <summary>
        /// Rounds the time left to the nearest whole day. For example, 3 days 13 hours gives 4, and
        /// 3 days 5 hours gives 3. A negative span keeps its truncated Days. Half a day overdue
        /// gives Days 0 and Hours -12, so it stays 0.
        /// </summary>
        private static void UpdateExpireDay(DateTime licenseDate)
        {
            TimeSpan span = licenseDate - DateTime.Now;
            _expireDay = span.Days;
            if ((0 <= _expireDay) && (span.Hours >= 12))
            {
                _expireDay++;
            }
        }

        /// <summary>
        /// A pre-rendered Data Matrix bitmap plus the layout numbers needed to place it and its PI
        /// text lines inside a background box of BG_W by BG_H. Every value is fixed at
        /// construction.
        /// </summary>
        public class DataMatrixDrawable
        {
            public Bitmap MatrixBmp { get; private set; }

            public string[] PIarray { get; private set; }

            public Font TxtFont { get; private set; }

            public int PixelSize { get; private set; }

            public bool LeftPI { get; private set; }

            public bool BottomPI { get; private set; }

            public TagInfoOrient_E Orient { get; private set; }

            /// <summary>
            /// X offset of the matrix bitmap from the box's left edge, before rotation.
            /// </summary>
            public int OriginX { get; private set; }

            /// <summary>
            /// X where PI text starts, or where it ends when LeftPI is set.
            /// </summary>
            public int TextX { get; private set; }

            /// <summary>
            /// Vertical step between PI text lines.
            /// </summary>
            public int LineH { get; private set; }

            public int LineW { get; private set; }

            public int BG_W { get; private set; }

            public int BG_H { get; private set; }

            public int Padding { get; private set; }

            public DataMatrixDrawable(Bitmap matrixBmp, string[] piArray, Font font, int pixelSize, bool leftPI, bool bottomPI, TagInfoOrient_E orient, int originX, int textX, int lineH, int lineW, int bgW, int bgH, int padding)
            {
                this.MatrixBmp = matrixBmp;
                this.PIarray = piArray;
                this.TxtFont = font;
                this.PixelSize = pixelSize;
                this.LeftPI = leftPI;
                this.BottomPI = bottomPI;
                this.Orient = orient;
                this.OriginX = originX;
                this.TextX = textX;
                this.LineH = lineH;
                this.LineW = lineW;
                this.BG_W = bgW;
                this.BG_H = bgH;
                this.Padding = padding;
            }

            /// <summary>
            /// Draws the matrix and text in box-local coordinates after moving to the box center
            /// and applying the orientation. Graphics state is saved and restored, so the caller's
            /// transform is unchanged. Nothing is drawn when g or the bitmap is null.
            /// </summary>
            public void Draw(Graphics g, Point origin)
            {
                if ((g != null) && (this.MatrixBmp != null))
                {
                    GraphicsState state = g.Save();
                    float halfWidth = this.BG_W / 2f;
                    float halfHeight = this.BG_H / 2f;
                    float x = origin.X;
                    float y = origin.Y;
                    // For quarter turns the box is BG_H wide on screen, so the half sizes swap to
                    // keep its top-left corner at origin. For example, with BG_W 200, BG_H 100 and
                    // origin (10,10), R90 centers at (60,110).
                    if (this.Orient == TagInfoOrient_E.ENUM_R90 || this.Orient == TagInfoOrient_E.ENUM_R270 || this.Orient == TagInfoOrient_E.ENUM_MXR90 || this.Orient == TagInfoOrient_E.ENUM_MYR90)
                    {
                        x += halfHeight;
                        y += halfWidth;
                    }
                    else
                    {
                        x += halfWidth;
                        y += halfHeight;
                    }
                    g.TranslateTransform(x, y);
                    MetaData.ApplyOrientTransform(g, this.Orient);
                    // After translation the box's unrotated top-left corner is at (-halfWidth,
                    // -halfHeight), and all positions below are measured from it.
                    float fMainOriginX = -halfWidth;
                    float fMainOriginY = -halfHeight;
                    float mainPosX = fMainOriginX + this.OriginX;
                    InterpolationMode currMode = g.InterpolationMode;
                    TextRenderingHint textMode = g.TextRenderingHint;
                    SmoothingMode smMode = g.SmoothingMode;
                    // Nearest-neighbor scaling keeps matrix modules sharp, and grid-fitted one-bit
                    // text avoids gray edges.
                    g.InterpolationMode = InterpolationMode.NearestNeighbor;
                    g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.DrawImage(this.MatrixBmp, new Rectangle((int)Math.Round(mainPosX), (int)Math.Round(fMainOriginY), this.MatrixBmp.Width, this.MatrixBmp.Height));
                    float bgTextPosX = fMainOriginX + this.TextX;
                    // Without BottomPI the text block is centered on the matrix height. For
                    // example, with height 100, LineH 20 and three lines, it starts 20 below the
                    // top. With BottomPI it starts just below the matrix.
                    float bgTextPosY = fMainOriginY + (!this.BottomPI ? ((this.MatrixBmp.Height / 2f) - ((this.LineH * this.PIarray.Length) / 2f)) : this.MatrixBmp.Height);
                    using (SolidBrush solidBrush = new SolidBrush(Color.Black))
                    {
                        for (int i = 0; i < this.PIarray.Length; i++)
                        {
                            SizeF txtSize = g.MeasureString(this.PIarray[i], this.TxtFont);
                            // Left-side text is right-aligned by measuring each line and ending it
                            // at TextX.
                            if (this.LeftPI)
                            {
                                g.DrawString(this.PIarray[i], this.TxtFont, solidBrush, new PointF(bgTextPosX - txtSize.Width, bgTextPosY));
                            }
                            else
                            {
                                g.DrawString(this.PIarray[i], this.TxtFont, solidBrush, new PointF(bgTextPosX, bgTextPosY));
                            }
                            bgTextPosY += this.LineH;
                        }
                    }
                    g.TextRenderingHint = textMode;
                    g.InterpolationMode = currMode;
                    g.SmoothingMode = smMode;
                    g.Restore(state);
                }
            }
        }
    }
}
