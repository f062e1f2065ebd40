/*
 * Fills the first two worksheets of an open Excel workbook with product rows and packaging rows.
 * The data comes from the local product lists when IsLocalMode() is true, and otherwise from the
 * cloud server's productlist and productdetail endpoints. Each qualifying product gets one
 * 41-column row on sheet 1, and _hierFillNMPA then writes its packaging hierarchy on sheet 2. Both
 * paths use the same column positions. productRow and packageRow start at 2 and only move forward.
 * Success returns true; a failure sets sErrMsg and returns false, and rows already written stay in
 * the workbook.
 */
using System.Collections.Generic;
using static UDI_API.Utils;
using System;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// Returns true when done, or when local mode has no products. sErrMsg is only assigned on
        /// the paths that return false.
        /// </summary>
        private static bool _fillNMPA(Microsoft.Office.Interop.Excel.Application app, Microsoft.Office.Interop.Excel._Workbook book, ref string sErrMsg)
        {
            // The outer try turns any exception into a false result with the full exception text
            // in sErrMsg. This includes Excel COM errors raised while writing cells.
            try
            {
                // Excel interop collections are 1-based, so these are the first and second sheets.
                // A workbook with fewer than two sheets throws here and ends in the outer catch.
                Microsoft.Office.Interop.Excel._Worksheet sheetProduct = book.Worksheets[1];
                Microsoft.Office.Interop.Excel._Worksheet sheetPackage = book.Worksheets[2];
                // Row 1 of each sheet is never written. productRow advances by one per product,
                // while packageRow advances by however many rows _hierFillNMPA writes.
                int productRow = 2;
                int packageRow = 2;
                if (IsLocalMode())
                {
                    List<ProductNode> listProduct = GetProductList();
                    // An empty or null local list returns true with nothing written. The cloud
                    // path instead reports an empty server list as an error.
                    if (listProduct == null || listProduct.Count < 1)
                        return true;
                    foreach (ProductNode product in listProduct)
                    {
                        // Script and phased-out products are omitted. A product whose DI has no
                        // package node is also skipped without any message.
                        if (product.IsScript() || product.IsPhaseout())
                            continue;
                        PackageNode package = GetPackageDI(product.DI);
                        if (package == null)
                            continue;
                        // app.Cells addresses the active sheet, so the product sheet must be
                        // reactivated on every iteration. Otherwise the row would land on the
                        // package sheet left active by the previous product.
                        sheetProduct.Activate();

                        int col = 1;
                        app.Cells[productRow, col++] = "新增";
                        // The leading apostrophe makes Excel store the value as text, so leading
                        // zeros survive. Substring(4, 14) drops the first four characters and
                        // keeps the next 14, e.g. characters 5 through 18 of an 18-character DI.
                        app.Cells[productRow, col++] = "'" + product.DI.Substring(4, 14);
                        app.Cells[productRow, col++] = "GS1";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = package.UnitsInPackage;
                        // The length check guarantees the 4 + 14 = 18 characters that Substring
                        // needs; an empty or shorter UOUUDI leaves the cell blank. The check reads
                        // UOUUDI, while the substring is taken from GetUOU().
                        app.Cells[productRow, col++] = string.IsNullOrEmpty(product.UOUUDI) || product.UOUUDI.Length < 18 ? "" : "'" + product.GetUOU().Substring(4, 14);
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = product.Name;
                        app.Cells[productRow, col++] = product.Name;
                        app.Cells[productRow, col++] = product.Model;
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = product.Name;
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        // Columns 34 to 37 hold four flags for lot, serial, manufacture date and
                        // expiry date. Each is written as "是" when the package method returns true
                        // and "否" otherwise.
                        app.Cells[productRow, col++] = package.WithLot() ? "是" : "否";
                        app.Cells[productRow, col++] = package.WithSerial() ? "是" : "否";
                        app.Cells[productRow, col++] = package.WithManufactureDate() ? "是" : "否";
                        app.Cells[productRow, col++] = package.WithExpireDate() ? "是" : "否";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        app.Cells[productRow, col++] = "";
                        // The post-increment on the 41st column moves productRow to the next row
                        // only after the whole row is written.
                        app.Cells[productRow++, col++] = "";

                        sheetPackage.Activate();
                        // Writes this product's packaging rows to the second sheet and advances
                        // packageRow by ref. This keeps the package rows continuous across
                        // products.
                        _hierFillNMPA(package, product.DI.Substring(4, 14), "", app, ref packageRow);
                    }
                    return true;
                }

                // Cloud path: the same account and password form data is sent with the list
                // request and with every detail request. Only product_pk is appended per product.
                string strAPIModelUrl = Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl;
                strAPIModelUrl += "api/productlist";
                string strPostData = "account=" + System.Net.WebUtility.UrlEncode(Setting.GetCompany())
                    + "&rolecode=ADMIN"
                    + "&password=" + System.Net.WebUtility.UrlEncode(Setting.GetCompanyPassword());
                string response = _httpPostRequest(strAPIModelUrl, strPostData);
                ProductListJson productListJson = null;
                try
                {
                    productListJson = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductListJson>(response);
                }
                catch (Exception ex)
                {
                    // A reply that cannot be deserialized aborts the export, and sErrMsg carries
                    // both the exception and the raw response.
                    sErrMsg = "Get Product List data from cloud server failed for:\n" + ex.ToString() + "\n\t" + response;
                    return false;
                }

                // status is compared with the string "200". Any other value aborts with _httpMsg
                // rather than the response body.
                if (productListJson.status != "200")
                {
                    sErrMsg = "Get Product List data from cloud server failed for:\n" + _httpMsg;
                    return false;
                }
                // Unlike local mode, an empty product list from the server counts as a failure.
                if (productListJson.description.Count < 1)
                {
                    sErrMsg = "No Product data on cloud server!";
                    return false;
                }

                strAPIModelUrl = Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl;
                strAPIModelUrl += "api/productdetail";
                foreach (Product product in productListJson.description)
                {
                    // Products whose UOUUDI equals the literal "UOUUDI", or whose APPROVEDSTATUS
                    // is not exactly "Approved", get no row and no detail request.
                    if (product.UOUUDI == "UOUUDI" || product.APPROVEDSTATUS != "Approved")
                        continue;
                    // PRODUCT_PK_UNITPACKAGE serves both as the detail request key and as the
                    // source of the 14-character code written below.
                    string detailPostData = strPostData + "&product_pk=" + product.PRODUCT_PK_UNITPACKAGE;

                    response = _httpPostRequest(strAPIModelUrl, detailPostData);
                    ProductDetailJson productDetailJson = null;
                    try
                    {
                        productDetailJson = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductDetailJson>(response);
                    }
                    catch (Exception ex)
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:\n" + ex.ToString() + "\n\t" + response;
                        return false;
                    }

                    // description is checked before status, so a reply without a description
                    // reports the raw response. Any failed detail request ends the whole loop, and
                    // rows for earlier products stay in the workbook.
                    if (productDetailJson.description == null)
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:\n" + response;
                        return false;
                    }
                    if (productDetailJson.status != "200")
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:\n" + _httpMsg;
                        return false;
                    }

                    // The product sheet is reactivated for the same reason as in local mode, since
                    // the previous iteration left the package sheet active.
                    sheetProduct.Activate();
                    RootNode root = productDetailJson.description;
                    int col = 1;

                    app.Cells[productRow, col++] = "新增";
                    app.Cells[productRow, col++] = "'" + product.PRODUCT_PK_UNITPACKAGE.Substring(4, 14);
                    app.Cells[productRow, col++] = "GS1";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = root.UnitsInPackage;
                    app.Cells[productRow, col++] = string.IsNullOrEmpty(product.UOUUDI) || product.UOUUDI.Length < 18 ? "" : "'" + product.UOUUDI.Substring(4, 14);
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = product.PRODUCT_COMMON_NAME;
                    app.Cells[productRow, col++] = product.BRAND_NAME;
                    app.Cells[productRow, col++] = product.MODEL_NAME;
                    app.Cells[productRow, col++] = "";
                    // Columns 13 to 15 take the common name, brand and model, where local mode
                    // writes Name, Name and Model. Columns 17 and 18 take the description (null
                    // becomes blank) and the reference number.
                    app.Cells[productRow, col++] = root.DEVICE_DESCRIPTION == null ? "" : root.DEVICE_DESCRIPTION.ToString();
                    app.Cells[productRow, col++] = root.PRODUCT_REF_NUMBER;
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    // Each flag is "是" only when the server string is exactly "Yes"; any other
                    // value, including null, gives "否".
                    app.Cells[productRow, col++] = root.LOT_BATCH_NUMBER_SEL == "Yes" ? "是" : "否";
                    app.Cells[productRow, col++] = root.SERIAL_NUMBER_SEL == "Yes" ? "是" : "否";
                    app.Cells[productRow, col++] = root.MANUFACTURING_DATE_SEL == "Yes" ? "是" : "否";
                    app.Cells[productRow, col++] = root.EXPIRATION_DATE_SEL == "Yes" ? "是" : "否";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow, col++] = "";
                    app.Cells[productRow++, col++] = "";

                    // The root's UDI, QUANTITY, NOTE and children are copied into a one-element
                    // ChildNode list, so _hierFillNMPA receives the root as a single list entry.
                    sheetPackage.Activate();
                    // As in local mode, the hierarchy starts with the product's own package row.
                    _hierFillNMPA(new List<ChildNode> { new ChildNode { UDI = root.UDI, QUANTITY = root.QUANTITY, NOTE = root.NOTE, children = root.children } },
                        product.PRODUCT_PK_UNITPACKAGE.Substring(4, 14), "", app, ref packageRow);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = "Fill Template Excel File Failed:\n\t" + ex.ToString();
                return false;
            }
            // Reached only by the cloud path after every product is written; local mode returns
            // earlier.
            return true;
        }
    }
}
