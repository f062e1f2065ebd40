/*
 * Exercises the product catalogue against a MySQL test database. Each test clears the tables with
 * TestDb.Reset, seeds rows either directly or through MetaData, and then checks two things: the
 * in-memory product and package trees MetaData builds, and the rows it writes back. Package trees
 * are rebuilt from product_detail rows stored in preorder under the root DI. Lookups by DI, full
 * UDI, unit-of-use DI and keyword must return the very same node instances. Tests that change
 * global Setting values (language, ERP folder and column indexes) put them back in finally blocks,
 * so later tests see the usual values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using UDI_API;
using Xunit;

namespace UDI.Tests
{
    public class ProductTests
    {
        /// <summary>
        /// DiA, DiB and DiC serve as root, box and case levels in the catalogue and import tests.
        /// DiD serves as a unit-of-use DI and DiE as a DI outside those trees; other tests reuse
        /// them as arbitrary valid DIs.
        /// </summary>
        const string DiA = "(01)04712345678900", DiB = "(01)04712345678917", DiC = "(01)04712345678924";
        const string DiD = "(01)04712345678931", DiE = "(01)04712345678948";

        /// <summary>
        /// The GUID in "N" format makes the folder unique per call, so tests never share files;
        /// each caller deletes the folder in its finally block.
        /// </summary>
        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "udi-products-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The VALUES list is positional, so its order must follow the product_detail column order.
        /// The count parameter is 2 when d2 is given and 1 otherwise, and a null d2 is sent as
        /// DBNull. d1 and d2 are AI-plus-format strings such as "(10)X..20", which the loader turns
        /// into detailList entries.
        /// </summary>
        static void Detail(string pk, string di, int depth, string note, int qty, int units, int perUnits, string d1, string d2)
        {
            TestDb.Execute("INSERT INTO product_detail VALUES (@pk, @di, @depth, @note, @qty, @units, @per, @n, @d1, @d2, NULL, NULL, NULL, NULL, 't1')",
                new MySqlParameter("@pk", pk), new MySqlParameter("@di", di), new MySqlParameter("@depth", depth),
                new MySqlParameter("@note", note), new MySqlParameter("@qty", qty), new MySqlParameter("@units", units),
                new MySqlParameter("@per", perUnits), new MySqlParameter("@n", d2 != null ? 2 : 1),
                new MySqlParameter("@d1", d1), new MySqlParameter("@d2", (object)d2 ?? DBNull.Value));
        }

        /// <summary>
        /// The column name is concatenated into the SQL, so pass only literal column names; pk and
        /// di go in as parameters. The raw scalar is returned, so callers convert numbers with
        /// Convert.ToInt32.
        /// </summary>
        static object Cell(string column, string pk, string di)
        {
            return TestDb.Scalar("SELECT " + column + " FROM product_detail WHERE PRODUCT_PK_UNITPACKAGE = @pk AND UDI = @di",
                new MySqlParameter("@pk", pk), new MySqlParameter("@di", di));
        }

        [Fact]
        public void CatalogueIsBuiltFromProductDetail()
        {
            TestDb.Reset();
            // Three product_list rows are seeded: DiA with unit-of-use "L_"+DiD, a copy keyed
            // "S"+DiA, and DiE whose unit-of-use DI is itself. The catalogue is expected to leave
            // out the "S" row, and that row's own detail row must not leak into DiA's tree.
            TestDb.Execute("INSERT INTO product_list VALUES ('" + DiA + "', 'L_" + DiD + "', 'Pump', 'P-1', 't1'), "
                + "('S" + DiA + "', 'LOCAL_SCRIPT', 'Pump', 'P-1', 't0'), ('" + DiE + "', '" + DiE + "', 'Cloud', 'C-1', 't1')");
            // Preorder with depths 0, 1, 2, 1: the second depth-1 row is another child of the root.
            Detail(DiA, DiA, 0, "Unit", 1, 1, 0, "(10)X..20", "(17)N6");
            // The stored UDI carries a trailing "(10)X..20", yet box.DI is expected to be plain
            // DiB, so the loader keeps only the DI part.
            Detail(DiA, DiB + "(10)X..20", 1, "Box", 10, 10, 1, "(10)X..20", "(21)X..20");
            Detail(DiA, DiC, 2, "Case", 5, 50, 1, "(10)X..20", null);
            // 9999 in UnitsInPerPackage is what makes this Tray node report isScript. Its
            // "(250)X..20" detail becomes a detailList entry keyed 250.
            Detail(DiA, "(01)14712345678907", 1, "Tray", 2, 2, 9999, "(250)X..20", null);
            Detail("S" + DiA, DiA, 0, "Old", 1, 1, 0, "(10)X..20", null);

            List<ProductNode> list = MetaData.GetProductList();
            Assert.Equal(new[] { DiA, DiE }, list.Select(p => p.DI));
            PackageNode root = list[0].rootPackage;
            // Assert.Same proves the lookup returns the cached node from the list, not a copy.
            Assert.Same(root, MetaData.GetPackageDI(DiA));
            // Children keep insertion order, Box then Tray. Case hangs under Box because its depth
            // 2 follows Box's depth 1 in the preorder.
            Assert.Equal(new[] { "Box", "Tray" }, root.Children.Select(c => c.NOTE));
            PackageNode box = root.Children[0];
            Assert.Equal(DiB, box.DI);
            Assert.Same(box, MetaData.GetPackageDI(DiB));
            Assert.Equal("Case", box.Children.Single().NOTE);
            // A full UDI with a lot suffix still finds the Case node by its DI part. The 50 is
            // read from the row written above.
            Assert.Equal(50, MetaData.GetPackageUDI(DiC + "(10)LOT1").UnitsInPackage);
            Assert.Equal(2, MetaData.GetPackageDI(DiC).Depth);
            // An over-short DI gives null rather than an exception.
            Assert.Null(MetaData.GetPackageUDI("(01)123"));
            // DiE is a product but has no product_detail rows, so it has no package node.
            Assert.Null(MetaData.GetPackageDI(DiE));

            // DiD is found through the "L_"-prefixed unit-of-use of DiA, and DiE through its own
            // unprefixed value. DiB is only a package DI, so that lookup gives null.
            Assert.Same(list[0], MetaData.GetProductUOU(DiD));
            Assert.Same(list[1], MetaData.GetProductUOU(DiE));
            Assert.Null(MetaData.GetProductUOU(DiB));
            // The first argument may be the model ("P-1") or the product name ("Pump"), and the
            // second a partial package note: "Cas" finds Case and "Un" finds Unit.
            Assert.Same(box.Children[0], MetaData.GetPackageKeyword("P-1", "Cas"));
            Assert.Same(root, MetaData.GetPackageKeyword("Pump", "Un"));
            Assert.Null(MetaData.GetPackageKeyword("Pump", "Pallet"));
            // This is true here because the first product row carries a local unit-of-use prefix.
            Assert.True(MetaData.IsLocalMode());

            // These flags read the detailList AI keys: Box has 10 and 21, root has 10 and 17.
            Assert.True(box.WithLot() && box.WithSerial() && !box.WithExpireDate());
            Assert.True(root.WithExpireDate() && !root.WithSerial());
            // SolveUDI appends each detail's AI and format to the DI: DiB + "(10)X..20" +
            // "(21)X..20".
            Assert.Equal(DiB + "(10)X..20(21)X..20", box.SolveUDI());
            Assert.True(root.Children[1].isScript());
            Assert.False(box.isScript());
            Assert.Equal(250, root.Children[1].detailList[0].Key);

            // "S_" marks a node as both local and script, and GetUOU strips the prefix to give
            // DiD. LOCAL_PHASEOUT is local and phase-out with an empty unit-of-use. A bare DI
            // matches none of the flags and is returned unchanged.
            ProductNode node = new ProductNode { UOUUDI = "S_" + DiD };
            Assert.True(node.IsLocal() && node.IsScript() && !node.IsPhaseout());
            Assert.Equal(DiD, node.GetUOU());
            node.UOUUDI = "LOCAL_PHASEOUT";
            Assert.True(node.IsLocal() && node.IsPhaseout() && !node.IsScript());
            Assert.Equal("", node.GetUOU());
            node.UOUUDI = DiE;
            Assert.False(node.IsLocal() || node.IsScript() || node.IsPhaseout());
            Assert.Equal(DiE, node.GetUOU());

            // The first product decides the mode.
            TestDb.Reset();
            // With only the cloud-style row left, local mode turns off.
            TestDb.Execute("INSERT INTO product_list VALUES ('" + DiE + "', '" + DiE + "', 'Cloud', 'C-1', 't1')");
            Assert.False(MetaData.IsLocalMode());
        }

        [Fact]
        public void ImportAddsTreeAndExportWritesItBack()
        {
            TestDb.Reset();
            string dir = TempDir();
            string csv = Path.Combine(dir, "prod.csv");
            // The header has six PI columns holding AI numbers, and ParentDI links each row to its
            // parent level. The Case DI has no "(01)" prefix yet is stored as DiC. The Bad and
            // NoPI rows are not imported, as asserted below.
            File.WriteAllLines(csv, new[] {
                "Product,Model,DI,UoU_DI,ParentDI,Package,Quantity,PI_1,PI_2,PI_3,PI_4,PI_5,PI_6",
                "Pump,P-1," + DiA + "," + DiD + ",,Unit,1,10,17,,,,",
                "Pump,P-1," + DiB + ",," + DiA + ",Box,10,10,21,,,,",
                "Pump,P-1,04712345678924,," + DiB + ",Case,5,10,,,,,",
                "Pump,P-1,(01)04712345678901,," + DiA + ",Bad,2,10,,,,,",
                "Pump,P-1," + DiE + ",," + DiA + ",NoPI,2,,,,,,",
            });
            // The return value counts newly added rows and nExist counts rows already present.
            // Re-importing the same file therefore gives 0 added and 3 existing, with nothing
            // duplicated.
            Assert.Equal(3, MetaData.ImportProdUDI(csv, out int nExist));
            Assert.Equal(0, nExist);
            Assert.Equal(0, MetaData.ImportProdUDI(csv, out nExist));
            Assert.Equal(3, nExist);
            Assert.Null(MetaData.GetPackageDI("(01)04712345678901"));
            Assert.Null(MetaData.GetPackageDI(DiE));

            ProductNode product = MetaData.GetProductList().Single();
            // Imported products start in script mode, with the unit-of-use stored as "S_"+DiD.
            Assert.True(product.IsScript());
            Assert.Equal("S_" + DiD, product.UOUUDI);
            PackageNode caseNode = MetaData.GetPackageDI(DiC);
            Assert.Equal(2, caseNode.Depth);
            // Units multiply down the tree: Unit 1 × Box 10 × Case 5 = 50.
            Assert.Equal(50, caseNode.UnitsInPackage);
            Assert.Same(MetaData.GetPackageDI(DiB), caseNode.Product.rootPackage.Children.Single());
            // PI columns 10 and 21 become detailList keys in that order; AI 21 gets the format
            // "X..20".
            Assert.Equal(new[] { 10, 21 }, MetaData.GetPackageDI(DiB).detailList.Select(d => d.Key));
            Assert.Equal("X..20", MetaData.GetPackageDI(DiB).detailList[1].Value);
            // All three imported levels are stored under the root DI as their key.
            Assert.Equal(3L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM product_detail WHERE PRODUCT_PK_UNITPACKAGE = @pk", new MySqlParameter("@pk", DiA))));
            // The root row's second PI (AI 17) is stored with the format N6.
            Assert.Equal("(17)N6", Cell("Detail2", DiA, DiA));
            Assert.Equal(50, Convert.ToInt32(Cell("UnitsInPackage", DiA, DiC)));

            // Script products are left out of the export.
            string outCsv = Path.Combine(dir, "out.csv");
            Assert.True(MetaData.ExportProdUDI(outCsv));
            // A single line means only the header was written.
            Assert.Single(File.ReadAllLines(outCsv));

            // Approving the root makes the product exportable. The localized export then writes
            // one row per level, each repeating the root's unit-of-use DiD and naming its parent
            // DI.
            Assert.True(MetaData.ApproveProduct(product.rootPackage));
            try
            {
                Setting.SetLang("zh-Hant");
                Assert.True(MetaData.ExportProdUDI(outCsv));
                Assert.Equal(new[] {
                    "產品,型號,DI,UoU_DI,上層DI,包裝,數量,PI_1,PI_2,PI_3,PI_4,PI_5,PI_6",
                    "Pump,P-1," + DiA + "," + DiD + ",,Unit,1,10,17,,,,",
                    "Pump,P-1," + DiB + "," + DiD + "," + DiA + ",Box,10,10,21,,,,",
                    "Pump,P-1," + DiC + "," + DiD + "," + DiB + ",Case,5,10,,,,,",
                }, File.ReadAllLines(outCsv));
                Setting.SetLang("zh-Hans");
                Assert.True(MetaData.ExportProdUDI(outCsv));
                Assert.StartsWith("产品,型号,", File.ReadAllLines(outCsv)[0]);
            }
            finally
            {
                // The language goes back to English so other tests see English CSV headers.
                Setting.SetLang("en");
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ApprovalLifeCycleKeepsHistory()
        {
            TestDb.Reset();
            // Adding a product with an empty unit-of-use DI leaves it in the local script state.
            Assert.True(MetaData.AddProduct("Pump", "P-1", DiA, "", "Unit", 1, new List<int> { 0 }));
            ProductNode product = MetaData.GetProductList().Single();
            PackageNode root = MetaData.GetPackageDI(DiA);
            Assert.Equal(ProductNode.LOCAL_SCRIPT_UOU, product.UOUUDI);
            // Phase-out and script both refuse a product that has never been approved.
            Assert.False(MetaData.PhaseoutProduct(product));
            Assert.False(MetaData.ScriptProduct(product));

            Assert.True(MetaData.ApproveProduct(root));
            Assert.Equal(ProductNode.LOCAL_MODE_UOU, product.UOUUDI);
            // A second approval fails because nothing is pending.
            Assert.False(MetaData.ApproveProduct(root));

            // A package added to an approved product waits in script mode for its own approval.
            Assert.True(MetaData.AddPackage(root, DiB, "Box", 10, new List<int> { 0, 4 }));
            PackageNode box = MetaData.GetPackageDI(DiB);
            Assert.True(box.isScript());
            // While the box awaits approval its row holds 9999 in UnitsInPerPackage; approval
            // rewrites it to 1.
            Assert.Equal(9999, Convert.ToInt32(Cell("UnitsInPerPackage", DiA, DiB)));
            Assert.True(MetaData.ApproveProduct(box));
            Assert.False(box.isScript());
            Assert.Equal(1, Convert.ToInt32(Cell("UnitsInPerPackage", DiA, DiB)));
            // Approving a single package leaves the product's state unchanged.
            Assert.Equal(ProductNode.LOCAL_MODE_UOU, product.UOUUDI);

            Assert.True(MetaData.PhaseoutProduct(product));
            Assert.Equal(ProductNode.LOCAL_PHASEOUT_UOU, product.UOUUDI);
            // Script is refused during phase-out. A repeated phase-out still succeeds and adds
            // another history entry. Approving the root then returns the product to LOCAL, after
            // which script succeeds.
            Assert.False(MetaData.ScriptProduct(product));
            Assert.True(MetaData.PhaseoutProduct(product));
            Assert.True(MetaData.ApproveProduct(root));
            Assert.True(MetaData.ScriptProduct(product));
            Assert.True(product.IsScript());

            // History lists every earlier state newest first and excludes the current one. The
            // states ran SCRIPT, LOCAL, PHASEOUT, PHASEOUT, LOCAL, then the current SCRIPT, while
            // the box approval added no entry.
            List<ProductNode> history = MetaData.GetProductHistory(product);
            Assert.Equal(new[] { "LOCAL", "LOCAL_PHASEOUT", "LOCAL_PHASEOUT", "LOCAL", "LOCAL_SCRIPT" }, history.Select(h => h.UOUUDI));
            Assert.All(history, h => Assert.Equal("S" + DiA, h.DI));
            // Tags sort in descending ordinal order, matching the newest-first list, and the live
            // tag is newer than any history tag.
            Assert.Equal(history.Select(h => h.tag).OrderByDescending(t => t, StringComparer.Ordinal), history.Select(h => h.tag));
            Assert.True(string.CompareOrdinal(product.tag, history[0].tag) > 0);
            Assert.EndsWith(" - udi", product.tag);

            // There is one package tree per history tag. The oldest tree predates the box, so its
            // Children is null. The newest is the approved tree, with the box no longer in script
            // mode.
            List<PackageNode> trees = MetaData.GetPackageHistory(product);
            Assert.Equal(history.Select(h => h.tag), trees.Select(t => t.tag));
            Assert.Null(trees[4].Children);
            Assert.All(trees.Take(4), t => Assert.Equal(DiB, t.Children.Single().DI));
            Assert.False(trees[0].Children[0].isScript());
            // The box's detail row carries the product's current tag.
            Assert.Equal(product.tag, Cell("tag", DiA, DiB));

            // The live row holds the latest version.
            Assert.Equal("LOCAL_SCRIPT", TestDb.Scalar("SELECT UOUUDI FROM product_list WHERE PRODUCT_PK_UNITPACKAGE = @pk", new MySqlParameter("@pk", DiA)));
        }

        static string Submitted(string column, string udi)
        {
            // The column name is concatenated into the SQL. A missing row and a database NULL both
            // come back as null.
            object value = TestDb.Scalar("SELECT " + column + " FROM udisubmit WHERE UDI = @udi", new MySqlParameter("@udi", udi));
            return value == null || value is DBNull ? null : value.ToString();
        }

        [Fact]
        public void SubmitUDIStoresEachModeAndCheckExistFindsIt()
        {
            TestDb.Reset();
            string lot = DiA + "(10)LOT1";
            Assert.Null(MetaData.QuerySubmitUDI(lot));
            // Each submit of the same UDI is stored as its own row with a " ^ n" suffix. The base
            // row keeps the submit count, 2 here.
            Assert.True(MetaData.SubmitUDI(lot, "", 5));
            Assert.True(MetaData.SubmitUDI(lot, "", 3));
            SubmitRecord baseRow = MetaData.QuerySubmitUDI(lot);
            Assert.Equal(2, baseRow.Count);
            Assert.Equal("8", baseRow.User);
            Assert.True(baseRow.Date > DateTime.Now.AddMinutes(-5));
            Assert.Equal("5", Submitted("count", lot + " ^ 1"));
            Assert.Equal("3", Submitted("count", lot + " ^ 2"));
            Assert.Equal("udi", Submitted("user", lot + " ^ 2"));
            // CheckExist returns the stored UDI on an exact match, whatever count is passed.
            Assert.Equal(lot, MetaData.CheckExist(lot, "", 1));
            Assert.Equal(lot, MetaData.CheckExist(lot, "", 5));

            string single = DiB + "(21)A7";
            // A submit with count 1 stores no variable, even though "7" is passed.
            Assert.True(MetaData.SubmitUDI(single, "7", 1));
            Assert.Null(Submitted("variable", single));
            Assert.Equal("", MetaData.CheckExist(DiB + "(21)A8", "8", 1));

            // A count of 3 starting at serial 0098 stores rows S0098, S0099 and S0100, each
            // holding the start variable and the count. A check from 0096 with count 4 covers
            // 0096–0099, overlaps, and returns the stored first UDI. A check from 0101 with count
            // 4 covers 0101–0104 and finds nothing.
            Assert.True(MetaData.SubmitUDI(DiC + "(21)S0098", "0098", 3));
            Assert.Equal("0098", Submitted("variable", DiC + "(21)S0100"));
            Assert.Equal("3", Submitted("count", DiC + "(21)S0099"));
            Assert.Equal(DiC + "(21)S0098", MetaData.CheckExist(DiC + "(21)S0096", "0096", 4));
            Assert.Equal("", MetaData.CheckExist(DiC + "(21)S0101", "0101", 4));

            // Only the digits inside the (21) part advance; the (17) part that follows is kept.
            Assert.True(MetaData.SubmitUDI(DiD + "(21)A098(17)260630", "098", 3));
            Assert.NotNull(Submitted("UDI", DiD + "(21)A100(17)260630"));

            // The third row is stored as PO0009(21)S0100, not PO0007(21)S0100, so the (250) number
            // advances together with the serial. A check from 0097 with count 3 reaches 0099 and
            // overlaps; one from 0101 does not.
            Assert.True(MetaData.SubmitUDI(DiE + "(250)PO0007(21)S0098", "0098", 3));
            Assert.NotNull(Submitted("UDI", DiE + "(250)PO0009(21)S0100"));
            Assert.Null(Submitted("UDI", DiE + "(250)PO0007(21)S0100"));
            Assert.Equal(DiE + "(250)PO0007(21)S0098", MetaData.CheckExist(DiE + "(250)PO0006(21)S0097", "0097", 3));
            Assert.Equal("", MetaData.CheckExist(DiE + "(250)PO0010(21)S0101", "0101", 2));
        }

        [Fact]
        public void PrintListCarriesThePrintLog()
        {
            TestDb.Reset();
            // The two print times differ so the test can see that the latest print row is the one
            // chosen.
            DateTime older = new DateTime(2024, 3, 1, 8, 0, 0), newer = new DateTime(2024, 3, 2, 9, 30, 0);
            string first = DiA + "(10)L1(21)S01", second = DiA + "(10)L1(21)S02";
            string sql = "INSERT INTO udiprint (UDI, count, lotidx, date, user, tag, remark) VALUES (@u, 1, 0, @d, @usr, @tag, @rem)";
            TestDb.Execute(sql, new MySqlParameter("@u", first), new MySqlParameter("@d", older), new MySqlParameter("@usr", "ann"),
                new MySqlParameter("@tag", "Old"), new MySqlParameter("@rem", "first run"));
            TestDb.Execute(sql, new MySqlParameter("@u", first), new MySqlParameter("@d", newer), new MySqlParameter("@usr", "bob"),
                new MySqlParameter("@tag", "Label1"), new MySqlParameter("@rem", "reprint"));
            TestDb.Execute(sql, new MySqlParameter("@u", second), new MySqlParameter("@d", older), new MySqlParameter("@usr", "ann"),
                new MySqlParameter("@tag", "Label1"), new MySqlParameter("@rem", ""));

            PrintRecord rec = MetaData.QueryPrintUDI(first, false);
            Assert.Equal(newer, rec.Date);
            // A UDI that was never printed gives null.
            Assert.Null(MetaData.QueryPrintUDI(DiB, false));

            // The record with Variable "01" and Count 3 expands to three UDIs, S01, S02 and S03,
            // each written with count 1. The record without a variable is written once with its
            // count of 4.
            List<SubmitRecord> printList = new List<SubmitRecord> {
                new SubmitRecord { UDI = first, Variable = "01", Count = 3 },
                new SubmitRecord { UDI = DiB + "(10)L2", Count = 4 },
            };
            string dir = TempDir();
            string csv = Path.Combine(dir, "print.csv");
            try
            {
                Assert.True(MetaData.SaveCSVFile(printList, csv));
                // The PI columns split the UDI into the DI digits, the lot and the serial.
                // Print-log columns are appended only for UDIs that have print rows. The first UDI
                // shows its newest print, by bob. An empty remark leaves no trailing comma. Dates
                // are written with DateTime.ToString in the current culture.
                Assert.Equal(new[] {
                    "UDI,Count,PI_1,PI_2,PI_3,PI_4,PI_5,PI_6,PrintDate,PrintUser,PrintLabel,PrintRemark",
                    first + ",1,04712345678900,L1,S01,,,," + newer.ToString() + ",bob,Label1,reprint",
                    second + ",1,04712345678900,L1,S02,,,," + older.ToString() + ",ann,Label1",
                    DiA + "(10)L1(21)S03,1,04712345678900,L1,S03",
                    DiB + "(10)L2,4,04712345678917,L2",
                }, File.ReadAllLines(csv));

                List<SubmitRecord> loaded = new List<SubmitRecord>();
                // Each line's UDI and Count are appended to the list; a missing file returns
                // false.
                Assert.True(MetaData.LoadCSVFile(csv, loaded));
                Assert.Equal(new[] { first, second, DiA + "(10)L1(21)S03", DiB + "(10)L2" }, loaded.Select(r => r.UDI));
                Assert.Equal(new[] { 1, 1, 1, 4 }, loaded.Select(r => r.Count));
                Assert.False(MetaData.LoadCSVFile(Path.Combine(dir, "missing.csv"), loaded));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ErpOrderFilesSplitIntoOrdersAndErrors()
        {
            TestDb.Reset();
            // Pump is approved, while Valve is left in script mode, which sends its order line to
            // the errors.
            Assert.True(MetaData.AddProduct("Pump", "P-1", DiA, "", "Unit", 1, new List<int> { 0, 3 }));
            Assert.True(MetaData.ApproveProduct(MetaData.GetPackageDI(DiA)));
            Assert.True(MetaData.AddProduct("Valve", "V-1", DiB, "", "Unit", 1, new List<int> { 0 }));

            string dir = TempDir();
            File.WriteAllLines(Path.Combine(dir, "orders.csv"), new[] {
                "DI,Lot,Expiry,Qty",
                "04712345678900,LOT1,260630,5",
                "(01)04712345678917,LOT2,260630,1",
                "04712345678924,LOT3,260630,2",
                "04712345678900,,260630,7",
            });
            // The notes.txt file holds a valid-looking order, but the scan ignores it, since only
            // one order comes back.
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "04712345678900,LOT9,260630,1");
            try
            {
                // Column indexes are 1-based: DI in column 1, AI 10 in column 2, AI 17 in column
                // 3, quantity in column 4.
                Setting.SetERPFolder(dir);
                Setting.SetERPDIIndex(1);
                Setting.SetERPPIIndex(10, 2);
                Setting.SetERPPIIndex(17, 3);
                Setting.SetERPCountIndex(4);
                List<ERPRec> recs = new List<ERPRec>(), errs = new List<ERPRec>();
                MetaData.ScanERPCSV(ref recs, ref errs);

                ERPRec order = recs.Single();
                Assert.Same(MetaData.GetPackageDI(DiA), order.Package);
                Assert.Equal(new[] { "LOT1", "260630" }, order.PIList.Select(p => p.Key));
                Assert.Equal("5", order.Count);
                Assert.Equal(2, order.numLine);
                Assert.Equal("orders.csv", order.CSVName);

                Assert.Equal(new[] { 3, 4, 5 }, errs.Select(e => e.numLine));
                // An error keeps its package when the DI was found. An unknown DI keeps the raw DI
                // as the value of PIList[0]. A missing lot leaves PIList empty.
                Assert.Same(MetaData.GetPackageDI(DiB), errs[0].Package);
                Assert.Null(errs[1].Package);
                Assert.Equal(DiC, errs[1].PIList[0].Value);
                Assert.Empty(errs[2].PIList);

                Assert.True(MetaData.SubmitUDI(DiA + "(10)LOT1(17)260630", "", 5, order));
                // Submitting with an order tags the row with the CSV name and the CSV date.
                Assert.Equal("orders.csv - " + order.CSVDate.ToString(), Submitted("tag", DiA + "(10)LOT1(17)260630 ^ 1"));
                order.LabelDataList = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("PO", "A12") };
                Assert.True(MetaData.SubmitUDI(DiA + "(10)LOT1(17)260701", "x", 1, order));
                // Label data is appended to the tag as "|key:value;".
                Assert.EndsWith("|PO:A12;", Submitted("tag", DiA + "(10)LOT1(17)260701"));
            }
            finally
            {
                Setting.SetERPFolder("");
                Setting.SetERPDIIndex(1);
                Setting.SetERPPIIndex(10, 0);
                Setting.SetERPPIIndex(17, 0);
                Setting.SetERPCountIndex(0);
                Directory.Delete(dir, true);
            }
        }
    }
}
