/*
 * Fills an Excel template workbook with product and packaging data: the first worksheet gets one
 * row per eligible product, and the second gets that product's packaging hierarchy through
 * _hierFillTUDID. The data comes from local lists (GetProductList and GetPackageDI) in local mode.
 * Otherwise it comes from a cloud server, through one product-list request and then one detail
 * request per product. Both paths share two row cursors that start at row 4, and each sheet is
 * activated before writing because app.Cells addresses the active worksheet. The method returns
 * false with sErrMsg set on any failure and true otherwise.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// Expects a workbook with at least two worksheets, and app must be the Excel instance that
        /// owns book, because cells are written through app.Cells rather than through the sheet
        /// objects.
        /// </summary>
        private static bool _fillTUDID(Microsoft.Office.Interop.Excel.Application app, Microsoft.Office.Interop.Excel._Workbook book, ref string sErrMsg)
        {
        try
        {
          // Excel's Worksheets collection is 1-based, so index 1 is the first sheet.
          Microsoft.Office.Interop.Excel._Worksheet productSheet = book.Worksheets[1];
          Microsoft.Office.Interop.Excel._Worksheet packageSheet = book.Worksheets[2];
          // Both cursors start at row 4, so rows 1 to 3 of each sheet keep whatever the template
          // holds; productRow advances by one per product, while packageRow is advanced inside
          // _hierFillTUDID.
          int productRow = 4;
          int packageRow = 4;
          if (IsLocalMode())
          {
            List<ProductNode> products = GetProductList();
            // A null list ends with success and leaves both sheets unchanged, unlike cloud mode,
            // where an empty list is an error.
            if (products == null) return true;
            foreach (ProductNode product in products)
            {
              // 只上傳狀態為Normal的產品的底層資料.
              if (product.IsScript() || product.IsPhaseout()) continue;

              PackageNode package = GetPackageDI(product.DI);
              // Products without a package record are skipped entirely, so neither sheet gets a
              // row for them.
              if (package == null) continue;
              // Activate is needed because app.Cells writes to the active worksheet; without it,
              // this row would land on the package sheet that the previous product left active.
              productSheet.Activate();
              int col = 1;
              // Each row writes exactly 36 columns in fixed order through col++; only columns 5 to
              // 10 and 22 to 25 carry data, so adding or removing a line shifts every later
              // column.
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "GS1";
              // The leading apostrophe makes Excel store the value as text and keep leading zeros.
              // Substring(4, 14) takes 14 characters from index 4 and throws for a DI shorter than
              // 18 characters, which the outer catch turns into a failure.
              app.Cells[productRow, col++].Value = "'" + product.DI.Substring(4, 14);
              app.Cells[productRow, col++].Value = package.QUANTITY;
              // The null and length check on UOUUDI leaves the cell blank for a missing or short
              // value.
              app.Cells[productRow, col++].Value = (product.UOUUDI == null || product.UOUUDI.Length < 18) ? "" : ("'" + product.GetUOU().Substring(4, 14));
              app.Cells[productRow, col++].Value = product.Model;
              app.Cells[productRow, col++].Value = product.Name;
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              // Package flags are written as Y or N text.
              app.Cells[productRow, col++].Value = package.WithLot() ? "Y" : "N";
              app.Cells[productRow, col++].Value = package.WithSerial() ? "Y" : "N";
              app.Cells[productRow, col++].Value = package.WithManufactureDate() ? "Y" : "N";
              app.Cells[productRow, col++].Value = package.WithExpireDate() ? "Y" : "N";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              app.Cells[productRow, col++].Value = "";
              productRow++;

              packageSheet.Activate();
              // packageRow is passed by reference so that the hierarchy rows of successive
              // products follow one another.
              _hierFillTUDID(package, product.DI.Substring(4, 14), "", app, ref packageRow);
            }
            return true;
          }
          // Setting.IsTestCloud chooses between the trial and release server, and the same choice
          // is repeated for the detail endpoint.
          string url = (Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl) + "api/productlist";
          // The URL-encoded company account and password form a body that is reused as the prefix
          // of every detail request.
          string postData = "account=" + System.Net.WebUtility.UrlEncode(Setting.GetCompany()) + "&rolecode=ADMIN&password=" + System.Net.WebUtility.UrlEncode(Setting.GetCompanyPassword());
          string response = _httpPostRequest(url, postData);
          ProductListJson productListJson = null;
          try
          {
            // A parse failure reports the exception together with the raw response text.
            productListJson = JsonConvert.DeserializeObject<ProductListJson>(response);
          }
          catch (Exception ex)
          {
            sErrMsg = "Get Product List data from cloud server failed for:\n" + ex.ToString() + "\n\t" + response;
            return false;
          }
          // Any status other than the string "200" fails the whole fill and reports _httpMsg
          // instead of the response body.
          if (productListJson.status != "200")
          {
            sErrMsg = "Get Product List data from cloud server failed for:\n" + _httpMsg;
            return false;
          }
          // An empty cloud list is treated as an error, whereas a null local list counts as
          // success.
          if (productListJson.description.Count < 1)
          {
            sErrMsg = "No Product data on cloud server!";
            return false;
          }

          url = (Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl) + "api/productdetail";
          foreach (Product product in productListJson.description)
          {
            // Skips products whose UOUUDI equals the literal text UOUUDI and any product not
            // marked Approved; skipped products get no row on either sheet.
            if (product.UOUUDI == "UOUUDI" || product.APPROVEDSTATUS != "Approved") continue;
            
            // PRODUCT_PK_UNITPACKAGE serves twice: it is sent as product_pk here, and it is cut
            // with Substring(4, 14) for the cells below.
            string detailPostData = postData + "&product_pk=" + product.PRODUCT_PK_UNITPACKAGE;
            response = _httpPostRequest(url, detailPostData);

            ProductDetailJson productDetailJson = null;
            try
            {
              productDetailJson = JsonConvert.DeserializeObject<ProductDetailJson>(response);
            }
            catch (Exception ex)
            {
              sErrMsg = "Get Product Detail data from cloud server failed for:\n" + ex.ToString() + "\n\t" + response;
              // A failure on any single product aborts the method, and rows already written for
              // earlier products stay in the workbook.
              return false;
            }
            // A null description is checked before the status, so this message carries the
            // response body.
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

            productSheet.Activate();

            RootNode root = productDetailJson.description;
            int col = 1;
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "GS1";
            app.Cells[productRow, col++].Value = "'" + product.PRODUCT_PK_UNITPACKAGE.Substring(4, 14);
            app.Cells[productRow, col++].Value = root.UnitsInPackage;
            app.Cells[productRow, col++].Value = (string.IsNullOrEmpty(product.UOUUDI) || product.UOUUDI.Length<18) ? "" : ("'" + product.UOUUDI.Substring(4, 14));
            app.Cells[productRow, col++].Value = product.MODEL_NAME;
            // A null DEVICE_DESCRIPTION leaves the cell blank; any other value is written through
            // ToString.
            app.Cells[productRow, col++].Value = root.DEVICE_DESCRIPTION==null ? "" : root.DEVICE_DESCRIPTION.ToString();
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            // Only the exact string Yes yields Y; any other value, including null, gives N.
            app.Cells[productRow, col++].Value = root.LOT_BATCH_NUMBER_SEL == "Yes" ? "Y" : "N";
            app.Cells[productRow, col++].Value = root.SERIAL_NUMBER_SEL == "Yes" ? "Y" : "N";
            app.Cells[productRow, col++].Value = root.MANUFACTURING_DATE_SEL == "Yes" ? "Y" : "N";
            app.Cells[productRow, col++].Value = root.EXPIRATION_DATE_SEL == "Yes" ? "Y" : "N";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            app.Cells[productRow, col++].Value = "";
            productRow++;

            packageSheet.Activate();
            // As in local mode, the hierarchy starts with the product's own package row.
            _hierFillTUDID(new List<ChildNode> { new ChildNode { UDI = root.UDI, UnitsInPackage = root.UnitsInPackage, NOTE = root.NOTE, children = root.children } },
              product.PRODUCT_PK_UNITPACKAGE.Substring(4, 14), "", app, ref packageRow);
          }
        }
        catch (Exception ex)
        {
          // Catches interop errors and Substring range errors from both paths; rows written before
          // the exception remain in the workbook.
          sErrMsg = "Fill Template Excel File Failed:\n\t" + ex.ToString();
          return false;
        }

        // Reached only after the cloud loop completes, since local mode returns earlier.
        return true;
        }
    }
}
