/*
 * Checks that the template export writes one row for each approved product and one for each
 * package above it, for each upload database, and that a missing target folder is reported as a
 * failure with an error text. Each theory case resets the database and adds one approved product
 * with two package levels, plus a draft product and a phased-out product. It then exports into a
 * fresh temporary folder and reads the saved file back as tab-separated cells. Both the cells and
 * the set of rows must match the expected list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UDI_API;
using Xunit;

namespace UDI.Tests
{
    public class TemplateTests
    {
        /// <summary>
        /// Expected GTINs keep a leading apostrophe, since they are compared exactly with the saved
        /// cell text.
        /// </summary>
        const string Unit = "'04712345678900", Box = "'14712345678907", Case = "'24712345678904";

        // Expected cells as "sheet:row:column=value". The rows named here must be all the rows of
        // the saved workbook, so script and phased-out products must not add any.
        static readonly string[] Gudid =
        {
            "1:4:1=GS1", "1:4:2=" + Unit, "1:4:3=2", "1:4:4='04712345678931", "1:4:9=M-1", "1:4:11=Gauze",
            "1:4:18=" + Unit, "1:4:19=2", "1:4:20='", "1:4:21=unit", "1:4:39=Y", "1:4:40=N", "1:4:41=N", "1:4:42=Y",
            "1:5:2=" + Unit, "1:5:18=" + Box, "1:5:19=20", "1:5:20=" + Unit, "1:5:21=box", "1:5:42=N",
            "1:6:2=" + Unit, "1:6:18=" + Case, "1:6:19=100", "1:6:20=" + Box, "1:6:21=case",
        };

        /// <summary>
        /// EUDAMED and GUDID share one expected list. In GUDID and TUDID the quantity column
        /// multiplies down the chain: 2 for the unit, 10 × 2 = 20 for the box and 5 × 20 = 100 for
        /// the case. NMPA holds each level's own count: 2, 10 and 5.
        /// </summary>
        public static TheoryData<UploadDB_E, string, string[]> Templates = new TheoryData<UploadDB_E, string, string[]>
        {
            { UploadDB_E.ENUM_EUDAMED, "EUDAMED.xlsx", Gudid },
            { UploadDB_E.ENUM_GUDID, "GUDID.xlsx", Gudid },
            { UploadDB_E.ENUM_NMPA, "NMPA.xls", new[]
            {
                "1:2:1=新增", "1:2:2=" + Unit, "1:2:3=GS1", "1:2:5=2", "1:2:6='04712345678931", "1:2:13=Gauze",
                "1:2:15=M-1", "1:2:34=是", "1:2:35=否", "1:2:36=否", "1:2:37=是",
                "2:2:1=" + Unit, "2:2:2=" + Unit, "2:2:3=", "2:2:4=2", "2:2:5=unit",
                "2:3:1=" + Unit, "2:3:2=" + Box, "2:3:3=" + Unit, "2:3:4=10", "2:3:5=box",
                "2:4:1=" + Unit, "2:4:2=" + Case, "2:4:3=" + Box, "2:4:4=5", "2:4:5=case",
            } },
            { UploadDB_E.ENUM_TUDID, "TUDID.xlsx", new[]
            {
                "1:4:5=GS1", "1:4:6=" + Unit, "1:4:7=2", "1:4:8='04712345678931", "1:4:9=M-1", "1:4:10=Gauze",
                "1:4:22=Y", "1:4:23=N", "1:4:24=N", "1:4:25=Y",
                "2:4:1=" + Unit, "2:4:2=" + Unit, "2:4:3=2", "2:4:4=", "2:4:5=unit",
                "2:5:1=" + Unit, "2:5:2=" + Box, "2:5:3=20", "2:5:4=" + Unit, "2:5:5=box",
                "2:6:1=" + Unit, "2:6:2=" + Case, "2:6:3=100", "2:6:4=" + Box, "2:6:5=case",
            } },
        };

        [Theory]
        [MemberData(nameof(Templates))]
        public void FillsApprovedProductAndItsPackagesOnly(UploadDB_E db, string fileName, string[] expected)
        {
            // Clears tables and cache so that rows left by earlier cases cannot appear in the row
            // comparison below.
            TestDb.Reset();
            // Unit of 2 (lot, expiry), a box of 10 units, a case of 5 boxes.
            Assert.True(MetaData.AddProduct("Gauze", "M-1", "(01)04712345678900", "(01)04712345678931", "unit", 2, new List<int> { 0, 3 }));
            PackageNode unit = MetaData.GetPackageDI("(01)04712345678900");
            Assert.True(MetaData.AddPackage(unit, "(01)14712345678907", "box", 10, new List<int> { 0 }));
            Assert.True(MetaData.AddPackage(MetaData.GetPackageDI("(01)14712345678907"), "(01)24712345678904", "case", 5, new List<int> { 0 }));
            Assert.True(MetaData.ApproveProduct(unit));
            // M-2 is added but never approved, and M-3 is approved and then phased out.
            Assert.True(MetaData.AddProduct("Draft", "M-2", "(01)04712345678917", "", "unit", 1, new List<int> { 0 }));
            Assert.True(MetaData.AddProduct("Old", "M-3", "(01)04712345678924", "", "unit", 1, new List<int> { 0 }));
            PackageNode old = MetaData.GetPackageDI("(01)04712345678924");
            Assert.True(MetaData.ApproveProduct(old));
            Assert.True(MetaData.PhaseoutProduct(old.Product));

            // A GUID in "N" format gives each run its own folder, so cases never overwrite one
            // another's file.
            string folder = Path.Combine(Path.GetTempPath(), "udi-templates-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // On failure, result holds the error text and serves as the assertion message; on
                // success, it is the path of the written file.
                Assert.True(MetaData.FillExcelTemplate(folder, db, out string result), result);
                Assert.Equal(Path.Combine(folder, fileName), result);
                // Each line holds sheet, row, column and value separated by tabs, and splitting
                // into at most four parts keeps any tab inside the value. ToDictionary throws if a
                // cell key appears twice.
                Dictionary<string, string> cells = File.ReadAllLines(result).Select(l => l.Split(new[] { '\t' }, 4))
                    .ToDictionary(c => c[0] + ":" + c[1] + ":" + c[2], c => c[3]);
                foreach (string cell in expected)
                {
                    string[] kv = cell.Split(new[] { '=' }, 2);
                    Assert.True(cells.ContainsKey(kv[0]), "missing cell " + kv[0]);
                    Assert.Equal(kv[1], cells[kv[0]]);
                }
                // Strips the column, so "1:4:21" becomes "1:4". Comparing the distinct, sorted row
                // keys on both sides fails on any extra or missing row, not just on a wrong cell.
                Func<string, string> row = key => key.Substring(0, key.LastIndexOf(':'));
                Assert.Equal(expected.Select(c => row(c.Split('=')[0])).Distinct().OrderBy(r => r),
                    cells.Keys.Select(row).Distinct().OrderBy(r => r));
            }
            finally
            {
                // The recursive delete also runs when an assertion throws.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MissingFolderGivesFalseWithTheError()
        {
            string folder = Path.Combine(Path.GetTempPath(), "udi-no-such-folder-" + Guid.NewGuid().ToString("N"));
            // The folder is never created, so copying the template into it fails.
            Assert.False(MetaData.FillExcelTemplate(folder, UploadDB_E.ENUM_GUDID, out string result));
            Assert.StartsWith("Copy Template Excel File Failed", result);
            // The failed call must not create the folder.
            Assert.False(Directory.Exists(folder));
        }
    }
}
