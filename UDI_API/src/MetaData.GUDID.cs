/*
 * Writes product packaging data into the first worksheet of an Excel workbook, taking it either
 * from local product data or from a cloud server. In local mode each eligible product's package
 * tree goes straight to _hierFillGUDID. In cloud mode one product list request is followed by one
 * detail request per approved product. This method writes that product's top row and hands the
 * children to _hierFillGUDID. Both paths share one row counter passed by reference, and failures
 * set sErrMsg and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Microsoft.Office.Interop.Excel;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// Returns true on success, including when local mode has no products, and false when a
        /// cloud request, a JSON parse or a sheet write fails.
        /// </summary>
        private static bool _fillGUDID(
            Application app,
            _Workbook book,
            ref string sErrMsg)
        {
            try
            {
                _Worksheet sheet = book.Worksheets[1];
                sheet.Activate();
                // Data rows begin at row 4, so this method leaves rows 1 to 3 of the template
                // unwritten.
                int row = 4;
                if (IsLocalMode())
                {
                    List<ProductNode> products = GetProductList();
                    // A null product list counts as success with nothing written.
                    if (products == null)
                        return true;
                    foreach (var product in products)
                    {
                        // Script and phased-out products are left out of the export.
                        if (product.IsScript() || product.IsPhaseout())
                            continue;
                        var root = GetPackageDI(product.DI);
                        if (root == null)
                            continue;
                        _hierFillGUDID(root, product, "", app, ref row);
                    }
                    return true;
                }

                var serverUrl = Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl;
                var url = serverUrl + "api/productlist";
                // The values are URL-encoded so that characters such as & or = in them cannot
                // break the form fields, and this string is reused below as the prefix of every
                // detail request.
                var postData = "account=" + System.Net.WebUtility.UrlEncode(Setting.GetCompany()) + "&rolecode=ADMIN&password=" + System.Net.WebUtility.UrlEncode(Setting.GetCompanyPassword());
                var response = _httpPostRequest(url, postData);
                ProductListJson productListJson = null;
                try
                {
                    productListJson = JsonConvert.DeserializeObject<ProductListJson>(response);
                }
                catch (Exception ex)
                {
                    // The message carries both the exception text and the raw response to show
                    // what failed to parse.
                    sErrMsg = "Get Product List data from cloud server failed for:" + "\n" + ex.ToString() + "\n\t" + response;
                    return false;
                }
                if (productListJson.status != "200")
                {
                    sErrMsg = "Get Product List data from cloud server failed for:" + "\n" + _httpMsg;
                    return false;
                }
                // In cloud mode an empty list is an error, unlike the null list in local mode.
                if (productListJson.description.Count < 1)
                {
                    sErrMsg = "No Product data on cloud server!";
                    return false;
                }
                url = (Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl) + "api/productdetail";
                foreach (var product in productListJson.description)
                {
                    // Only approved products whose UOUUDI is not the literal "UOUUDI" are written.
                    if (product.UOUUDI == "UOUUDI")
                        continue;
                    if (product.APPROVEDSTATUS != "Approved")
                        continue;
                    var detailPostData = postData + "&product_pk=" + product.PRODUCT_PK_UNITPACKAGE;
                    response = _httpPostRequest(url, detailPostData);
                    ProductDetailJson productDetailJson = null;
                    try
                    {
                        productDetailJson = JsonConvert.DeserializeObject<ProductDetailJson>(response);
                    }
                    catch (Exception ex)
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:" + "\n" + ex.ToString() + "\n\t" + response;
                        return false;
                    }
                    if (productDetailJson.description == null)
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:" + "\n" + response;
                        return false;
                    }
                    if (productDetailJson.status != "200")
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:" + "\n" + _httpMsg;
                        return false;
                    }
                    var root = productDetailJson.description;
                    // Columns 1 to 42 are written in a fixed order, and every blank assignment
                    // holds a template position, so adding or removing a line shifts all later
                    // columns.
                    var col = 1;
                    app.Cells[row, col++].Value = "GS1";
                    // Substring takes 14 characters from index 4, so the key needs at least 18
                    // characters. A shorter key throws, and the outer catch turns that into a
                    // false return. The leading apostrophe makes Excel store the value as text,
                    // which keeps any leading zeros.
                    app.Cells[row, col++].Value = "'" + product.PRODUCT_PK_UNITPACKAGE.Substring(4, 14);
                    app.Cells[row, col++].Value = root.UnitsInPackage;
                    app.Cells[row, col++].Value = product.UOUUDI;
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = product.BRAND_NAME;
                    app.Cells[row, col++].Value = product.VERSION + product.MODEL_NAME;
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = root.DEVICE_DESCRIPTION == null ? "" : root.DEVICE_DESCRIPTION.ToString();
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "'" + root.UDI.Substring(4, 14);
                    app.Cells[row, col++].Value = root.UnitsInPackage;
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = root.NOTE;
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    app.Cells[row, col++].Value = "";
                    // Columns 39 to 42 hold Y/N flags, and any value other than exactly "Yes",
                    // null included, becomes N.
                    app.Cells[row, col++].Value = root.LOT_BATCH_NUMBER_SEL == "Yes" ? "Y" : "N";
                    app.Cells[row, col++].Value = root.MANUFACTURING_DATE_SEL == "Yes" ? "Y" : "N";
                    app.Cells[row, col++].Value = root.SERIAL_NUMBER_SEL == "Yes" ? "Y" : "N";
                    app.Cells[row, col++].Value = root.EXPIRATION_DATE_SEL == "Yes" ? "Y" : "N";
                    // The row advances before the children are written, so they begin on the next
                    // row.
                    row++;
                    // The same 14-character extract of the root UDI is passed along with the root,
                    // and row is passed by reference so later products continue after whatever the
                    // helper writes.
                    _hierFillGUDID(root.children, product, root, root.UDI.Substring(4, 14), app, ref row);
                }
            }
            catch (Exception ex)
            {
                // This catches any exception from the whole method, including Excel interop errors
                // and Substring range errors.
                sErrMsg = "Fill Template Excel File Failed:" + "\n\t" + ex.ToString();
                return false;
            }

            // Reached once every product in the cloud list has been handled.
            return true;
        }
    }
}
