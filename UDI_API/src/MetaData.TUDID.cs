using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// Writes one row per eligible product to the first sheet and that product's package
        /// hierarchy to the second, taking data from the local list or the cloud server. It returns
        /// false with sErrMsg set on any failure, and rows already written stay in the workbook.
        /// </summary>
        private static bool _fillTUDID(Microsoft.Office.Interop.Excel.Application app, Microsoft.Office.Interop.Excel._Workbook book, ref string sErrMsg)
        {
        try
        {
          // Sheet order is fixed: index 1 receives the product rows and index 2 the hierarchy
          // rows.
          Microsoft.Office.Interop.Excel._Worksheet correspond = ((Microsoft.Office.Interop.Excel._Worksheet)(book.Worksheets[1]));
          Microsoft.Office.Interop.Excel._Worksheet template = ((Microsoft.Office.Interop.Excel._Worksheet)(book.Worksheets[2]));
          // Both sheets are written from row 4 down, and each counter advances on its own.
          int ic_row1 = 4;
          int ic_row2 = 4;
          if (IsLocalMode())
          {
            List<ProductNode> plist = GetProductList();
            // A missing local list writes nothing and still counts as success.
            if (plist == null) return true;
            foreach (ProductNode pn in plist)
            {
              // 只上傳狀態為Normal的產品的底層資料.
              if (pn.IsScript() || pn.IsPhaseout()) continue;

              PackageNode item = GetPackageDI(pn.DI);
              if (item == null) continue;
              // app.Cells addresses the active sheet, so the target sheet must be activated before
              // each block of writes.
              correspond.Activate();
              int iClmidx = 1;
              // Columns are positional, so adding or removing a line shifts every later column of
              // the row.
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "GS1";
              // This takes the 14 characters at indexes 4 to 17, and the leading apostrophe makes
              // Excel keep the value as text so leading zeros survive. A DI shorter than 18
              // characters throws, and the outer catch then fails the whole fill.
              app.Cells[ic_row1, iClmidx++].Value = "'" + pn.DI.Substring(4, 14);
              app.Cells[ic_row1, iClmidx++].Value = item.QUANTITY;
              // A unit-of-use value shorter than 18 characters leaves the cell empty instead of
              // throwing.
              app.Cells[ic_row1, iClmidx++].Value = (pn.UOUUDI == null || pn.UOUUDI.Length < 18) ? "" : ("'" + pn.GetUOU().Substring(4, 14));
              app.Cells[ic_row1, iClmidx++].Value = pn.Model;
              app.Cells[ic_row1, iClmidx++].Value = pn.Name;
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = item.WithLot() ? "Y" : "N";
              app.Cells[ic_row1, iClmidx++].Value = item.WithSerial() ? "Y" : "N";
              app.Cells[ic_row1, iClmidx++].Value = item.WithManufactureDate() ? "Y" : "N";
              app.Cells[ic_row1, iClmidx++].Value = item.WithExpireDate() ? "Y" : "N";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              app.Cells[ic_row1, iClmidx++].Value = "";
              ic_row1++;

              template.Activate();
              // ic_row2 is passed by reference so that the hierarchy rows of successive products
              // follow one another.
              _hierFillTUDID(item, pn.DI.Substring(4, 14), "", app, ref ic_row2);
            }
            return true;
          }
          string u = (Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl) + "api/productlist";
          // The same credential string is reused as the prefix of every detail request.
          string p = "account=" + System.Net.WebUtility.UrlEncode(Setting.GetCompany()) + "&rolecode=ADMIN&password=" + System.Net.WebUtility.UrlEncode(Setting.GetCompanyPassword());
          string sResp = _httpPostRequest(u, p);
          ProductListJson pdtlistJson = null;
          try
          {
            pdtlistJson = JsonConvert.DeserializeObject<ProductListJson>(sResp);
          }
          catch (Exception exp)
          {
            sErrMsg = "Get Product List data from cloud server failed for:\n" + exp.ToString() + "\n\t" + sResp;
            return false;
          }
          if (pdtlistJson.status != "200")
          {
            sErrMsg = "Get Product List data from cloud server failed for:\n" + _httpMsg;
            return false;
          }
          // Unlike local mode, an empty cloud list is treated as an error.
          if (pdtlistJson.description.Count < 1)
          {
            sErrMsg = "No Product data on cloud server!";
            return false;
          }

          u = (Setting.IsTestCloud() ? TrialServerUrl : ReleaseServerUrl) + "api/productdetail";
          foreach (Product pdct in pdtlistJson.description)
          {
            // Entries whose UOUUDI is the literal "UOUUDI", or whose status is not exactly
            // "Approved", are skipped.
            if (pdct.UOUUDI == "UOUUDI" || pdct.APPROVEDSTATUS != "Approved") continue;
            
            string p2 = p + "&product_pk=" + pdct.PRODUCT_PK_UNITPACKAGE;
            sResp = _httpPostRequest(u, p2);

            ProductDetailJson pdctdtl = null;
            try
            {
              pdctdtl = JsonConvert.DeserializeObject<ProductDetailJson>(sResp);
            }
            catch (Exception exp)
            {
              sErrMsg = "Get Product Detail data from cloud server failed for:\n" + exp.ToString() + "\n\t" + sResp;
              return false;
            }
            // The body is checked before the status, so a reply without a description reports the
            // raw response rather than _httpMsg.
            if (pdctdtl.description == null)
            {
              sErrMsg = "Get Product Detail data from cloud server failed for:\n" + sResp;
              return false;
            }
            if (pdctdtl.status != "200")
            {
              sErrMsg = "Get Product Detail data from cloud server failed for:\n" + _httpMsg;
              return false;
            }

            correspond.Activate();

            RootNode root = pdctdtl.description;
            int iClmidx = 1;
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "GS1";
            // This is the same 14-character slice as in local mode, taken from the unit-package
            // key.
            app.Cells[ic_row1, iClmidx++].Value = "'" + pdct.PRODUCT_PK_UNITPACKAGE.Substring(4, 14);
            app.Cells[ic_row1, iClmidx++].Value = root.UnitsInPackage;
            app.Cells[ic_row1, iClmidx++].Value = (string.IsNullOrEmpty(pdct.UOUUDI) || pdct.UOUUDI.Length<18) ? "" : ("'" + pdct.UOUUDI.Substring(4, 14));
            app.Cells[ic_row1, iClmidx++].Value = pdct.MODEL_NAME;
            app.Cells[ic_row1, iClmidx++].Value = root.DEVICE_DESCRIPTION==null ? "" : root.DEVICE_DESCRIPTION.ToString();
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            // Only the exact string "Yes" gives Y, and null or any other value gives N.
            app.Cells[ic_row1, iClmidx++].Value = root.LOT_BATCH_NUMBER_SEL == "Yes" ? "Y" : "N";
            app.Cells[ic_row1, iClmidx++].Value = root.SERIAL_NUMBER_SEL == "Yes" ? "Y" : "N";
            app.Cells[ic_row1, iClmidx++].Value = root.MANUFACTURING_DATE_SEL == "Yes" ? "Y" : "N";
            app.Cells[ic_row1, iClmidx++].Value = root.EXPIRATION_DATE_SEL == "Yes" ? "Y" : "N";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            app.Cells[ic_row1, iClmidx++].Value = "";
            ic_row1++;

            template.Activate();
            // As in local mode, the hierarchy starts with the product's own package row.
            _hierFillTUDID(new List<ChildNode> { new ChildNode { UDI = root.UDI, UnitsInPackage = root.UnitsInPackage, NOTE = root.NOTE, children = root.children } },
              pdct.PRODUCT_PK_UNITPACKAGE.Substring(4, 14), "", app, ref ic_row2);
          }
        }
        catch (Exception exp)
        {
          sErrMsg = "Fill Template Excel File Failed:\n\t" + exp.ToString();
          return false;
        }

        return true;
        }
    }
}
