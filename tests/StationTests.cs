/*
 * Covers station-side helpers: string encryption, edits to Win32 extended window styles, WinForms
 * control extension methods, registry-backed Setting getters and setters with their per-process
 * caches, and the UDI_Station record and JSON node types. The Setting tests read HKCU directly
 * through Stored, to see exactly what each setter writes or removes, and put changed values back
 * in finally blocks. NewDI supplies fresh DIs so cached tables hold nothing for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using FormControlEx;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using UDI_API;
using Win32Ex;
using Xunit;

namespace UDI.Tests
{
    public class StationTests
    {
        [Fact]
        public void EncryptedTextDecryptsBack()
        {
            // Mixed Latin and CJK text checks that non-ASCII characters survive the round trip.
            string plain = "UDI 醫療器材 标签 (01)04712345678917";
            string secret = MivoZa.StringEncrypt.Encrypt(plain);
            Assert.NotEqual(plain, secret);
            // The decoded ciphertext is a whole number of 8-byte blocks.
            Assert.Equal(0, Convert.FromBase64String(secret).Length % 8);
            Assert.Equal(plain, MivoZa.StringEncrypt.Decrypt(secret));
        }

        [Fact]
        public void ExtendedStyleBitsAreAddedAndRemoved()
        {
            using (Form form = new Form())
            {
                // These are the Win32 bits WS_EX_TOOLWINDOW, WS_EX_TOPMOST and WS_EX_CLIENTEDGE.
                const int toolWindow = 0x80, topMost = 0x8, clientEdge = 0x200;
                int before = WindowAPI.GetWindowLong(form.Handle, WindowAPI.GWL_EXSTYLE);
                // The window starts with its own extended style: WS_EX_CONTROLPARENT | WS_EX_APPWINDOW.
                Assert.Equal(0x50000, before);
                // The first argument lists bits to clear and the second bits to set; all other
                // bits are left as they were.
                form.ModifyStyleEx(0, toolWindow | topMost);
                Assert.Equal(before | toolWindow | topMost, WindowAPI.GetWindowLong(form.Handle, WindowAPI.GWL_EXSTYLE));
                // topMost is cleared and clientEdge set, while toolWindow from the previous call
                // stays.
                form.ModifyStyleEx(topMost, clientEdge);
                Assert.Equal((before | toolWindow | clientEdge) & ~topMost, WindowAPI.GetWindowLong(form.Handle, WindowAPI.GWL_EXSTYLE));
            }
        }

        [Fact]
        public void NumericValueIsRoundedAwayFromZeroThenClamped()
        {
            using (NumericUpDown box = new NumericUpDown { Minimum = 0, Maximum = 10, DecimalPlaces = 1 })
            {
                // 2.25 rounds away from zero to 2.3; banker's rounding would give 2.2.
                box.SafeSetValue(2.25m);
                Assert.Equal(2.3m, box.Value);
                // The second argument sets the number of decimals to round to, so 3 gives 3.142.
                box.SafeSetValue(3.14159m, 3);
                Assert.Equal(3.142m, box.Value);
                // 12 is above Maximum and becomes 10.
                box.SafeSetValue(12m);
                Assert.Equal(10m, box.Value);
                // -0.06 rounds to -0.1 and is then clamped to Minimum, 0.
                box.SafeSetValue(-0.06m);
                Assert.Equal(0m, box.Value);
            }
        }

        [Fact]
        public void TextHelpersEditRowsCaretAndColour()
        {
            using (DataGridView grid = new DataGridView { AllowUserToAddRows = false })
            {
                grid.Columns.Add("c", "c");
                foreach (string s in new[] { "a", "b", "c" })
                {
                    grid.Rows.Add(s);
                }
                // The first call swaps b and c. Calls naming a row outside 0–2 change nothing,
                // leaving a, c, b.
                grid.SwapRows(1, 2);
                grid.SwapRows(0, 3);
                grid.SwapRows(-1, 0);
                Assert.Equal(new[] { "a", "c", "b" }, new[] { 0, 1, 2 }.Select(i => (string)grid.Rows[i].Cells[0].Value));
            }

            using (TextBox box = new TextBox { Text = "AB CD" })
            {
                box.SelectionStart = 3;
                // The text is inserted at the caret, and the caret moves past it: 3 + 4 = 7.
                box.InsertShortKey("{DI}");
                Assert.Equal("AB {DI}CD", box.Text);
                Assert.Equal(7, box.SelectionStart);
            }

            using (RichTextBox box = new RichTextBox { Text = "plain ", ForeColor = Color.Black })
            {
                // Only the appended run takes the given colour; the overload without a colour uses
                // ForeColor.
                box.AppendText("red", Color.Red);
                box.AppendText(" more");
                Assert.Equal("plain red more", box.Text);
                // Characters 6–8 are "red" and 10–13 are "more".
                box.Select(6, 3);
                Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
                box.Select(10, 4);
                Assert.Equal(Color.Black.ToArgb(), box.SelectionColor.ToArgb());
            }
        }

        [Fact]
        public void FormCentresOnControlAndImageKeepsItsAspect()
        {
            using (Form form = new Form { Size = new Size(300, 200) })
            using (Panel anchor = new Panel { Location = new Point(40, 60), Size = new Size(600, 400) })
            {
                // The two centres line up using integer halves: 40 + 300 = 340 horizontally and 60
                // + 200 = 260 vertically.
                form.CenterTo(anchor);
                Assert.Equal(anchor.Left + anchor.Width / 2, form.Left + form.Width / 2);
                Assert.Equal(anchor.Top + anchor.Height / 2, form.Top + form.Height / 2);
            }

            using (PictureBox box = new PictureBox { Size = new Size(200, 100), BackColor = Color.White })
            using (Bitmap wide = new Bitmap(40, 10))
            using (Bitmap tall = new Bitmap(10, 40))
            {
                using (Graphics g = Graphics.FromImage(wide)) { g.Clear(Color.Red); }
                using (Graphics g = Graphics.FromImage(tall)) { g.Clear(Color.Blue); }
                box.SetScaledBackgroundImage(wide);
                Bitmap shown = (Bitmap)box.BackgroundImage;
                Assert.Equal(new Size(200, 100), shown.Size);
                // 40x10 fills the width as 200x50, centred from y 25 to 75.
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(100, 50).ToArgb());
                // Pixel (5, 30) lies inside the red band near its left edge, and (100, 20) lies
                // above the band, on the white fill.
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(5, 30).ToArgb());
                Assert.Equal(Color.White.ToArgb(), shown.GetPixel(100, 20).ToArgb());

                // 10x40 fills the height as 25x100, centred from x 87 to 112.
                box.SetScaledBackgroundImage(tall);
                shown = (Bitmap)box.BackgroundImage;
                Assert.Equal(Color.Blue.ToArgb(), shown.GetPixel(100, 5).ToArgb());
                Assert.Equal(Color.White.ToArgb(), shown.GetPixel(80, 50).ToArgb());

                // Neither this call nor the null call below replaces the image produced from tall.
                box.SetScaledBackgroundImage(wide, 100, 0);
                box.SetScaledBackgroundImage(null);
                Assert.Same(shown, box.BackgroundImage);
            }
        }

        static readonly Random Rng = new Random();

        /// <summary>
        /// A fresh valid DI, so Setting's per-process caches hold nothing for it.
        /// </summary>
        static string NewDI()
        {
            // "0" plus nine random digits plus "123" gives 13 digits; the check digit makes a
            // 14-digit DI.
            string body = "0" + Rng.Next(100000000, 999999999) + "123";
            return "(01)" + body + MetaData.SolveDIChecksum(body);
        }

        static object Stored(string subKey, string name)
        {
            // The key is opened read-only, and the result is null when either the key or the value
            // is absent.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Setting.c_sUDIStationKeyName + subKey))
            {
                return key?.GetValue(name);
            }
        }

        [Fact]
        public void MendedGettersReadBackWhatTheirSettersStore()
        {
            // The current values are saved so the finally block can restore them.
            bool asImage = Setting.PrintAsImage(), asOne = Setting.LotNumAsOne();
            try
            {
                Setting.SetPrintAsImage(true);
                Setting.SetLotNumAsOne(true);
                Assert.True(Setting.PrintAsImage());
                Assert.True(Setting.LotNumAsOne());
                // true is stored as the string "True", and false removes the value entirely.
                Assert.Equal("True", Stored("", "LotNumAsOne"));
                Setting.SetPrintAsImage(false);
                Setting.SetLotNumAsOne(false);
                Assert.False(Setting.PrintAsImage());
                Assert.False(Setting.LotNumAsOne());
                Assert.Null(Stored("", "PrintAsImage"));
                Assert.Null(Stored("", "LotNumAsOne"));
            }
            finally
            {
                Setting.SetPrintAsImage(asImage);
                Setting.SetLotNumAsOne(asOne);
            }

            string di = NewDI();
            int count = Setting.DImappingCount();
            // Setting the same DI twice keeps one entry, and the last value wins; an empty value
            // deletes the entry.
            Setting.SetDImapping(di, "M-1");
            Setting.SetDImapping(di, "M-2");
            Assert.Equal(count + 1, Setting.DImappingCount());
            Assert.Equal("M-2", Setting.GetDImapping(di));
            Assert.Equal("M-2", Stored(@"\DImapping", di));
            Setting.SetDImapping(di, "");
            Assert.Equal(count, Setting.DImappingCount());
            Assert.Null(Setting.GetDImapping(di));
            Assert.Null(Stored(@"\DImapping", di));
        }

        [Fact]
        public void SqlPortAt3306IsNoValueAndDoubleIsText()
        {
            double paperX = Setting.GetPaperX();
            try
            {
                // A non-default port is stored as an integer. 3306 removes the value, yet the
                // getter still reports 3306.
                Setting.SetSqlPort(3313);
                Assert.Equal(3313, Stored("", "SqlPort"));
                Setting.SetSqlPort(3306);
                Assert.Equal(3306, Setting.GetSqlPort());
                Assert.Null(Stored("", "SqlPort"));

                Setting.SetPaperX(2.5);
                Assert.Equal(2.5, Setting.GetPaperX());
                // The paper X offset is stored as a string under PrintPaddingLeft.
                Assert.IsType<string>(Stored("", "PrintPaddingLeft"));
            }
            finally
            {
                // The port is restored to the test database's port rather than to its earlier
                // value.
                Setting.SetSqlPort(TestDb.Port);
                Setting.SetPaperX(paperX);
            }
        }

        [Fact]
        public void CachedTablesFollowTheirSetters()
        {
            string name = "Lot-" + Guid.NewGuid().ToString("N");
            // A new name is appended to the end of the list. Setting it again updates the entry in
            // place, so it appears once with value 5.
            Setting.SetERPLabelMapping(name, 3);
            Assert.Equal(3, Setting.GetERPLabelMapping(name));
            Setting.SetERPLabelMapping(name, 5);
            List<KeyValuePair<string, int>> list = Setting.GetERPLabelMappingList();
            Assert.Equal(new KeyValuePair<string, int>(name, 5), list[list.Count - 1]);
            Assert.Single(list, kv => kv.Key == name);
            Assert.Equal(5, Stored(@"\ERPLabelMapping", name));
            // Deleting twice is harmless, and the getter reports -1 once the name is absent.
            Setting.DeleteEPRLabelMapping(name);
            Setting.DeleteEPRLabelMapping(name);
            Assert.Equal(-1, Setting.GetERPLabelMapping(name));
            Assert.Null(Stored(@"\ERPLabelMapping", name));

            string di = NewDI();
            // An unknown DI has no variable and a count of 1; the last SetDIvariable wins.
            Assert.Null(Setting.GetDIvariable(di));
            Assert.Equal(1, Setting.GetDIcount(di));
            Setting.SetDIvariable(di, "0095");
            Setting.SetDIvariable(di, "0100");
            Setting.SetDIcount(di, 12);
            Assert.Equal("0100", Setting.GetDIvariable(di));
            Assert.Equal(12, Setting.GetDIcount(di));
            Assert.Equal("0100", Stored(@"\DIvaribles", di));
            Assert.Equal(12, Stored(@"\DIcount", di));
        }

        [Fact]
        public void StationRecordsGiveIndexCountsAndCodes()
        {
            // With serial 0097, variable 0095 and Count 5, the index is 3. It becomes 0 once Count
            // is 1, or when either number contains a non-digit.
            UDI_Station.SubmitRecord rec = new UDI_Station.SubmitRecord { UDI = "(01)04712345678917(21)0097", Variable = "0095", Count = 5 };
            Assert.Equal(3, rec.GetIndex());
            rec.Count = 1;
            Assert.Equal(0, rec.GetIndex());
            rec = new UDI_Station.SubmitRecord { UDI = "(01)04712345678917(21)00X7", Variable = "0095", Count = 5 };
            Assert.Equal(0, rec.GetIndex());
            rec.Variable = "00X5";
            Assert.Equal(0, rec.GetIndex());

            DateTime day = new DateTime(2024, 1, 1);
            // A zero Count solves to 1. With StockOut set the count is negative, and the in/out
            // counts are non-zero only when StockIn or StockOut is set.
            Assert.Equal(1, new UDI_Station.StockRecord { Count = 0 }.SolveCount());
            Assert.Equal(-12, new UDI_Station.StockRecord { Count = 12, StockIn = day, StockOut = day }.SolveCount());
            Assert.Equal(12u, new UDI_Station.StockRecord { Count = 12, StockIn = day }.SolveInCount());
            Assert.Equal(0u, new UDI_Station.StockRecord { Count = 12 }.SolveInCount());
            Assert.Equal(12u, new UDI_Station.StockRecord { Count = 12, StockOut = day }.SolveOutCount());

            // Key 10 makes a node report a lot and key 21 a serial; the order of entries does not
            // matter. A node without a detailList throws NullReferenceException from WithLot.
            UDI_Station.PackageNode lot = new UDI_Station.PackageNode { detailList = new List<KeyValuePair<int, string>> {
                new KeyValuePair<int, string>(17, "N6"), new KeyValuePair<int, string>(10, "X..20") } };
            Assert.True(lot.WithLot());
            Assert.False(lot.WithSerial());
            UDI_Station.PackageNode serial = new UDI_Station.PackageNode { detailList = new List<KeyValuePair<int, string>> {
                new KeyValuePair<int, string>(21, "X..20") } };
            Assert.False(serial.WithLot());
            Assert.True(serial.WithSerial());
            Assert.Throws<NullReferenceException>(() => new UDI_Station.PackageNode().WithLot());
        }

        [Fact]
        public void ProductDetailEnvelopeReadsNestedLevels()
        {
            // The payload mixes strings and numbers. The root's QUANTITY is read as "1", a child's
            // as 10, and UnitsInPackage stays a string. VERSION is kept as a JObject, and an empty
            // children array gives an empty list.
            string json = @"{""status"":""200"",""description"":{
                ""UDI"":""(01)04712345678917"",""QUANTITY"":""1"",""UnitsInPerPackage"":1,""active"":true,
                ""REMARK"":null,""VERSION"":{""major"":2},""select_details_ex"":[{""aicode"":""10"",""format"":""X..20""}],
                ""children"":[{""UDI"":""(01)14712345678907"",""QUANTITY"":10,""UnitsInPerPackage"":10,""UnitsInPackage"":""10"",
                    ""children"":[{""UDI"":""(01)24712345678904"",""QUANTITY"":5,""UnitsInPerPackage"":50,""children"":[]}]}]}}";
            UDI_Station.RootNode root = JObject.Parse(json)["description"].ToObject<UDI_Station.RootNode>();
            Assert.Equal("(01)04712345678917", root.UDI);
            Assert.Equal("1", root.QUANTITY);
            Assert.Null(root.REMARK);
            Assert.Equal(2, (int)((JObject)root.VERSION)["major"]);
            Assert.Equal("10", root.select_details_ex[0].aicode);
            UDI_Station.ChildNode box = Assert.Single(root.children);
            Assert.Equal(10, box.QUANTITY);
            Assert.Equal("10", box.UnitsInPackage);
            UDI_Station.ChildNode carton = Assert.Single(box.children);
            Assert.Equal("(01)24712345678904", carton.UDI);
            Assert.Equal(50, carton.UnitsInPerPackage);
            Assert.Empty(carton.children);
        }
    }
}
