/*
 * Turns a free-form font description into a System.Drawing Font. Parse rewrites full-width
 * punctuation and comma-decimal numbers into ASCII invariant form, then tries the standard
 * FontConverter and keeps its result when that result has a family. Otherwise ParseManually splits
 * the text into a family and tokens and resolves the family through aliases and installed fonts.
 * It then reads size, unit and style from the tokens separately, each with its own default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Globalization;

using System.Drawing;    // 只用 Font/FontFamily/FontStyle/…

namespace UDI_API
{
    public static class FontSpecParser
    {
        public static Font Parse(string input, float dpi = 96f)
        {
            if (string.IsNullOrWhiteSpace(input))
                throw new ArgumentException("Font spec is empty.", nameof(input));

            string s = NormalizePunctuation(input);
            // Numbers are normalised before anything splits on commas, so a decimal comma as in
            // 9,5 becomes 9.5 instead of two tokens.
            s = NormalizeNumbersToInvariant(s);

            // 先嘗試 InvariantCulture 解析（對一般字型最全）
            var conv = TypeDescriptor.GetConverter(typeof(Font));
            try
            {
                // The invariant list separator is a comma, so semicolons are swapped for this
                // attempt only; a converter exception or a result without a FontFamily falls
                // through to the manual parse.
                string tmp = s.Replace(';', ',');
                var f = (Font)conv.ConvertFromInvariantString(tmp);
                if (IsUsable(f)) return f;
            }
            catch { /* fallback */ }

            // 手動解析
            return ParseManually(s, dpi);
        }

        private static Font ParseManually(string input, float dpi)
        {
            var parts = SplitParts(input);
            string family = ResolveFamilyName(parts.Count > 0 ? parts[0].Trim() : string.Empty);

            float size;
            GraphicsUnit unit;
            // No number in the spec means the system default font size, taken as points.
            if (!TryExtractSizeAndUnit(parts, out size, out unit))
            {
                size = SystemFonts.DefaultFont.Size;
                unit = GraphicsUnit.Point;
            }

            FontStyle style = ExtractStyle(parts);

            // A family the constructor rejects is retried as generic sans-serif with the same
            // size, style and unit; that second call is not guarded.
            try { return new Font(family, size, style, unit); }
            catch { return new Font(FontFamily.GenericSansSerif, size, style, unit); }
        }

        private static bool IsUsable(Font f) => f != null && f.FontFamily != null;

        /// <summary>
        /// Later regexes and splits look only for ASCII, so the full-width comma, semicolon, colon
        /// and full stop and the no-break space are mapped first.
        /// </summary>
        private static string NormalizePunctuation(string s)
            => s.Replace('，', ',')
                .Replace('；', ';')
                .Replace('：', ':')
                .Replace('．', '.')
                .Replace('\u00A0', ' ')
                .Trim();

        /// <summary>把所有數字轉成以 . 做小數點的格式 (InvariantCulture)。</summary>
        private static string NormalizeNumbersToInvariant(string s)
        {
            // 1,234,567.89 / 1.234.567,89 / 9,9 / 0,50 / 12.5 都能吃
            return Regex.Replace(
                s,
                @"\d{1,3}(?:[.,]\d{3})*(?:[.,]\d+)?|\d+(?:[.,]\d+)", // 後半支援小數 "0,50" / "9.9"
                m => NormalizeOneNumber(m.Value));
        }

        /// <summary>
        /// Whichever of '.' and ',' comes last is the decimal point and the other separators are
        /// dropped: 1.234,56 and 1,234.56 both give 1234.56, while 1,234 gives 1.234 because its
        /// only comma is the last one.
        /// </summary>
        private static string NormalizeOneNumber(string num)
        {
            int lastDot = num.LastIndexOf('.');
            int lastComma = num.LastIndexOf(',');

            // 都沒有 → 直接回
            if (lastDot == -1 && lastComma == -1) return num;

            // 以「最後出現者」當作小數點，另一個視為千分位分隔
            if (lastDot > lastComma)
                return num.Replace(",", "");               // 1,234.56 → 1234.56
            else
                return num.Replace(".", "").Replace(',', '.'); // 1.234,56 → 1234.56 / 0,50 → 0.50
        }

        /// <summary>
        /// Text before the first comma stays whole as the family, so names with spaces survive, and
        /// the rest is broken on commas and spaces: "Arial Black, 12pt, style=Bold" gives [Arial
        /// Black, 12pt, style=Bold]. Without a comma the whole text is the only entry.
        /// </summary>
        private static List<string> SplitParts(string s)
        {
            string t = s.Replace(';', ',');
            int firstComma = t.IndexOf(',');
            if (firstComma >= 0)
            {
                string family = t.Substring(0, firstComma).Trim();
                var rest = t.Substring(firstComma + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .SelectMany(p => p.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            .Select(p => p.Trim())
                            .Where(p => !string.IsNullOrWhiteSpace(p))
                            .ToList();
                var list = new List<string> { family };
                list.AddRange(rest);
                return list;
            }
            return new List<string> { t.Trim() };
        }

        // ---- family alias ----
        private static readonly Dictionary<string, string> FamilyAliases =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "微軟正黑體","Microsoft JhengHei" },
                { "新細明體","PMingLiU" },
                { "細明體","MingLiU" },
                { "標楷體","DFKai-SB" },
                { "宋體","SimSun" },
                { "新宋體","NSimSun" },
                { "黑體","SimHei" },
                { "楷體","KaiTi" },
                { "仿宋","FangSong" },
                { "雅黑","Microsoft YaHei" },
                { "思源黑體","Noto Sans CJK TC" },
                { "思源宋體","Noto Serif CJK TC" },
            };

        /// <summary>
        /// Blank input gives the system default family. After the alias map, installed families are
        /// matched case-insensitively by name or by their localized names for the listed languages,
        /// and a match returns the installed spelling; a language whose GetName throws is skipped.
        /// </summary>
        private static string ResolveFamilyName(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw)) return SystemFonts.DefaultFont.FontFamily.Name;

            if (FamilyAliases.TryGetValue(raw, out var alias)) raw = alias;

            // 收集常見語系，把本地化名也試一次（Windows 某些版本中有用）
            int[] langCodes = { 0x0409, 0x0404 /* zh-TW */, 0x0804 /* zh-CN */, 0x0411 /* ja */, 0x0412 /* ko */ };
            foreach (var ff in FontFamily.Families)
            {
                if (ff.Name.Equals(raw, StringComparison.OrdinalIgnoreCase)) return ff.Name;
                foreach (var lang in langCodes)
                {
                    string loc;
                    try { loc = ff.GetName(lang); } catch { continue; }
                    if (!string.IsNullOrEmpty(loc) &&
                        loc.Equals(raw, StringComparison.OrdinalIgnoreCase))
                        return ff.Name;
                }
            }

            if (FamilyAliases.TryGetValue(raw, out var alias2)) return alias2; // 沒安裝就丟給 .NET fallback
            return raw;
        }

        // ---- 字級 & 單位 ----
        private static bool TryExtractSizeAndUnit(List<string> parts, out float size, out GraphicsUnit unit)
        {
            // The family is part of the joined text. A size= or fontsize= value wins; otherwise
            // the first number not right after a letter, '=', digit or '.' is used, which keeps
            // weight=700 or h2 from being read as a size.
            size = 0f; unit = GraphicsUnit.Point;
            string text = string.Join(" ", parts.ToArray()); // 相容 .NET 3.5：先轉陣列

            // 例如: size=12pt 或 12pt 或 9.5 px
            var m = Regex.Match(text, @"(?:\bsize|\bfontsize)\s*=\s*(?<num>\d+(?:\.\d+)?)\s*(?<unit>pt|px|in|mm|cm)?", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                m = Regex.Match(text, @"(?<![A-Za-z=\d.])(?<num>\d+(?:\.\d+)?)\s*(?<unit>pt|px|in|mm|cm)?\b", RegexOptions.IgnoreCase);
            }
            if (!m.Success) return false;

            float v;
            if (!float.TryParse(m.Groups["num"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return false;

            string u = m.Groups["unit"].Success ? m.Groups["unit"].Value.ToLowerInvariant() : "pt";

            // No GraphicsUnit exists for centimetres, so cm becomes millimetres: 1.5cm gives 15
            // Millimeter. A missing unit means points.
            if (u == "pt") { size = v; unit = GraphicsUnit.Point; }
            else if (u == "px") { size = v; unit = GraphicsUnit.Pixel; }
            else if (u == "in") { size = v; unit = GraphicsUnit.Inch; }
            else if (u == "mm") { size = v; unit = GraphicsUnit.Millimeter; }
            else if (u == "cm") { size = v * 10f; unit = GraphicsUnit.Millimeter; }
            else { size = v; unit = GraphicsUnit.Point; }

            return true;
        }

        // ---- 樣式 ----
        private static FontStyle ExtractStyle(List<string> parts)
        {
            // Flags from a style= list, from tokens that are exactly a style word, and from a
            // three-digit weight= or w= of 600 or more (Bold) are OR-ed together, so repeats do no
            // harm.
            FontStyle style = FontStyle.Regular;
            string text = string.Join(" ", parts.ToArray()); // 相容 .NET 3.5

            // The capture runs over letters, commas and spaces, so "style=Bold, Italic 12" yields
            // Bold and Italic; other words it sweeps up match no case below and are ignored.
            var m = Regex.Match(text, @"style\s*=\s*([A-Za-z,\s]+)", RegexOptions.IgnoreCase);
            var modTokens = new List<string>();
            if (m.Success)
            {
                var grp = m.Groups[1].Value;
                modTokens.AddRange(grp.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));    // style=Bold,Italic
            }

            foreach (var p in parts)
                if (Regex.IsMatch(p, @"^(bold|italic|underline|strikeout|regular|oblique)$", RegexOptions.IgnoreCase))
                    modTokens.Add(p);

            // *不處理* weight=bold / weight=normal（依需求先忽略）
            var w = Regex.Match(text, @"(?:\bweight|\bw)\s*=\s*(\d{3})", RegexOptions.IgnoreCase);
            if (w.Success)
            {
                int wv;
                if (int.TryParse(w.Groups[1].Value, out wv) && wv >= 600)
                    modTokens.Add("Bold");
            }

            // oblique maps to Italic; regular and unknown words add nothing, leaving Regular only
            // when no flag was set.
            foreach (var mod in modTokens)
            {
                var m2 = mod.ToLowerInvariant();
                if (m2 == "bold") style |= FontStyle.Bold;
                else if (m2 == "italic" || m2 == "oblique") style |= FontStyle.Italic;
                else if (m2 == "underline") style |= FontStyle.Underline;
                else if (m2 == "strikeout") style |= FontStyle.Strikeout; // <- WinForms 用 Strikeout
                else if (m2 == "regular") { /* ignore */ }
            }

            return style;
        }
    }
}
