using System;
using System.Collections.Generic;

namespace UDI_API
{
    /// <summary>
    /// Fillers shared by the template writers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Writes the package rows of the NMPA template's package sheet, depth first: the product
        /// DI, the package DI, the DI of the level it holds (blank on a top-level row), the
        /// quantity held and the note. packRow is shared by ref, so each child's rows follow its
        /// parent directly.
        /// </summary>
        public static void _hierFillNMPA(List<ChildNode> children, String sMainDI, String sPreDI, Microsoft.Office.Interop.Excel.Application app, ref int packRow)
        {
            foreach (ChildNode child in children)
            {
                _fillNMPARow(sMainDI, child.UDI.Substring(4, 14), sPreDI, child.QUANTITY, child.NOTE, app, ref packRow);
                _hierFillNMPA(child.children, sMainDI, child.UDI.Substring(4, 14), app, ref packRow);
            }
        }

        public static void _hierFillNMPA(PackageNode package, String sMainDI, String sPreDI, Microsoft.Office.Interop.Excel.Application app, ref int packRow)
        {
            _fillNMPARow(sMainDI, package.DI.Substring(4, 14), sPreDI, package.QUANTITY, package.NOTE, app, ref packRow);
            if (package.Children != null)
            {
                foreach (PackageNode child in package.Children)
                {
                    _hierFillNMPA(child, sMainDI, package.DI.Substring(4, 14), app, ref packRow);
                }
            }
        }

        private static void _fillNMPARow(String sMainDI, String sDI, String sPreDI, object quantity, String note, Microsoft.Office.Interop.Excel.Application app, ref int packRow)
        {
            int packageCol = 1;
            app.Cells[packRow, packageCol++].Value = "'" + sMainDI;
            app.Cells[packRow, packageCol++].Value = "'" + sDI;
            app.Cells[packRow, packageCol++].Value = String.IsNullOrEmpty(sPreDI) ? "" : "'" + sPreDI;
            app.Cells[packRow, packageCol++].Value = quantity;
            app.Cells[packRow, packageCol++].Value = note;
            packRow = packRow + 1;
        }
    }
}
