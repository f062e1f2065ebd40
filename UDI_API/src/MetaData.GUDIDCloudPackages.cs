/*
 * Writes a package hierarchy into an Excel sheet, one row per child node, walking depth-first so
 * each child's row sits directly above its descendants' rows. The row cursor is passed by ref and
 * shared across all recursion levels, so afterwards it points at the first unused row. Product and
 * root-node fields repeat on every row, while the DI, quantity, preceding DI, note and Y/N
 * identifier flags come from each child.
 */
using System.Collections.Generic;

namespace UDI_API
{

    public partial class MetaData
    {
        private static void _hierFillGUDID(
            List<ChildNode> children,
            Product product,
            RootNode rootNode,
            string sPreDI,
            Microsoft.Office.Interop.Excel.Application app,
            ref int prodRow)
        {
            foreach (ChildNode childNode in children)
            {
                // Columns are positional, and blank cells hold places so child fields land in
                // columns 18 to 21 and the flags in 39 to 42.
                int col = 1;

                app.Cells[prodRow, col++] = "GS1";
                // Substring(4, 14) needs a string of at least 18 characters. The leading
                // apostrophe makes Excel store the digits as text, keeping leading zeros.
                app.Cells[prodRow, col++] = "'" + product.PRODUCT_PK_UNITPACKAGE.Substring(4, 14);
                app.Cells[prodRow, col++] = rootNode.UnitsInPackage;
                app.Cells[prodRow, col++] = product.UOUUDI;
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = product.BRAND_NAME;
                app.Cells[prodRow, col++] = product.VERSION + product.MODEL_NAME;
                app.Cells[prodRow, col++] = "";

                app.Cells[prodRow, col++] = rootNode.DEVICE_DESCRIPTION == null ? "" : rootNode.DEVICE_DESCRIPTION.ToString();

                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";

                app.Cells[prodRow, col++] = "'" + childNode.UDI.Substring(4, 14);
                app.Cells[prodRow, col++] = childNode.UnitsInPackage;
                // For top-level children this is the caller's value; deeper down it is the parent
                // child's 14-character DI.
                app.Cells[prodRow, col++] = "'" + sPreDI;
                app.Cells[prodRow, col++] = childNode.NOTE;

                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";
                app.Cells[prodRow, col++] = "";

                app.Cells[prodRow, col++] = (childNode.WithLot()) ? "Y" : "N";
                app.Cells[prodRow, col++] = (childNode.WithManufactureDate()) ? "Y" : "N";
                app.Cells[prodRow, col++] = (childNode.WithSerial()) ? "Y" : "N";
                app.Cells[prodRow, col++] = (childNode.WithExpireDate()) ? "Y" : "N";

                // Advancing before recursing puts descendants below this row instead of
                // overwriting it.
                prodRow++;

                // An empty children list writes nothing and ends this branch.
                _hierFillGUDID(
                    childNode.children,
                    product,
                    rootNode,
                    childNode.UDI.Substring(4, 14),
                    app,
                    ref prodRow
                );
            }
        }
    }  // End class MetaData.
}  // End namespace UDI_API.
