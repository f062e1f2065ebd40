using System.Collections.Generic;
using static UDI_API.Utils;
using System;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// Fills the product sheet and the packaging sheet of an open template workbook. Returns
        /// true on success, or false with sErrMsg set. Rows are written from row 2 down; each sheet
        /// keeps its own row counter.
        /// </summary>
        private static bool _fillNMPA(Microsoft.Office.Interop.Excel.Application app, Microsoft.Office.Interop.Excel._Workbook book, ref string sErrMsg)
        {
            try
            {
                Microsoft.Office.Interop.Excel._Worksheet sheetProduct = book.Worksheets[1];
                Microsoft.Office.Interop.Excel._Worksheet sheetPackage = book.Worksheets[2];
                int iPosition = 2;
                int iPosition1 = 2;
                if (IsLocalMode())
                {
                    List<ProductNode> listProduct = GetProductList();
                    // An empty local store counts as success with nothing written. An empty cloud
                    // list is reported as an error instead.
                    if (listProduct == null || listProduct.Count < 1)
                        return true;
                    foreach (ProductNode product in listProduct)
                    {
                        // Script and phased-out products are left out, as are products that have
                        // no package record.
                        if (product.IsScript() || product.IsPhaseout())
                            continue;
                        PackageNode package = GetPackageDI(product.DI);
                        if (package == null)
                            continue;
                        // app.Cells always writes to the active sheet, so the right sheet must be
                        // activated before each block of writes.
                        sheetProduct.Activate();

                        int iSub = 1;
                        app.Cells[iPosition, iSub++] = "新增";
                        // Takes 14 characters starting at index 4, so DI must be at least 18
                        // characters long. A shorter DI throws, the outer catch reports it, and
                        // the whole export fails. The leading apostrophe makes Excel store the
                        // value as text, so leading zeros are kept.
                        app.Cells[iPosition, iSub++] = "'" + product.DI.Substring(4, 14);
                        app.Cells[iPosition, iSub++] = "GS1";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = package.UnitsInPackage;
                        // A UOUUDI that is missing or shorter than 18 characters leaves this
                        // column blank. Otherwise the same 14-character slice as the DI is
                        // written.
                        app.Cells[iPosition, iSub++] = string.IsNullOrEmpty(product.UOUUDI) || product.UOUUDI.Length < 18 ? "" : "'" + product.GetUOU().Substring(4, 14);
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = product.Name;
                        app.Cells[iPosition, iSub++] = product.Name;
                        app.Cells[iPosition, iSub++] = product.Model;
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = product.Name;
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        // Columns 34 to 37 hold the lot, serial, manufacture-date and expiry-date
                        // flags.
                        app.Cells[iPosition, iSub++] = package.WithLot() ? "是" : "否";
                        app.Cells[iPosition, iSub++] = package.WithSerial() ? "是" : "否";
                        app.Cells[iPosition, iSub++] = package.WithManufactureDate() ? "是" : "否";
                        app.Cells[iPosition, iSub++] = package.WithExpireDate() ? "是" : "否";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        app.Cells[iPosition, iSub++] = "";
                        // The post-increment on this last cell (column 41) moves to the next row.
                        // Every row must write exactly 41 cells so the columns stay aligned with
                        // the template.
                        app.Cells[iPosition++, iSub++] = "";

                        sheetPackage.Activate();
                        // Writes this product's packaging rows to the second sheet and advances
                        // iPosition1 by ref. This keeps the package rows continuous across
                        // products.
                        _hierFillNMPA(package, product.DI.Substring(4, 14), "", app, ref iPosition1);
                    }
                    return true;
                }

                string strAPIModelUrl = Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl;
                strAPIModelUrl += "api/productlist";
                string strPostData = "account=" + System.Net.WebUtility.UrlEncode(Setting.GetCompany())
                    + "&rolecode=ADMIN"
                    + "&password=" + System.Net.WebUtility.UrlEncode(Setting.GetCompanyPassword());
                string str = _httpPostRequest(strAPIModelUrl, strPostData);
                ProductListJson productListJson = null;
                try
                {
                    productListJson = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductListJson>(str);
                }
                catch (Exception ex)
                {
                    sErrMsg = "Get Product List data from cloud server failed for:\n" + ex.ToString() + "\n\t" + str;
                    return false;
                }

                if (productListJson.status != "200")
                {
                    sErrMsg = "Get Product List data from cloud server failed for:\n" + _httpMsg;
                    return false;
                }
                if (productListJson.description.Count < 1)
                {
                    sErrMsg = "No Product data on cloud server!";
                    return false;
                }

                strAPIModelUrl = Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl;
                strAPIModelUrl += "api/productdetail";
                foreach (Product product in productListJson.description)
                {
                    // Skips rows whose UOUUDI is the literal "UOUUDI", and any product that is not
                    // exactly "Approved".
                    if (product.UOUUDI == "UOUUDI" || product.APPROVEDSTATUS != "Approved")
                        continue;
                    // strPostData itself is never changed, so each request carries only the
                    // current product key.
                    string strPostData1 = strPostData + "&product_pk=" + product.PRODUCT_PK_UNITPACKAGE;

                    str = _httpPostRequest(strAPIModelUrl, strPostData1);
                    ProductDetailJson productDetailJson = null;
                    try
                    {
                        productDetailJson = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductDetailJson>(str);
                    }
                    catch (Exception ex)
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:\n" + ex.ToString() + "\n\t" + str;
                        return false;
                    }

                    // A missing description fails the whole export, not just this product.
                    if (productDetailJson.description == null)
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:\n" + str;
                        return false;
                    }
                    if (productDetailJson.status != "200")
                    {
                        sErrMsg = "Get Product Detail data from cloud server failed for:\n" + _httpMsg;
                        return false;
                    }

                    sheetProduct.Activate();
                    RootNode phnode = productDetailJson.description;
                    int iSub = 1;

                    app.Cells[iPosition, iSub++] = "新增";
                    app.Cells[iPosition, iSub++] = "'" + product.PRODUCT_PK_UNITPACKAGE.Substring(4, 14);
                    app.Cells[iPosition, iSub++] = "GS1";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = phnode.UnitsInPackage;
                    app.Cells[iPosition, iSub++] = string.IsNullOrEmpty(product.UOUUDI) || product.UOUUDI.Length < 18 ? "" : "'" + product.UOUUDI.Substring(4, 14);
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = product.PRODUCT_COMMON_NAME;
                    app.Cells[iPosition, iSub++] = product.BRAND_NAME;
                    app.Cells[iPosition, iSub++] = product.MODEL_NAME;
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = phnode.DEVICE_DESCRIPTION == null ? "" : phnode.DEVICE_DESCRIPTION.ToString();
                    app.Cells[iPosition, iSub++] = phnode.PRODUCT_REF_NUMBER;
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    // Only the exact string "Yes" gives 是. Any other value, including null or
                    // different casing, gives 否.
                    app.Cells[iPosition, iSub++] = phnode.LOT_BATCH_NUMBER_SEL == "Yes" ? "是" : "否";
                    app.Cells[iPosition, iSub++] = phnode.SERIAL_NUMBER_SEL == "Yes" ? "是" : "否";
                    app.Cells[iPosition, iSub++] = phnode.MANUFACTURING_DATE_SEL == "Yes" ? "是" : "否";
                    app.Cells[iPosition, iSub++] = phnode.EXPIRATION_DATE_SEL == "Yes" ? "是" : "否";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition, iSub++] = "";
                    app.Cells[iPosition++, iSub++] = "";

                    sheetPackage.Activate();
                    // As in local mode, the hierarchy starts with the product's own package row.
                    _hierFillNMPA(new List<ChildNode> { new ChildNode { UDI = phnode.UDI, QUANTITY = phnode.QUANTITY, NOTE = phnode.NOTE, children = phnode.children } },
                        product.PRODUCT_PK_UNITPACKAGE.Substring(4, 14), "", app, ref iPosition1);
                }
            }
            catch (Exception ex)
            {
                // Rows already written stay in the workbook when a later step throws.
                sErrMsg = "Fill Template Excel File Failed:\n\t" + ex.ToString();
                return false;
            }
            return true;
        }
    }
}
