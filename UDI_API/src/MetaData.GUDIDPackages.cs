/*
 * Writes one product's tree of package levels into the active Excel sheet through interop, one row
 * per package node, visited depth-first with each parent before its children. Each row holds
 * product and package identifiers, the unit count, the identifier of the enclosing package and
 * four Y/N flags; the shared ref row counter keeps rows consecutive.
 */
namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// prodRow starts at the first row to write and ends one past the last, so a node with two
        /// leaf children starting at row 5 fills rows 5 to 7 and leaves 8.
        /// </summary>
        private static void _hierFillGUDID(PackageNode node, ProductNode product, string sPreDI, Microsoft.Office.Interop.Excel.Application app, ref int prodRow)
        {
            int col = 1;

            app.Cells[prodRow, col++].Value = "GS1";
            // The apostrophe keeps Excel from treating the value as a number, so leading zeros
            // survive; Substring(4, 14) throws unless DI has at least 18 characters.
            app.Cells[prodRow, col++].Value = "'" + product.DI.Substring(4, 14);
            app.Cells[prodRow, col++].Value = node.UnitsInPackage;
            string uou = product.GetUOU();
            // An empty UOU leaves the cell blank; otherwise all but the first four characters are
            // written.
            app.Cells[prodRow, col++].Value = string.IsNullOrEmpty(uou) ? "" : "'" + uou.Substring(4);
            // Blank writes hold later values in their fixed columns.
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = product.Model;
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = product.Name;
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "'" + node.DI.Substring(4, 14);
            app.Cells[prodRow, col++].Value = node.UnitsInPackage;
            // Children receive the parent's 14-character identifier here; the top node gets
            // whatever the caller passes.
            app.Cells[prodRow, col++].Value = "'" + sPreDI;
            app.Cells[prodRow, col++].Value = node.NOTE;
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            app.Cells[prodRow, col++].Value = "";
            // Columns 40 to 43 hold the four flags.
            app.Cells[prodRow, col++].Value = node.WithLot() ? "Y" : "N";
            app.Cells[prodRow, col++].Value = node.WithManufactureDate() ? "Y" : "N";
            app.Cells[prodRow, col++].Value = node.WithSerial() ? "Y" : "N";
            app.Cells[prodRow, col++].Value = node.WithExpireDate() ? "Y" : "N";
            prodRow += 1;

            if (node.Children != null)
            {
                foreach (PackageNode child in node.Children)
                {
                    // prodRow is passed by ref so each subtree continues below rows already
                    // written.
                    _hierFillGUDID(child, product, node.DI.Substring(4, 14), app, ref prodRow);
                }
            }
        }
    }
}
