using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// The key of each kind of TagInfo. A PI-code key is the AI number itself (SupportPICode),
        /// and an ERP-data key is TAG_KEY_ERP_DATA plus the index of its ERP label column. No key
        /// belongs to two kinds.
        /// </summary>
        public const int TAG_KEY_TEXT = 1;
        public const int TAG_KEY_EAN13 = 2;
        public const int TAG_KEY_CODE128 = 3;
        public const int TAG_KEY_UPC12 = 4;
        public const int TAG_KEY_ITF14 = 5;
        public const int TAG_KEY_DATABAR = 6;
        public const int TAG_KEY_ICON = 7;
        public const int TAG_KEY_DATAMATRIX = 8;
        public const int TAG_KEY_QRCODE = 9;
        public const int TAG_KEY_LINE = 12;
        public const int TAG_KEY_ERP_DATA = 1000;
        public const int TAG_KEY_ERP_DATA_END = 2000;

        public static bool IsTagKeyText(int key) { return key == TAG_KEY_TEXT; }
        /// <summary>
        /// Holds for every linear barcode: EAN13, Code128, UPC12, ITF14 and Databar.
        /// </summary>
        public static bool IsTagKeyBarcode(int key) { return key >= TAG_KEY_EAN13 && key <= TAG_KEY_DATABAR; }
        public static bool IsTagKeyEAN13(int key) { return key == TAG_KEY_EAN13; }
        public static bool IsTagKeyCode128(int key) { return key == TAG_KEY_CODE128; }
        public static bool IsTagKeyUPC12(int key) { return key == TAG_KEY_UPC12; }
        public static bool IsTagKeyITF14(int key) { return key == TAG_KEY_ITF14; }
        public static bool IsTagKeyDatabar(int key) { return key == TAG_KEY_DATABAR; }
        public static bool IsTagKeyIcon(int key) { return key == TAG_KEY_ICON; }
        public static bool IsTagKeyDataMatrix(int key) { return key == TAG_KEY_DATAMATRIX; }
        public static bool IsTagKeyQRCode(int key) { return key == TAG_KEY_QRCODE; }
        public static bool IsTagKeyPICode(int key) { return SupportPICode.Contains(key); }
        public static bool IsTagKeyERPData(int key) { return key >= TAG_KEY_ERP_DATA && key < TAG_KEY_ERP_DATA_END; }
        public static bool IsTagKeyLine(int key) { return key == TAG_KEY_LINE; }

        /// <summary>
        /// Turns and mirrors the drawing about the origin, which DataMatrixDrawable.Draw has moved
        /// to the label centre. MX mirrors the x axis and MY the y axis; the R90 forms turn first.
        /// </summary>
        public static void ApplyOrientTransform(Graphics g, TagInfoOrient_E orient)
        {
            switch (orient)
            {
                case TagInfoOrient_E.ENUM_R90:
                    g.RotateTransform(90);
                    break;
                case TagInfoOrient_E.ENUM_R180:
                    g.RotateTransform(180);
                    break;
                case TagInfoOrient_E.ENUM_R270:
                    g.RotateTransform(270);
                    break;
                case TagInfoOrient_E.ENUM_MX:
                    g.ScaleTransform(-1, 1);
                    break;
                case TagInfoOrient_E.ENUM_MY:
                    g.ScaleTransform(1, -1);
                    break;
                case TagInfoOrient_E.ENUM_MXR90:
                    g.RotateTransform(90);
                    g.ScaleTransform(-1, 1);
                    break;
                case TagInfoOrient_E.ENUM_MYR90:
                    g.RotateTransform(90);
                    g.ScaleTransform(1, -1);
                    break;
            }
        }

        /// <summary>
        /// Tabs, line breaks and backslashes in a field are written as \t, \n, \r and \\, so each
        /// TagInfo stays on one line.
        /// </summary>
        private static string _tagFieldEscape(string value)
        {
            return value == null ? "" : value.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string _tagFieldUnescape(string value)
        {
            if (value == "")
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            for (int idx = 0; idx < value.Length; idx++)
            {
                char c = value[idx];
                if (c == '\\' && idx + 1 < value.Length)
                {
                    c = value[++idx];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A spec FontSpecParser.Parse reads back: "Arial, 9.5pt, style=Bold, Italic".
        /// </summary>
        private static string _fontToSpec(Font font)
        {
            if (font == null)
            {
                return "";
            }
            string spec = font.Name + ", " + font.SizeInPoints.ToString(CultureInfo.InvariantCulture) + "pt";
            if (font.Style != FontStyle.Regular)
            {
                spec += ", style=" + font.Style.ToString();
            }
            return spec;
        }

        /// <summary>
        /// Plain text, tab separated. The first line holds the tag's width, height, DPI and
        /// background file; each further line is one TagInfo, its fields in the LABEL_*_IDX
        /// columns (DI_name and create_at left empty).
        /// </summary>
        public static bool SaveTagFile(Tag tag, string file)
        {
            try
            {
                using (StreamWriter F = new StreamWriter(file, false, Encoding.UTF8))
                {
                    F.WriteLine(tag.Size.Width + "\t" + tag.Size.Height + "\t" + tag.DPI + "\t" + _tagFieldEscape(tag.BGfile));
                    foreach (TagInfo info in tag.InfoList)
                    {
                        string[] cols = new string[LABEL_create_at_IDX + 1];
                        cols[LABEL_numKey_IDX] = info.Key.ToString();
                        cols[LABEL_origin_X_IDX] = info.Origin.X.ToString();
                        cols[LABEL_origin_Y_IDX] = info.Origin.Y.ToString();
                        cols[LABEL_size_IDX] = info.Size.ToString();
                        cols[LABEL_attribute_IDX] = _tagFieldEscape(info.Attribute);
                        cols[LABEL_extraAttribute_IDX] = _tagFieldEscape(info.ExtraAttribute);
                        cols[LABEL_font_IDX] = _fontToSpec(info.TxtFont);
                        cols[LABEL_orient_IDX] = ((int)info.Orient).ToString();
                        F.WriteLine(string.Join("\t", cols));
                    }
                }
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return false;
            }
            return true;
        }

        public static bool LoadTagFile(string file, out Tag tag)
        {
            tag = null;
            try
            {
                string[] lines = File.ReadAllLines(file, Encoding.UTF8);
                string[] head = lines[0].Split('\t');
                Tag loaded = new Tag();
                loaded.Size = new Size(int.Parse(head[0]), int.Parse(head[1]));
                loaded.DPI = int.Parse(head[2]);
                loaded.BGfile = _tagFieldUnescape(head[3]);
                foreach (string line in lines.Skip(1))
                {
                    string[] cols = line.Split('\t');
                    TagInfo info = new TagInfo();
                    info.Key = int.Parse(cols[LABEL_numKey_IDX]);
                    info.Origin = new Point(int.Parse(cols[LABEL_origin_X_IDX]), int.Parse(cols[LABEL_origin_Y_IDX]));
                    info.Size = int.Parse(cols[LABEL_size_IDX]);
                    info.Attribute = _tagFieldUnescape(cols[LABEL_attribute_IDX]);
                    info.ExtraAttribute = _tagFieldUnescape(cols[LABEL_extraAttribute_IDX]);
                    info.TxtFont = cols[LABEL_font_IDX] == "" ? null : FontSpecParser.Parse(cols[LABEL_font_IDX]);
                    info.Orient = (TagInfoOrient_E)int.Parse(cols[LABEL_orient_IDX]);
                    loaded.InfoList.Add(info);
                }
                tag = loaded;
            }
            catch (Exception exception)
            {
                _cnMsg = exception.ToString();
                return false;
            }
            return true;
        }
    }
}
