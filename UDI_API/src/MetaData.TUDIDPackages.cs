/*
 * Writes a packaging hierarchy into the Excel sheet, one row per package level, in depth-first
 * order so that each level's row comes before its children's rows. Two overloads walk either
 * ChildNode lists or a PackageNode tree. Both share the row counter passed by ref, so rows stay
 * contiguous through the recursion.
 */
using System;
using System.Collections.Generic;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// Level를 TUDID EXCEL Format로 변환하는 Module(Hierarchy 버전)
        /// </summary>
        /// <param name="children">변환을 원하는 Level층</param>
        /// <param name="sMainDI">최상위 Level DI</param>
        /// <param name="sPreDI">상위 Level DI</param>
        /// <param name="app">Excel Object</param>
        /// <param name="packRow">변환한 Level의 ROW</param>
        static void _hierFillTUDID(List<ChildNode> children, String sMainDI, String sPreDI, Microsoft.Office.Interop.Excel.Application app, ref int packRow)
        {
            foreach (ChildNode child in children)
            {
                int packageCol = 1;
                // A leading apostrophe makes Excel store the DI as text, which keeps any leading
                // zeros.
                app.Cells[packRow, packageCol++].Value = "'" + sMainDI;
                // Takes the 14 characters from index 4; a UDI shorter than 18 characters throws
                // ArgumentOutOfRangeException.
                app.Cells[packRow, packageCol++].Value = "'" + child.UDI.Substring(4, 14);
                app.Cells[packRow, packageCol++].Value = child.UnitsInPackage;
                // The parent-DI cell stays blank when the caller passes no parent DI.
                app.Cells[packRow, packageCol++].Value = String.IsNullOrEmpty(sPreDI) ? "" : "'" + sPreDI;
                app.Cells[packRow, packageCol++].Value = child.NOTE;
                app.Cells[packRow, packageCol++].Value = "";
                packRow = packRow + 1;

                // This child's DI becomes the parent DI for its descendants, and packRow has
                // already advanced, so their rows land below it.
                _hierFillTUDID(child.children, sMainDI, child.UDI.Substring(4, 14), app, ref packRow);
            }
        }

        static void _hierFillTUDID(PackageNode package, String sMainDI, String sPreDI, Microsoft.Office.Interop.Excel.Application app, ref int packRow)
        {
            int packageCol = 1;
            app.Cells[packRow, packageCol++].Value = "'" + sMainDI;
            app.Cells[packRow, packageCol++].Value = "'" + package.DI.Substring(4, 14);
            app.Cells[packRow, packageCol++].Value = package.UnitsInPackage;
            app.Cells[packRow, packageCol++].Value = String.IsNullOrEmpty(sPreDI) ? "" : "'" + sPreDI;
            app.Cells[packRow, packageCol++].Value = package.NOTE;
            app.Cells[packRow, packageCol++].Value = "";
            packRow = packRow + 1;

            // Without this check, a null Children list would throw NullReferenceException.
            if (package.Children != null)
            {
                foreach (PackageNode childNode in package.Children)
                {
                    _hierFillTUDID(childNode, sMainDI, package.DI.Substring(4, 14), app, ref packRow);
                }
            }
        }
    }
}
