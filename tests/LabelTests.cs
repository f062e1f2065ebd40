/*
 * Checks the label side of UDI_API: a print package exported to a zip and loaded back, where
 * DataMatrixDrawable puts its matrix and text on a bitmap, how TagInfo packs its attribute strings
 * and picks a font, how Tag splits its folder name, that every tag key reports one kind, and how
 * FontSpecParser reads a font spec. Only the package test touches the test database. The drawing
 * test renders onto a white canvas through Render and checks it with IsDark and HasDark.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using UDI_API;
using Xunit;

namespace UDI.Tests
{
    public class LabelTests
    {
        [Fact]
        public void PrintPackageRoundTripsPrintListAndTag()
        {
            // Reset leaves the inserted udiprint row as the only print history, and the CSV check
            // at the end of the test relies on it.
            TestDb.Reset();
            // A fixed time, so the CSV line can be compared with printed.ToString().
            DateTime printed = new DateTime(2024, 5, 6, 7, 8, 9);
            TestDb.Execute("INSERT INTO udiprint (UDI, count, date, user, tag, remark) VALUES (@u, 1, @d, 'alice', 'Box', 'r1')",
                new MySqlParameter("@u", "(01)04712345678900(10)L1(21)SN0101"), new MySqlParameter("@d", printed));
            // The first record, with Count 3 and Variable "0100", is expected back as three
            // records, SN0100 to SN0102, each with count 1. The second has no serial and keeps its
            // count of 5.
            List<SubmitRecord> printList = new List<SubmitRecord>
            {
                new SubmitRecord { UDI = "(01)04712345678900(10)L1(21)SN0100", Variable = "0100", Count = 3 },
                new SubmitRecord { UDI = "(01)04712345678917(10)L2", Count = 5 },
            };
            Tag tag = new Tag { Size = new Size(400, 250), DPI = 600, BGfile = "bg\\label.png" };
            // A negative origin, a tab and a backslash in ExtraAttribute, and a bold italic font
            // at a fractional size must all survive the round trip unchanged.
            tag.InfoList.Add(new TagInfo { Key = MetaData.TAG_KEY_TEXT, Origin = new Point(12, -3), Size = 14, Orient = TagInfoOrient_E.ENUM_R270,
                Attribute = "Lot", ExtraAttribute = "a\tb\\n", TxtFont = new Font("DejaVu Sans", 9.5f, FontStyle.Bold | FontStyle.Italic) });
            // No TxtFont is set, so the loaded info must also have a null font.
            tag.InfoList.Add(new TagInfo { Key = MetaData.TAG_KEY_DATAMATRIX, Origin = new Point(200, 40), Size = 3, Orient = TagInfoOrient_E.ENUM_MYR90,
                Attribute = "103", ExtraAttribute = "TRUE" });

            // A unique temp name, so parallel runs don't collide; finally deletes the zip even
            // when an assert fails.
            string zip = Path.Combine(Path.GetTempPath(), "lbl" + Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                Assert.True(MetaData.ExportPrintPackage(printList, tag, zip));
                List<SubmitRecord> loaded = new List<SubmitRecord>();
                Assert.True(MetaData.LoadPrintPackage(zip, loaded, out Tag back));

                Assert.Equal(new[] { "(01)04712345678900(10)L1(21)SN0100", "(01)04712345678900(10)L1(21)SN0101",
                    "(01)04712345678900(10)L1(21)SN0102", "(01)04712345678917(10)L2" }, loaded.Select(r => r.UDI));
                Assert.Equal(new[] { 1, 1, 1, 5 }, loaded.Select(r => r.Count));
                // The package is unpacked into back.Folder. Row 0 of UDI.csv comes before the
                // records, so csv[1] and csv[2] are the first two expanded serials.
                string[] csv = File.ReadAllLines(Path.Combine(back.Folder, "UDI.csv"));
                Assert.Equal("(01)04712345678900(10)L1(21)SN0100,1,04712345678900,L1,SN0100", csv[1]);
                // SN0101 matches the database row, so its date, user, tag and remark follow four
                // empty fields.
                Assert.Equal("(01)04712345678900(10)L1(21)SN0101,1,04712345678900,L1,SN0101,,,," + printed.ToString() + ",alice,Box,r1", csv[2]);

                Assert.Equal(tag.Size, back.Size);
                Assert.Equal(600, back.DPI);
                Assert.Equal(tag.BGfile, back.BGfile);
                Assert.Equal(2, back.InfoList.Count);
                for (int i = 0; i < 2; i++)
                {
                    TagInfo a = tag.InfoList[i], b = back.InfoList[i];
                    Assert.Equal((a.Key, a.Origin, a.Size, a.Orient, a.Attribute, a.ExtraAttribute), (b.Key, b.Origin, b.Size, b.Orient, b.Attribute, b.ExtraAttribute));
                }
                Font f = back.InfoList[0].TxtFont;
                Assert.Equal(("DejaVu Sans", 9.5f, FontStyle.Bold | FontStyle.Italic), (f.Name, f.SizeInPoints, f.Style));
                Assert.Null(back.InfoList[1].TxtFont);

                // ClosePrintPackage must remove the folder that LoadPrintPackage unpacked into.
                Assert.True(Directory.Exists(back.Folder));
                MetaData.ClosePrintPackage();
                Assert.False(Directory.Exists(back.Folder));
            }
            finally
            {
                File.Delete(zip);
            }
        }

        /// <summary>
        /// The matrix is a black 20x10 bitmap on a 100x40 label drawn at (5, 7); the text font
        /// is 8px so each of the two lines fits in LineH.
        /// </summary>
        [Fact]
        public void DataMatrixDrawsMatrixAndTextWhereLayoutSays()
        {
            // An all-black matrix makes every pixel inside its drawn box dark, so the box edges
            // can be probed exactly.
            using (Bitmap matrix = new Bitmap(20, 10))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f, GraphicsUnit.Pixel))
            {
                using (Graphics mg = Graphics.FromImage(matrix))
                {
                    mg.Clear(Color.Black);
                }
                // Upright, text right of the matrix: matrix at x 15..35, y 7..17; text from x 45,
                // centred on the matrix height: y 7 + 5 - 10 = 2 .. 22.
                Bitmap up = Render(new MetaData.DataMatrixDrawable(matrix, new[] { "AB", "CD" }, font, 1, false, false,
                    TagInfoOrient_E.ENUM_R0, 10, 40, 10, 40, 100, 40, 0));
                // Points one pixel inside opposite corners of the expected matrix box at x 15..35,
                // y 7..17.
                Assert.True(IsDark(up, 16, 8) && IsDark(up, 34, 16));
                // Points just left, right and below the matrix must stay white.
                Assert.False(IsDark(up, 14, 12) || IsDark(up, 36, 12) || IsDark(up, 25, 18));
                Assert.True(HasDark(up, 45, 2, 85, 22));
                // Bands with no ink: the gap between matrix and text, everything from y 23 down,
                // and the strip left of the matrix.
                Assert.False(HasDark(up, 36, 0, 44, 47) || HasDark(up, 0, 23, 200, 200) || HasDark(up, 0, 0, 14, 200));

                // Turned a quarter clockwise, text left and below: the label box is 40 wide and
                // 100 tall, centred at (25, 57), and local (x, y) lands on (25 - y, 57 + x). The
                // matrix (local x -40..-20, y -20..-10) lands on x 35..45, y 17..37; the text
                // (local y -10..10, ending at local x -10) on x 15..35, y up to 47.
                Bitmap turned = Render(new MetaData.DataMatrixDrawable(matrix, new[] { "AB", "CD" }, font, 1, true, true,
                    TagInfoOrient_E.ENUM_R90, 10, 40, 10, 40, 100, 40, 0));
                Assert.True(IsDark(turned, 36, 18) && IsDark(turned, 44, 36));
                Assert.False(IsDark(turned, 40, 15) || IsDark(turned, 40, 39) || IsDark(turned, 33, 27) || IsDark(turned, 47, 27));
                Assert.True(HasDark(turned, 15, 36, 35, 48));
                Assert.False(HasDark(turned, 0, 48, 200, 200) || HasDark(turned, 46, 0, 200, 200) || HasDark(turned, 0, 0, 200, 16) || HasDark(turned, 0, 0, 14, 200));
            }
        }

        /// <summary>
        /// Draws at (5, 7), the label origin the traced coordinates assume, on a 200x200 white
        /// canvas large enough for both orientations.
        /// </summary>
        private static Bitmap Render(MetaData.DataMatrixDrawable drawable)
        {
            Bitmap bmp = new Bitmap(200, 200);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                drawable.Draw(g, new Point(5, 7));
            }
            return bmp;
        }

        /// <summary>
        /// Brightness below 0.5, so faint anti-aliased edges of text don't count as ink.
        /// </summary>
        private static bool IsDark(Bitmap bmp, int x, int y) { return bmp.GetPixel(x, y).GetBrightness() < 0.5f; }

        /// <summary>
        /// Half-open rectangle: x0 and y0 are included, x1 and y1 are not. HasDark(up, 45, 2, 85,
        /// 22) scans x 45..84 and y 2..21, and stops at the first dark pixel.
        /// </summary>
        private static bool HasDark(Bitmap bmp, int x0, int y0, int x1, int y1)
        {
            for (int x = x0; x < x1; x++)
                for (int y = y0; y < y1; y++)
                    if (IsDark(bmp, x, y)) return true;
            return false;
        }

        [Fact]
        public void TagInfoPacksAttributesAndFallsBackToArial()
        {
            TagInfo info = new TagInfo();
            info.MatrixSetTextType(3);
            info.SetCodeOnlyDI(true);
            // The expected values show the packing: "103" reads as code-only with text type 3. "1"
            // is text type 1 without the flag.
            Assert.Equal(("103", true, 3), (info.Attribute, info.CodeOnlyDI(), info.MatrixTextType()));
            info.MatrixSetTextType(1);
            Assert.True(info.MatrixNoText() && info.CodeOnlyDI());
            info.SetCodeOnlyDI(false);
            Assert.Equal(("1", false), (info.Attribute, info.CodeOnlyDI()));
            // With a hundreds digit of 2, "203" still gives text type 3 but is not read as
            // code-only.
            info.Attribute = "203";
            Assert.Equal((false, 3), (info.CodeOnlyDI(), info.MatrixTextType()));

            // The extra attribute is written as "TRUE" and reads true. The main Attribute,
            // lower-case "true", is expected to read false.
            info.Attribute = "true";
            info.SetAttributeBoolValue(true, true);
            Assert.Equal(("TRUE", false, true), (info.ExtraAttribute, info.GetAttributeBoolValue(), info.GetAttributeBoolValue(true)));
            // The int is written to the extra attribute. The main "true" is not a number and is
            // expected to read as 0.
            info.SetAttributeIntValue(-7, true);
            Assert.Equal((0, -7), (info.GetAttributeIntValue(), info.GetAttributeIntValue(true)));

            // Size 6 comes back as a 10 pt regular font, while Size 14 is used as given.
            info.Size = 6;
            Font small = info.GetFont();
            Assert.Equal((10f, GraphicsUnit.Point, FontStyle.Regular), (small.Size, small.Unit, small.Style));
            info.Size = 14;
            Assert.Equal(14f, info.GetFont().Size);
            info.TxtFont = new Font(FontFamily.GenericSerif, 7f);
            // Once TxtFont is set, GetFont returns that same instance, not a new font.
            Assert.Same(info.TxtFont, info.GetFont());
        }

        [Fact]
        public void TagSolvesDINameAndDefaultTags()
        {
            // The folder name is "DI_Name". SolveDI takes the part before the underscore and
            // SolveName the part after. Only the DataMatrix default gets "@" added to its print
            // name.
            Tag tag = new Tag { Folder = "(01)04712345678924_Box" };
            Assert.Equal(("(01)04712345678924", "Box", "Box", false, false), (tag.SolveDI(), tag.SolveName(), tag.SolvePrintName(), tag.IsDefault(), tag.IsDefaultTag()));
            tag.Folder = "(01)12345678901234_DataMatrix";
            Assert.Equal(("DataMatrix", "DataMatrix@", true, true), (tag.SolveName(), tag.SolvePrintName(), tag.IsDefault(), tag.IsDefaultTag()));
            tag.Folder = "(01)12345678901234_Custom";
            Assert.False(tag.IsDefaultTag());
            tag.Folder = "(01)1234";
            // A folder name with no underscore makes SolveName throw.
            Assert.Throws<ArgumentOutOfRangeException>(() => tag.SolveName());
        }

        [Fact]
        public void EachTagKeyIsOfOneKind()
        {
            List<int> keys = new List<int> { MetaData.TAG_KEY_TEXT, MetaData.TAG_KEY_EAN13, MetaData.TAG_KEY_CODE128, MetaData.TAG_KEY_UPC12,
                MetaData.TAG_KEY_ITF14, MetaData.TAG_KEY_DATABAR, MetaData.TAG_KEY_ICON, MetaData.TAG_KEY_DATAMATRIX, MetaData.TAG_KEY_QRCODE,
                MetaData.TAG_KEY_LINE, MetaData.TAG_KEY_ERP_DATA, MetaData.TAG_KEY_ERP_DATA + 5 };
            keys.AddRange(MetaData.SupportPICode);
            int[] linear = { MetaData.TAG_KEY_EAN13, MetaData.TAG_KEY_CODE128, MetaData.TAG_KEY_UPC12, MetaData.TAG_KEY_ITF14, MetaData.TAG_KEY_DATABAR };
            foreach (int key in keys)
            {
                TagInfo t = new TagInfo { Key = key };
                bool[] kinds = { t.IsText, t.IsEAN13, t.IsCode128, t.IsUPC12, t.IsTIF14, t.IsDatabar, t.IsIcon, t.IsDataMatrix, t.IsQRCode, t.IsPICode, t.IsERPData, t.IsLine };
                // Each kind flag is checked separately, so a key that matches two kinds or none
                // fails with its number in the message.
                Assert.True(kinds.Count(k => k) == 1, "key " + key);
                Assert.Equal(linear.Contains(key), t.IsBarCode);
                Assert.Equal(MetaData.SupportPICode.Contains(key), t.IsPICode);
            }
            Assert.False(new TagInfo { Key = MetaData.TAG_KEY_ERP_DATA_END }.IsERPData);
        }

        /// <summary>
        /// Arial is not installed here, so only its size, unit and style are checked.
        /// </summary>
        [Fact]
        public void FontSpecParsesPunctuationStylesAndMissingSize()
        {
            // The full-width semicolon separates the name. The full-width comma inside "9，5" acts
            // as the decimal point, giving 9.5 pt.
            Font comma = FontSpecParser.Parse("Arial；9，5pt");
            Assert.Equal((9.5f, GraphicsUnit.Point, FontStyle.Regular), (comma.Size, comma.Unit, comma.Style));

            // A "px" suffix selects Pixel units, and style words combine into Bold | Italic.
            Font styled = FontSpecParser.Parse("DejaVu Serif, 12px, Bold, Italic");
            Assert.Equal(("DejaVu Serif", 12f, GraphicsUnit.Pixel, FontStyle.Bold | FontStyle.Italic), (styled.Name, styled.Size, styled.Unit, styled.Style));

            // With no size, the system default size in points is used, and lower-case "italic" is
            // still recognised.
            Font noSize = FontSpecParser.Parse("DejaVu Sans，italic");
            Assert.Equal(("DejaVu Sans", SystemFonts.DefaultFont.Size, GraphicsUnit.Point, FontStyle.Italic), (noSize.Name, noSize.Size, noSize.Unit, noSize.Style));

            // A weight sets Bold and is not read as a size.
            Font weight = FontSpecParser.Parse("DejaVu Sans Mono, weight=650");
            Assert.Equal((SystemFonts.DefaultFont.Size, FontStyle.Bold), (weight.Size, weight.Style));

            // A spec of only whitespace is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => FontSpecParser.Parse(" "));
        }
    }
}
