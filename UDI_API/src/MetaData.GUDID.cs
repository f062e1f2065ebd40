using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Microsoft.Office.Interop.Excel;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// Fills the first worksheet of the template from row 4 down. Returns false with sErrMsg
        /// set on any failure; rows already written stay in the sheet.
        /// </summary>
        private static bool _fillGUDID(
            Application app,
            _Workbook book,
            ref string sErrMsg)
        {
            try
            {
                _Worksheet src = book.Worksheets[1];
                src.Activate();
                // Next row to write. It is passed by ref so package levels written below a product
                // advance it too.
                int depth = 4;
                if (IsLocalMode())
                {
                    List<ProductNode> products = GetProductList();
                    // A null local list counts as success with no rows, unlike cloud mode, where
                    // an empty list is an error.
                    if (products == null)
                        return true;
                    foreach (var product in products)
                    {
                        if (product.IsScript() || product.IsPhaseout())
                            continue;
                        var root = GetPackageDI(product.DI);
                        if (root == null)
                            continue;
                        _hierFillGUDID(root, product, "", app, ref depth);
                    }
                    return true;
                }

                var serverUrl = Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl;
                var url = serverUrl + "api/productlist";
                // These credentials are reused as the prefix of every detail request.
                var para = "account=" + System.Net.WebUtility.UrlEncode(Setting.GetCompany()) + "&rolecode=ADMIN&password=" + System.Net.WebUtility.UrlEncode(Setting.GetCompanyPassword());
                var re = _httpPostRequest(url, para);
                ProductListJson products1Obj = null;
                try
                {
                    products1Obj = JsonConvert.DeserializeObject<ProductListJson>(re);
                }
                catch (Exception ex)
                {
                    sErrMsg = "Get Product List data from cloud server failed for:" + "\n" + ex.ToString() + "\n\t" + re;
                    return false;
                }
                // Status is compared as text, and the message uses _httpMsg rather than the
                // response body.
                if (products1Obj.status != "200")
                {
                    sErrMsg = "Get Product List data from cloud server failed for:" + "\n" + _httpMsg;
                    return false;
                }
                if (products1Obj.description.Count < 1)
                {
                    sErrMsg = "No Product data on cloud server!";
                    return false;
                }
                url = (Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl) + "api/productdetail";
                foreach (var product1 in products1Obj.description)
                {
                    // Entries whose UOUUDI is the literal text "UOUUDI" are skipped.
                    if (product1.UOUUDI == "UOUUDI")
                        continue;
                    if (product1.APPROVEDSTATUS != "Approved")
                        continue;
                    var detailPara = para + "&product_pk=" + product1.PRODUCT_PK_UNITPACKAGE;
                    re = _httpPostRequest(url, detailPara);
                    ProductDetailJson product1DetailObj = null;
                    try
                    {
                        product1DetailObj = JsonConvert.DeserializeObject<ProductDetailJson>(re);
                    }
                    catch (Exception ex)
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:" + "\n" + ex.ToString() + "\n\t" + re;
                        return false;
                    }
                    // Description is checked before status, so a missing description reports the
                    // raw response.
                    if (product1DetailObj.description == null)
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:" + "\n" + re;
                        return false;
                    }
                    if (product1DetailObj.status != "200")
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:" + "\n" + _httpMsg;
                        return false;
                    }
                    var root = product1DetailObj.description;
                    var idx = 1;
                    // Columns are written in fixed order from column A. Each empty string holds a
                    // column's place, so adding or removing a line shifts every later column.
                    app.Cells[depth, idx++].Value = "GS1";
                    // This takes the 14 characters at index 4 through 17, so the key needs at
                    // least 18 characters. A shorter one throws, and the outer catch ends the
                    // whole fill. The leading apostrophe makes Excel store the cell as text, which
                    // keeps leading zeros.
                    app.Cells[depth, idx++].Value = "'" + product1.PRODUCT_PK_UNITPACKAGE.Substring(4, 14);
                    app.Cells[depth, idx++].Value = root.UnitsInPackage;
                    app.Cells[depth, idx++].Value = product1.UOUUDI;
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = product1.BRAND_NAME;
                    // The two values are joined with no separator.
                    app.Cells[depth, idx++].Value = product1.VERSION + product1.MODEL_NAME;
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = root.DEVICE_DESCRIPTION == null ? "" : root.DEVICE_DESCRIPTION.ToString();
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "'" + root.UDI.Substring(4, 14);
                    app.Cells[depth, idx++].Value = root.UnitsInPackage;
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = root.NOTE;
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    app.Cells[depth, idx++].Value = "";
                    // Only the exact text "Yes" gives Y. Anything else, including null, gives N.
                    app.Cells[depth, idx++].Value = root.LOT_BATCH_NUMBER_SEL == "Yes" ? "Y" : "N";
                    app.Cells[depth, idx++].Value = root.MANUFACTURING_DATE_SEL == "Yes" ? "Y" : "N";
                    app.Cells[depth, idx++].Value = root.SERIAL_NUMBER_SEL == "Yes" ? "Y" : "N";
                    app.Cells[depth, idx++].Value = root.EXPIRATION_DATE_SEL == "Yes" ? "Y" : "N";
                    // Advanced before the children so packaging levels start on the next row.
                    depth++;
                    _hierFillGUDID(root.children, product1, root, root.UDI.Substring(4, 14), app, ref depth);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = "Fill Template Excel File Failed:" + "\n\t" + ex.ToString();
                return false;
            }

            return true;
        }
    }
}
