namespace UDI_Station.Properties {
    /// <summary>
    ///   一個強類型的資源類別，用於查詢當地語系化的字串等等。
    /// </summary>
    // 這個類別是自動產生的，藉由 StronglyTypedResourceBuilder
    // 類別透過如 ResGen 或 Visual Studio 的工具。
    // 若要加入或移除成員，請編輯 .ResX 檔，然後重新執行 ResGen
    // 並搭配 /str 選項，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UDI_Station.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，對
        ///   所有資源查閱執行緒。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Abort {
            get {
                return ResourceManager.GetString("Abort", resourceCulture);
            }
        }
        
        internal static string AddPackage {
            get {
                return ResourceManager.GetString("AddPackage", resourceCulture);
            }
        }
        
        internal static string AddProduct {
            get {
                return ResourceManager.GetString("AddProduct", resourceCulture);
            }
        }
        
        internal static string AdminCreate {
            get {
                return ResourceManager.GetString("AdminCreate", resourceCulture);
            }
        }
        
        internal static string AdminCreatePrompt {
            get {
                return ResourceManager.GetString("AdminCreatePrompt", resourceCulture);
            }
        }
        
        internal static string Administrator {
            get {
                return ResourceManager.GetString("Administrator", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap align_center_icon_48 {
            get {
                object obj = ResourceManager.GetObject("align_center_icon_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap align_right_icon_48 {
            get {
                object obj = ResourceManager.GetObject("align_right_icon_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AlreadyExist {
            get {
                return ResourceManager.GetString("AlreadyExist", resourceCulture);
            }
        }
        
        internal static string AlreadyIn {
            get {
                return ResourceManager.GetString("AlreadyIn", resourceCulture);
            }
        }
        
        internal static string AlreadyOut {
            get {
                return ResourceManager.GetString("AlreadyOut", resourceCulture);
            }
        }
        
        internal static string AlreadyPrint {
            get {
                return ResourceManager.GetString("AlreadyPrint", resourceCulture);
            }
        }
        
        internal static string ApprovProduct {
            get {
                return ResourceManager.GetString("ApprovProduct", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Argox_logo_32 {
            get {
                object obj = ResourceManager.GetObject("Argox_logo_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BackAgain {
            get {
                return ResourceManager.GetString("BackAgain", resourceCulture);
            }
        }
        
        internal static string BackHome {
            get {
                return ResourceManager.GetString("BackHome", resourceCulture);
            }
        }
        
        internal static string Barcode {
            get {
                return ResourceManager.GetString("Barcode", resourceCulture);
            }
        }
        
        internal static string BarcodeHeight {
            get {
                return ResourceManager.GetString("BarcodeHeight", resourceCulture);
            }
        }
        
        internal static string BarcodeLarge {
            get {
                return ResourceManager.GetString("BarcodeLarge", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap barCodeScanner {
            get {
                object obj = ResourceManager.GetObject("barCodeScanner", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap barCodeScanner1 {
            get {
                object obj = ResourceManager.GetObject("barCodeScanner1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BarcodeWidth {
            get {
                return ResourceManager.GetString("BarcodeWidth", resourceCulture);
            }
        }
        
        internal static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap box_icon_32 {
            get {
                object obj = ResourceManager.GetObject("box_icon&32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap box_icon_48 {
            get {
                object obj = ResourceManager.GetObject("box_icon&48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        internal static string ChangePasswordPrompt {
            get {
                return ResourceManager.GetString("ChangePasswordPrompt", resourceCulture);
            }
        }
        
        internal static string ChecksumDIError {
            get {
                return ResourceManager.GetString("ChecksumDIError", resourceCulture);
            }
        }
        
        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        internal static string CloudUpdated {
            get {
                return ResourceManager.GetString("CloudUpdated", resourceCulture);
            }
        }
        
        internal static string Code128 {
            get {
                return ResourceManager.GetString("Code128", resourceCulture);
            }
        }
        
        internal static string Column {
            get {
                return ResourceManager.GetString("Column", resourceCulture);
            }
        }
        
        internal static string CommonUser {
            get {
                return ResourceManager.GetString("CommonUser", resourceCulture);
            }
        }
        
        internal static string ConfirmBG {
            get {
                return ResourceManager.GetString("ConfirmBG", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteUser {
            get {
                return ResourceManager.GetString("ConfirmDeleteUser", resourceCulture);
            }
        }
        
        internal static string ConfirmDelTag {
            get {
                return ResourceManager.GetString("ConfirmDelTag", resourceCulture);
            }
        }
        
        internal static string ConfirmPkgDel {
            get {
                return ResourceManager.GetString("ConfirmPkgDel", resourceCulture);
            }
        }
        
        internal static string ConfirmProdApprove {
            get {
                return ResourceManager.GetString("ConfirmProdApprove", resourceCulture);
            }
        }
        
        internal static string ConfirmProdDel {
            get {
                return ResourceManager.GetString("ConfirmProdDel", resourceCulture);
            }
        }
        
        internal static string ConfirmProdPhaseout {
            get {
                return ResourceManager.GetString("ConfirmProdPhaseout", resourceCulture);
            }
        }
        
        internal static string ConfirmProdPhaseout2 {
            get {
                return ResourceManager.GetString("ConfirmProdPhaseout2", resourceCulture);
            }
        }
        
        internal static string ConfirmProdScript {
            get {
                return ResourceManager.GetString("ConfirmProdScript", resourceCulture);
            }
        }
        
        internal static string ConfirmProdScript2 {
            get {
                return ResourceManager.GetString("ConfirmProdScript2", resourceCulture);
            }
        }
        
        internal static string ConfirmSettingBG {
            get {
                return ResourceManager.GetString("ConfirmSettingBG", resourceCulture);
            }
        }
        
        internal static string ConfirmUDILength {
            get {
                return ResourceManager.GetString("ConfirmUDILength", resourceCulture);
            }
        }
        
        internal static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        internal static string CreateOutFolderFail {
            get {
                return ResourceManager.GetString("CreateOutFolderFail", resourceCulture);
            }
        }
        
        internal static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        
        internal static string Databar {
            get {
                return ResourceManager.GetString("Databar", resourceCulture);
            }
        }
        
        internal static string DataMatrix {
            get {
                return ResourceManager.GetString("DataMatrix", resourceCulture);
            }
        }
        
        internal static string DataMatrixBottomText {
            get {
                return ResourceManager.GetString("DataMatrixBottomText", resourceCulture);
            }
        }
        
        internal static string DataMatrixLeftText {
            get {
                return ResourceManager.GetString("DataMatrixLeftText", resourceCulture);
            }
        }
        
        internal static string DataMatrixNoText {
            get {
                return ResourceManager.GetString("DataMatrixNoText", resourceCulture);
            }
        }
        
        internal static string DataMatrixSize {
            get {
                return ResourceManager.GetString("DataMatrixSize", resourceCulture);
            }
        }
        
        internal static string DateFormat {
            get {
                return ResourceManager.GetString("DateFormat", resourceCulture);
            }
        }
        
        internal static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        internal static string DeletePackage {
            get {
                return ResourceManager.GetString("DeletePackage", resourceCulture);
            }
        }
        
        internal static string DeleteProduct {
            get {
                return ResourceManager.GetString("DeleteProduct", resourceCulture);
            }
        }
        
        internal static string DeleteTag {
            get {
                return ResourceManager.GetString("DeleteTag", resourceCulture);
            }
        }
        
        internal static string DeleteUser {
            get {
                return ResourceManager.GetString("DeleteUser", resourceCulture);
            }
        }
        
        internal static string DIMapping {
            get {
                return ResourceManager.GetString("DIMapping", resourceCulture);
            }
        }
        
        internal static string DIwithHex {
            get {
                return ResourceManager.GetString("DIwithHex", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap doc_lines_stright_icon_32 {
            get {
                object obj = ResourceManager.GetObject("doc_lines_stright_icon&32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap doc_lines_stright_icon_48 {
            get {
                object obj = ResourceManager.GetObject("doc_lines_stright_icon&48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Domino32 {
            get {
                object obj = ResourceManager.GetObject("Domino32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DuplicatePI {
            get {
                return ResourceManager.GetString("DuplicatePI", resourceCulture);
            }
        }
        
        internal static string DupTagName {
            get {
                return ResourceManager.GetString("DupTagName", resourceCulture);
            }
        }
        
        internal static string EAN13 {
            get {
                return ResourceManager.GetString("EAN13", resourceCulture);
            }
        }
        
        internal static string EarlyUpperBound {
            get {
                return ResourceManager.GetString("EarlyUpperBound", resourceCulture);
            }
        }
        
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        internal static string EditPackage {
            get {
                return ResourceManager.GetString("EditPackage", resourceCulture);
            }
        }
        
        internal static string EditProduct {
            get {
                return ResourceManager.GetString("EditProduct", resourceCulture);
            }
        }
        
        internal static string EditRemark {
            get {
                return ResourceManager.GetString("EditRemark", resourceCulture);
            }
        }
        
        internal static string EmptyComName {
            get {
                return ResourceManager.GetString("EmptyComName", resourceCulture);
            }
        }
        
        internal static string EmptyComPassword {
            get {
                return ResourceManager.GetString("EmptyComPassword", resourceCulture);
            }
        }
        
        internal static string EmptyUserName {
            get {
                return ResourceManager.GetString("EmptyUserName", resourceCulture);
            }
        }
        
        internal static string EmptyUserPassword {
            get {
                return ResourceManager.GetString("EmptyUserPassword", resourceCulture);
            }
        }
        
        internal static string EmptyValue {
            get {
                return ResourceManager.GetString("EmptyValue", resourceCulture);
            }
        }
        
        internal static string EnterDbSetting {
            get {
                return ResourceManager.GetString("EnterDbSetting", resourceCulture);
            }
        }
        
        internal static string EnterLicenseSetting {
            get {
                return ResourceManager.GetString("EnterLicenseSetting", resourceCulture);
            }
        }
        
        internal static string ERPErrIsPhaseout {
            get {
                return ResourceManager.GetString("ERPErrIsPhaseout", resourceCulture);
            }
        }
        
        internal static string ERPErrIsScript {
            get {
                return ResourceManager.GetString("ERPErrIsScript", resourceCulture);
            }
        }
        
        internal static string ERPErrUnsolveDI {
            get {
                return ResourceManager.GetString("ERPErrUnsolveDI", resourceCulture);
            }
        }
        
        internal static string ERPErrUnsolvePI {
            get {
                return ResourceManager.GetString("ERPErrUnsolvePI", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ExistDIError {
            get {
                return ResourceManager.GetString("ExistDIError", resourceCulture);
            }
        }
        
        internal static string ExistError {
            get {
                return ResourceManager.GetString("ExistError", resourceCulture);
            }
        }
        
        internal static string ExistImportProdUDI {
            get {
                return ResourceManager.GetString("ExistImportProdUDI", resourceCulture);
            }
        }
        
        internal static string ExistUOUError {
            get {
                return ResourceManager.GetString("ExistUOUError", resourceCulture);
            }
        }
        
        internal static string ExpireEarlyProd {
            get {
                return ResourceManager.GetString("ExpireEarlyProd", resourceCulture);
            }
        }
        
        internal static string ExpireEarlySellby {
            get {
                return ResourceManager.GetString("ExpireEarlySellby", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap export_icon_32 {
            get {
                object obj = ResourceManager.GetObject("export_icon&32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ExportLabel {
            get {
                return ResourceManager.GetString("ExportLabel", resourceCulture);
            }
        }
        
        internal static string ExportProdUDI {
            get {
                return ResourceManager.GetString("ExportProdUDI", resourceCulture);
            }
        }
        
        internal static string ExportTagImage {
            get {
                return ResourceManager.GetString("ExportTagImage", resourceCulture);
            }
        }
        
        internal static string FailConnDB {
            get {
                return ResourceManager.GetString("FailConnDB", resourceCulture);
            }
        }
        
        internal static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        internal static string FailExportExcel {
            get {
                return ResourceManager.GetString("FailExportExcel", resourceCulture);
            }
        }
        
        internal static string FailExportImage {
            get {
                return ResourceManager.GetString("FailExportImage", resourceCulture);
            }
        }
        
        internal static string FailGetCloud {
            get {
                return ResourceManager.GetString("FailGetCloud", resourceCulture);
            }
        }
        
        internal static string FailLogin {
            get {
                return ResourceManager.GetString("FailLogin", resourceCulture);
            }
        }
        
        internal static string FailSaveTag {
            get {
                return ResourceManager.GetString("FailSaveTag", resourceCulture);
            }
        }
        
        internal static string FoundEarly {
            get {
                return ResourceManager.GetString("FoundEarly", resourceCulture);
            }
        }
        
        internal static string FromERPCSV {
            get {
                return ResourceManager.GetString("FromERPCSV", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Group4841 {
            get {
                object obj = ResourceManager.GetObject("Group4841", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Group4851 {
            get {
                object obj = ResourceManager.GetObject("Group4851", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Group486 {
            get {
                object obj = ResourceManager.GetObject("Group486", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Group487 {
            get {
                object obj = ResourceManager.GetObject("Group487", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Group488 {
            get {
                object obj = ResourceManager.GetObject("Group488", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string HasSotckIn {
            get {
                return ResourceManager.GetString("HasSotckIn", resourceCulture);
            }
        }
        
        internal static string HasStockOut {
            get {
                return ResourceManager.GetString("HasStockOut", resourceCulture);
            }
        }
        
        internal static string HorLine {
            get {
                return ResourceManager.GetString("HorLine", resourceCulture);
            }
        }
        
        internal static string Icon {
            get {
                return ResourceManager.GetString("Icon", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Icon_add {
            get {
                object obj = ResourceManager.GetObject("Icon_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_align {
            get {
                object obj = ResourceManager.GetObject("Icon_align", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_backup {
            get {
                object obj = ResourceManager.GetObject("Icon_backup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_barcode {
            get {
                object obj = ResourceManager.GetObject("Icon_barcode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_cloud {
            get {
                object obj = ResourceManager.GetObject("Icon_cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_copy {
            get {
                object obj = ResourceManager.GetObject("Icon_copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_dataMatrix {
            get {
                object obj = ResourceManager.GetObject("Icon_dataMatrix", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_db {
            get {
                object obj = ResourceManager.GetObject("Icon_db", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_db48 {
            get {
                object obj = ResourceManager.GetObject("Icon_db48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_delete {
            get {
                object obj = ResourceManager.GetObject("Icon_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_edit {
            get {
                object obj = ResourceManager.GetObject("Icon_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_ERP {
            get {
                object obj = ResourceManager.GetObject("Icon_ERP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_exit {
            get {
                object obj = ResourceManager.GetObject("Icon_exit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_export {
            get {
                object obj = ResourceManager.GetObject("Icon_export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_import {
            get {
                object obj = ResourceManager.GetObject("Icon_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_language {
            get {
                object obj = ResourceManager.GetObject("Icon_language", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_lock {
            get {
                object obj = ResourceManager.GetObject("Icon_lock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_minus {
            get {
                object obj = ResourceManager.GetObject("Icon_minus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_network {
            get {
                object obj = ResourceManager.GetObject("Icon_network", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_paste {
            get {
                object obj = ResourceManager.GetObject("Icon_paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_phaseOut {
            get {
                object obj = ResourceManager.GetObject("Icon_phaseOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_preview {
            get {
                object obj = ResourceManager.GetObject("Icon_preview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_printer {
            get {
                object obj = ResourceManager.GetObject("Icon_printer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_redo {
            get {
                object obj = ResourceManager.GetObject("Icon_redo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_rename {
            get {
                object obj = ResourceManager.GetObject("Icon_rename", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_restore {
            get {
                object obj = ResourceManager.GetObject("Icon_restore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_settings {
            get {
                object obj = ResourceManager.GetObject("Icon_settings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_specify {
            get {
                object obj = ResourceManager.GetObject("Icon_specify", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_tag {
            get {
                object obj = ResourceManager.GetObject("Icon_tag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_undo {
            get {
                object obj = ResourceManager.GetObject("Icon_undo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_unlock {
            get {
                object obj = ResourceManager.GetObject("Icon_unlock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_barcode_Btn {
            get {
                object obj = ResourceManager.GetObject("Img_barcode_Btn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_calendar {
            get {
                object obj = ResourceManager.GetObject("Img_calendar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_CheckBarBtn {
            get {
                object obj = ResourceManager.GetObject("Img_CheckBarBtn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_ChkDisable {
            get {
                object obj = ResourceManager.GetObject("Img_ChkDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_ChkEnable {
            get {
                object obj = ResourceManager.GetObject("Img_ChkEnable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_CSVBtn {
            get {
                object obj = ResourceManager.GetObject("Img_CSVBtn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_dataMatrix_Btn {
            get {
                object obj = ResourceManager.GetObject("Img_dataMatrix_Btn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_Fail {
            get {
                object obj = ResourceManager.GetObject("Img_Fail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_FailCHS {
            get {
                object obj = ResourceManager.GetObject("Img_FailCHS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_GenBtn {
            get {
                object obj = ResourceManager.GetObject("Img_GenBtn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_GenBtnDown {
            get {
                object obj = ResourceManager.GetObject("Img_GenBtnDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_GenDisable {
            get {
                object obj = ResourceManager.GetObject("Img_GenDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_GenEnable {
            get {
                object obj = ResourceManager.GetObject("Img_GenEnable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_genFinish {
            get {
                object obj = ResourceManager.GetObject("Img_genFinish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_genFinish2 {
            get {
                object obj = ResourceManager.GetObject("Img_genFinish2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_genPackage {
            get {
                object obj = ResourceManager.GetObject("Img_genPackage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_genProduct {
            get {
                object obj = ResourceManager.GetObject("Img_genProduct", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_genSubmit {
            get {
                object obj = ResourceManager.GetObject("Img_genSubmit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_HomeDisable {
            get {
                object obj = ResourceManager.GetObject("Img_HomeDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_HomeEnable {
            get {
                object obj = ResourceManager.GetObject("Img_HomeEnable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_like {
            get {
                object obj = ResourceManager.GetObject("Img_like", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_Pass {
            get {
                object obj = ResourceManager.GetObject("Img_Pass", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_PassCHS {
            get {
                object obj = ResourceManager.GetObject("Img_PassCHS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_print {
            get {
                object obj = ResourceManager.GetObject("Img_print", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_QueryBtn {
            get {
                object obj = ResourceManager.GetObject("Img_QueryBtn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_QuyDisable {
            get {
                object obj = ResourceManager.GetObject("Img_QuyDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_QuyEnable {
            get {
                object obj = ResourceManager.GetObject("Img_QuyEnable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_search {
            get {
                object obj = ResourceManager.GetObject("Img_search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_StkDisable {
            get {
                object obj = ResourceManager.GetObject("Img_StkDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_StkEnable {
            get {
                object obj = ResourceManager.GetObject("Img_StkEnable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_TagBtn {
            get {
                object obj = ResourceManager.GetObject("Img_TagBtn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_TagDisable {
            get {
                object obj = ResourceManager.GetObject("Img_TagDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_TagEnable {
            get {
                object obj = ResourceManager.GetObject("Img_TagEnable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_unlike {
            get {
                object obj = ResourceManager.GetObject("Img_unlike", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_verified {
            get {
                object obj = ResourceManager.GetObject("Img_verified", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Img_verify {
            get {
                object obj = ResourceManager.GetObject("Img_verify", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ImgFileOver16M {
            get {
                return ResourceManager.GetString("ImgFileOver16M", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap import_icon_32 {
            get {
                object obj = ResourceManager.GetObject("import_icon&32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ImportLabel {
            get {
                return ResourceManager.GetString("ImportLabel", resourceCulture);
            }
        }
        
        internal static string ImportProdUDI {
            get {
                return ResourceManager.GetString("ImportProdUDI", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap info_icon_48 {
            get {
                object obj = ResourceManager.GetObject("info_icon&48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InitPassword {
            get {
                return ResourceManager.GetString("InitPassword", resourceCulture);
            }
        }
        
        internal static string InputDatabarNum {
            get {
                return ResourceManager.GetString("InputDatabarNum", resourceCulture);
            }
        }
        
        internal static string InputEAN13Num {
            get {
                return ResourceManager.GetString("InputEAN13Num", resourceCulture);
            }
        }
        
        internal static string InputTIF14Num {
            get {
                return ResourceManager.GetString("InputTIF14Num", resourceCulture);
            }
        }
        
        internal static string InputUPC12Num {
            get {
                return ResourceManager.GetString("InputUPC12Num", resourceCulture);
            }
        }
        
        internal static string InvalidUDI {
            get {
                return ResourceManager.GetString("InvalidUDI", resourceCulture);
            }
        }
        
        internal static string ITF14 {
            get {
                return ResourceManager.GetString("ITF14", resourceCulture);
            }
        }
        
        internal static string keyword {
            get {
                return ResourceManager.GetString("keyword", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap label_size {
            get {
                object obj = ResourceManager.GetObject("label_size", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LabelData {
            get {
                return ResourceManager.GetString("LabelData", resourceCulture);
            }
        }
        
        internal static string LabelMapData {
            get {
                return ResourceManager.GetString("LabelMapData", resourceCulture);
            }
        }
        
        internal static string LateLowerBound {
            get {
                return ResourceManager.GetString("LateLowerBound", resourceCulture);
            }
        }
        
        internal static string LengthDIError {
            get {
                return ResourceManager.GetString("LengthDIError", resourceCulture);
            }
        }
        
        internal static string LengthUDIWarn {
            get {
                return ResourceManager.GetString("LengthUDIWarn", resourceCulture);
            }
        }
        
        internal static string LevelPackage {
            get {
                return ResourceManager.GetString("LevelPackage", resourceCulture);
            }
        }
        
        internal static string LineLength {
            get {
                return ResourceManager.GetString("LineLength", resourceCulture);
            }
        }
        
        internal static string LineWidth {
            get {
                return ResourceManager.GetString("LineWidth", resourceCulture);
            }
        }
        
        internal static string LoadPrintPackage {
            get {
                return ResourceManager.GetString("LoadPrintPackage", resourceCulture);
            }
        }
        
        internal static string LocalMode {
            get {
                return ResourceManager.GetString("LocalMode", resourceCulture);
            }
        }
        
        internal static string Lock {
            get {
                return ResourceManager.GetString("Lock", resourceCulture);
            }
        }
        
        internal static string LoginErrConntDBFail {
            get {
                return ResourceManager.GetString("LoginErrConntDBFail", resourceCulture);
            }
        }
        
        internal static string LoginErrEmptyUserInfo {
            get {
                return ResourceManager.GetString("LoginErrEmptyUserInfo", resourceCulture);
            }
        }
        
        internal static string LoginErrLicenseExpire {
            get {
                return ResourceManager.GetString("LoginErrLicenseExpire", resourceCulture);
            }
        }
        
        internal static string LoginErrWrongAccount {
            get {
                return ResourceManager.GetString("LoginErrWrongAccount", resourceCulture);
            }
        }
        
        internal static string LoginErrWrongPassword {
            get {
                return ResourceManager.GetString("LoginErrWrongPassword", resourceCulture);
            }
        }
        
        internal static string Mapping {
            get {
                return ResourceManager.GetString("Mapping", resourceCulture);
            }
        }
        
        internal static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap mouse_position {
            get {
                object obj = ResourceManager.GetObject("mouse_position", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap network3 {
            get {
                object obj = ResourceManager.GetObject("network3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NoERP_CSV {
            get {
                return ResourceManager.GetString("NoERP_CSV", resourceCulture);
            }
        }
        
        internal static string NoExcel {
            get {
                return ResourceManager.GetString("NoExcel", resourceCulture);
            }
        }
        
        internal static string NotInInv {
            get {
                return ResourceManager.GetString("NotInInv", resourceCulture);
            }
        }
        
        internal static string NotInYet {
            get {
                return ResourceManager.GetString("NotInYet", resourceCulture);
            }
        }
        
        internal static string OpenBackupFail {
            get {
                return ResourceManager.GetString("OpenBackupFail", resourceCulture);
            }
        }
        
        internal static string OverSettingBG {
            get {
                return ResourceManager.GetString("OverSettingBG", resourceCulture);
            }
        }
        
        internal static string Package {
            get {
                return ResourceManager.GetString("Package", resourceCulture);
            }
        }
        
        internal static string PathForOutFolder {
            get {
                return ResourceManager.GetString("PathForOutFolder", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap pencil_icon_48 {
            get {
                object obj = ResourceManager.GetObject("pencil_icon_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PhaseOut {
            get {
                return ResourceManager.GetString("PhaseOut", resourceCulture);
            }
        }
        
        internal static string PhaseoutProduct {
            get {
                return ResourceManager.GetString("PhaseoutProduct", resourceCulture);
            }
        }
        
        internal static string PI_10 {
            get {
                return ResourceManager.GetString("PI_10", resourceCulture);
            }
        }
        
        internal static string PI_11 {
            get {
                return ResourceManager.GetString("PI_11", resourceCulture);
            }
        }
        
        internal static string PI_16 {
            get {
                return ResourceManager.GetString("PI_16", resourceCulture);
            }
        }
        
        internal static string PI_17 {
            get {
                return ResourceManager.GetString("PI_17", resourceCulture);
            }
        }
        
        internal static string PI_21 {
            get {
                return ResourceManager.GetString("PI_21", resourceCulture);
            }
        }
        
        internal static string PI_22 {
            get {
                return ResourceManager.GetString("PI_22", resourceCulture);
            }
        }
        
        internal static string PI_240 {
            get {
                return ResourceManager.GetString("PI_240", resourceCulture);
            }
        }
        
        internal static string PI_30 {
            get {
                return ResourceManager.GetString("PI_30", resourceCulture);
            }
        }
        
        internal static string PI_37 {
            get {
                return ResourceManager.GetString("PI_37", resourceCulture);
            }
        }
        
        internal static string PI250without21 {
            get {
                return ResourceManager.GetString("PI250without21", resourceCulture);
            }
        }
        
        internal static string PleaseUpdateCloud {
            get {
                return ResourceManager.GetString("PleaseUpdateCloud", resourceCulture);
            }
        }
        
        internal static string Premium {
            get {
                return ResourceManager.GetString("Premium", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap printer_line {
            get {
                object obj = ResourceManager.GetObject("printer_line", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ProdLateExpire {
            get {
                return ResourceManager.GetString("ProdLateExpire", resourceCulture);
            }
        }
        
        internal static string ProdLateSellby {
            get {
                return ResourceManager.GetString("ProdLateSellby", resourceCulture);
            }
        }
        
        internal static string Product {
            get {
                return ResourceManager.GetString("Product", resourceCulture);
            }
        }
        
        internal static string ProductApproved {
            get {
                return ResourceManager.GetString("ProductApproved", resourceCulture);
            }
        }
        
        internal static string ProductHistory {
            get {
                return ResourceManager.GetString("ProductHistory", resourceCulture);
            }
        }
        
        internal static string ProductModel {
            get {
                return ResourceManager.GetString("ProductModel", resourceCulture);
            }
        }
        
        internal static string ProductPhaseout {
            get {
                return ResourceManager.GetString("ProductPhaseout", resourceCulture);
            }
        }
        
        internal static string ProductScript {
            get {
                return ResourceManager.GetString("ProductScript", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap reload_icon_48 {
            get {
                object obj = ResourceManager.GetObject("reload_icon&48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Remark {
            get {
                return ResourceManager.GetString("Remark", resourceCulture);
            }
        }
        
        internal static string ResetInTime {
            get {
                return ResourceManager.GetString("ResetInTime", resourceCulture);
            }
        }
        
        internal static string ResetOutTime {
            get {
                return ResourceManager.GetString("ResetOutTime", resourceCulture);
            }
        }
        
        internal static string RestartAPTitle {
            get {
                return ResourceManager.GetString("RestartAPTitle", resourceCulture);
            }
        }
        
        internal static string RestoreOK {
            get {
                return ResourceManager.GetString("RestoreOK", resourceCulture);
            }
        }
        
        internal static string RestrartAPforLang {
            get {
                return ResourceManager.GetString("RestrartAPforLang", resourceCulture);
            }
        }
        
        internal static string RestrartAPforReload {
            get {
                return ResourceManager.GetString("RestrartAPforReload", resourceCulture);
            }
        }
        
        internal static string SameDIUOUError {
            get {
                return ResourceManager.GetString("SameDIUOUError", resourceCulture);
            }
        }
        
        internal static string SaveBeforeQuit {
            get {
                return ResourceManager.GetString("SaveBeforeQuit", resourceCulture);
            }
        }
        
        internal static string SaveCSV {
            get {
                return ResourceManager.GetString("SaveCSV", resourceCulture);
            }
        }
        
        internal static string SavePrintImage {
            get {
                return ResourceManager.GetString("SavePrintImage", resourceCulture);
            }
        }
        
        internal static string SavePrintPackage {
            get {
                return ResourceManager.GetString("SavePrintPackage", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap scale_zoom_in {
            get {
                object obj = ResourceManager.GetObject("scale_zoom_in", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap scale_zoom_out {
            get {
                object obj = ResourceManager.GetObject("scale_zoom_out", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ScriptProduct {
            get {
                return ResourceManager.GetString("ScriptProduct", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap search_circle_sharp {
            get {
                object obj = ResourceManager.GetObject("search_circle_sharp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SelAll {
            get {
                return ResourceManager.GetString("SelAll", resourceCulture);
            }
        }
        
        internal static string SelBackupDir {
            get {
                return ResourceManager.GetString("SelBackupDir", resourceCulture);
            }
        }
        
        internal static string SelBackupFolder {
            get {
                return ResourceManager.GetString("SelBackupFolder", resourceCulture);
            }
        }
        
        internal static string SelectDI {
            get {
                return ResourceManager.GetString("SelectDI", resourceCulture);
            }
        }
        
        internal static string SelectUDI {
            get {
                return ResourceManager.GetString("SelectUDI", resourceCulture);
            }
        }
        
        internal static string SelImageFolder {
            get {
                return ResourceManager.GetString("SelImageFolder", resourceCulture);
            }
        }
        
        internal static string SellbyEarlyProd {
            get {
                return ResourceManager.GetString("SellbyEarlyProd", resourceCulture);
            }
        }
        
        internal static string SellbyLateExpire {
            get {
                return ResourceManager.GetString("SellbyLateExpire", resourceCulture);
            }
        }
        
        internal static string SelOutExcelFolder {
            get {
                return ResourceManager.GetString("SelOutExcelFolder", resourceCulture);
            }
        }
        
        internal static string SetFont {
            get {
                return ResourceManager.GetString("SetFont", resourceCulture);
            }
        }
        
        internal static string SetIcon {
            get {
                return ResourceManager.GetString("SetIcon", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap share_2_icon_32 {
            get {
                object obj = ResourceManager.GetObject("share_2_icon&32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SoonExpire {
            get {
                return ResourceManager.GetString("SoonExpire", resourceCulture);
            }
        }
        
        internal static string SoonExpirePrompt {
            get {
                return ResourceManager.GetString("SoonExpirePrompt", resourceCulture);
            }
        }
        
        internal static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        internal static string StillOut {
            get {
                return ResourceManager.GetString("StillOut", resourceCulture);
            }
        }
        
        internal static string StockIn {
            get {
                return ResourceManager.GetString("StockIn", resourceCulture);
            }
        }
        
        internal static string StockInCount {
            get {
                return ResourceManager.GetString("StockInCount", resourceCulture);
            }
        }
        
        internal static string StockOut {
            get {
                return ResourceManager.GetString("StockOut", resourceCulture);
            }
        }
        
        internal static string StockOutCount {
            get {
                return ResourceManager.GetString("StockOutCount", resourceCulture);
            }
        }
        
        internal static string SuccConnDB {
            get {
                return ResourceManager.GetString("SuccConnDB", resourceCulture);
            }
        }
        
        internal static string Succeed {
            get {
                return ResourceManager.GetString("Succeed", resourceCulture);
            }
        }
        
        internal static string SuccessExportExcel {
            get {
                return ResourceManager.GetString("SuccessExportExcel", resourceCulture);
            }
        }
        
        internal static string SuccGetCloud {
            get {
                return ResourceManager.GetString("SuccGetCloud", resourceCulture);
            }
        }
        
        internal static string SuccImportProdUDI {
            get {
                return ResourceManager.GetString("SuccImportProdUDI", resourceCulture);
            }
        }
        
        internal static string SuccLogin {
            get {
                return ResourceManager.GetString("SuccLogin", resourceCulture);
            }
        }
        
        internal static string SuperUser {
            get {
                return ResourceManager.GetString("SuperUser", resourceCulture);
            }
        }
        
        internal static string Tag {
            get {
                return ResourceManager.GetString("Tag", resourceCulture);
            }
        }
        
        internal static string TagBarcode {
            get {
                return ResourceManager.GetString("TagBarcode", resourceCulture);
            }
        }
        
        internal static string TagDataMatrix {
            get {
                return ResourceManager.GetString("TagDataMatrix", resourceCulture);
            }
        }
        
        internal static string TagDefault {
            get {
                return ResourceManager.GetString("TagDefault", resourceCulture);
            }
        }
        
        internal static string TagDirty {
            get {
                return ResourceManager.GetString("TagDirty", resourceCulture);
            }
        }
        
        internal static string TagObject {
            get {
                return ResourceManager.GetString("TagObject", resourceCulture);
            }
        }
        
        internal static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        internal static string TextReversal {
            get {
                return ResourceManager.GetString("TextReversal", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_align_bottom {
            get {
                object obj = ResourceManager.GetObject("toolbar_align_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_align_left {
            get {
                object obj = ResourceManager.GetObject("toolbar_align_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_align_right {
            get {
                object obj = ResourceManager.GetObject("toolbar_align_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_align_top {
            get {
                object obj = ResourceManager.GetObject("toolbar_align_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_bring_to_front {
            get {
                object obj = ResourceManager.GetObject("toolbar_bring_to_front", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_copy {
            get {
                object obj = ResourceManager.GetObject("toolbar_copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_delete {
            get {
                object obj = ResourceManager.GetObject("toolbar_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_horizontal_flip {
            get {
                object obj = ResourceManager.GetObject("toolbar_horizontal_flip", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_new {
            get {
                object obj = ResourceManager.GetObject("toolbar_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_paste {
            get {
                object obj = ResourceManager.GetObject("toolbar_paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_rotate_left {
            get {
                object obj = ResourceManager.GetObject("toolbar_rotate_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_rotate_right {
            get {
                object obj = ResourceManager.GetObject("toolbar_rotate_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_send_to_back {
            get {
                object obj = ResourceManager.GetObject("toolbar_send_to_back", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_text {
            get {
                object obj = ResourceManager.GetObject("toolbar_text", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap toolbar_vertical_flip {
            get {
                object obj = ResourceManager.GetObject("toolbar_vertical_flip", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UDIManageTool {
            get {
                return ResourceManager.GetString("UDIManageTool", resourceCulture);
            }
        }
        
        internal static string UnitPackage {
            get {
                return ResourceManager.GetString("UnitPackage", resourceCulture);
            }
        }
        
        internal static string UnitShortCm {
            get {
                return ResourceManager.GetString("UnitShortCm", resourceCulture);
            }
        }
        
        internal static string UnitShortInch {
            get {
                return ResourceManager.GetString("UnitShortInch", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap unlike {
            get {
                object obj = ResourceManager.GetObject("unlike", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Unlock {
            get {
                return ResourceManager.GetString("Unlock", resourceCulture);
            }
        }
        
        internal static string UnselAll {
            get {
                return ResourceManager.GetString("UnselAll", resourceCulture);
            }
        }
        
        internal static string UPC12 {
            get {
                return ResourceManager.GetString("UPC12", resourceCulture);
            }
        }
        
        internal static string UpdateCloud {
            get {
                return ResourceManager.GetString("UpdateCloud", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap users_icon_48 {
            get {
                object obj = ResourceManager.GetObject("users_icon&48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string VerLine {
            get {
                return ResourceManager.GetString("VerLine", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap view_mode_actual_size {
            get {
                object obj = ResourceManager.GetObject("view_mode_actual_size", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap view_mode_fit {
            get {
                object obj = ResourceManager.GetObject("view_mode_fit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ViewPackage {
            get {
                return ResourceManager.GetString("ViewPackage", resourceCulture);
            }
        }
        
        internal static string WarnDIwithHex {
            get {
                return ResourceManager.GetString("WarnDIwithHex", resourceCulture);
            }
        }
        
        internal static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap window_resize {
            get {
                object obj = ResourceManager.GetObject("window_resize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap windows_logos32 {
            get {
                object obj = ResourceManager.GetObject("windows_logos32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string WithEarly {
            get {
                return ResourceManager.GetString("WithEarly", resourceCulture);
            }
        }
        
        internal static string WrongAccount {
            get {
                return ResourceManager.GetString("WrongAccount", resourceCulture);
            }
        }
        
        internal static string WrongChecksum {
            get {
                return ResourceManager.GetString("WrongChecksum", resourceCulture);
            }
        }
        
        internal static string WrongDILength {
            get {
                return ResourceManager.GetString("WrongDILength", resourceCulture);
            }
        }
        
        internal static string WrongPassword {
            get {
                return ResourceManager.GetString("WrongPassword", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap zebralogo_32 {
            get {
                object obj = ResourceManager.GetObject("zebralogo_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
