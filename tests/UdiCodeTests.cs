/*
 * Exercises the static UDI helpers in MetaData and the record types built on them, using fixed
 * codes with known answers. Covers splitting a GS1 code into its DI and PI parts and back, date
 * and text conversions, check digits and field names per language. Also covers sample codes,
 * serial ranges and their expansion by SubmitListIter, and the count rules of two StockRecord
 * types.
 */
using System;
using System.Collections.Generic;
using UDI_API;
using Xunit;

namespace UDI.Tests
{
    public class UdiCodeTests
    {
        /// <summary>
        /// DI (01) followed by four PI fields in this order: (11) date as YYMMDD, (17) date as
        /// YYMMDD, (10) lot and (21) serial.
        /// </summary>
        const string Full = "(01)04712345678903(11)240131(17)260630(10)LOT7(21)SN000123";

        [Fact]
        public void FullCodeSplitsIntoFieldsAndFormatsBack()
        {
            Assert.True(MetaData.CheckUDI(Full));
            // A code must begin with (01) to be accepted.
            Assert.False(MetaData.CheckUDI("(02)04712345678903"));
            Assert.Equal("(01)04712345678903", MetaData.UDItoDI(Full));
            string pi = MetaData.UDItoPI(Full);
            Assert.Equal("(11)240131(17)260630(10)LOT7(21)SN000123", pi);
            // A DI with no PI fields gives null, not an empty string.
            Assert.Null(MetaData.UDItoPI("(01)04712345678903"));

            List<KeyValuePair<int, string>> codes = MetaData.UDItoCodeList(Full);
            Assert.Equal(new[] { 1, 11, 17, 10, 21 }, codes.ConvertAll(c => c.Key));
            Assert.Equal("SN000123", codes[4].Value);

            // The field index is zero-based and counts only the PI part: index 2 picks (10) LOT7,
            // and index 4 is past the last of the four fields, so the call returns false.
            Assert.True(MetaData.PItoField(pi, 2, out int code, out string value));
            Assert.Equal(10, code);
            Assert.Equal("LOT7", value);
            Assert.False(MetaData.PItoField(pi, 4, out code, out value));

            // Dates are six YYMMDD digits, so 240131 is 31 January 2024. A short string gives
            // DateTime.MinValue, and PIDateStringFormat returns text it cannot parse unchanged.
            Assert.Equal(new DateTime(2024, 1, 31), MetaData.PIDateStringToDate("240131"));
            Assert.Equal(DateTime.MinValue, MetaData.PIDateStringToDate("2401"));
            Assert.Equal("2026-06-30", MetaData.PIDateStringFormat("260630", "yyyy-MM-dd"));
            Assert.Equal("bad", MetaData.PIDateStringFormat("bad"));
            Assert.Equal("2024/01/31", MetaData.DateToString(new DateTime(2024, 1, 31)));
            // A doubled slash is accepted, but 30 February gives DateTime.MinValue instead of
            // throwing.
            Assert.Equal(new DateTime(2024, 1, 31), MetaData.StringToDate("2024//01/31"));
            Assert.Equal(DateTime.MinValue, MetaData.StringToDate("2024/02/30"));
            Assert.Equal("07:05:09", MetaData.TimeToString(new DateTime(2024, 1, 1, 7, 5, 9)));

            // The serial SN000123 becomes the number 123.
            Assert.Equal(123, MetaData.UDItoSerial(Full, new TagInfo()));
            // (01) and (10) are dropped, the lot follows the 14 GTIN digits, and the rest of the
            // code from (21) stays as it is.
            Assert.Equal("04712345678903LOT7(21)SN000123", MetaData.UDItoLGTIN(Full));
            // 24 hex characters, which is the 96 bits of an SGTIN-96.
            Assert.Equal(24, MetaData.UDItoSGTIN(Full, 123).Length);
            // Item reference 678 keeps its bits whatever the serial.
            Assert.Equal("302F4C037790A98000001141", MetaData.UDItoSGTIN("(01)08850123456787(10)LT2025B(21)QZ004417", 4417));
        }

        [Fact]
        public void CheckDigitAndNames()
        {
            // The expected values match the GS1 mod-10 check digit of the first 13 digits. For
            // 0471234567891, weights 3,1,3,… from the right give a sum of 113, so the digit is 10
            // − 3 = 7. Input that is too short gives -1.
            Assert.Equal(1, MetaData.SolveDIChecksum("1234567890123"));
            Assert.Equal(7, MetaData.SolveDIChecksum("04712345678917"));
            Assert.Equal(-1, MetaData.SolveDIChecksum("123"));
            // PICodeToString puts the code in brackets before the name, while CodeToString gives
            // the bare name; an unlisted code such as 99 still yields a name.
            Assert.Equal("(17)Expiration Date", MetaData.PICodeToString(17, "en"));
            Assert.Equal("有效期限", MetaData.CodeToString(17, "zh-Hant"));
            Assert.Equal("序号", MetaData.PICodeNameArray("zh-Hans")[MetaData.PICodeToSupportIndex(21)]);
            Assert.Equal("Batch or Lot Number", MetaData.CodeToString(99, "en"));
        }

        [Fact]
        public void SampleCodeFollowsThePackageDetails()
        {
            PackageNode package = new PackageNode { DI = "(01)04712345678903", detailList = new List<KeyValuePair<int, string>> {
                new KeyValuePair<int, string>(10, "X..20"), new KeyValuePair<int, string>(30, "N8"), new KeyValuePair<int, string>(21, "X..20") } };
            // Each detail is filled according to its format: X..20 gives ABC1234 for a lot and
            // XXX000001 for a serial, and N8 gives eight digits. A null package falls back to a
            // fixed DI followed by (11).
            Assert.Equal("(01)04712345678903(10)ABC1234(30)12345678(21)XXX000001", MetaData.GetSampleUDI(package));
            Assert.StartsWith("(01)12345678901234(11)", MetaData.GetSampleUDI(null));
        }

        [Fact]
        public void RangesAndRuns()
        {
            // The range end is start + count − 1, padded to the width of the variable: 000001 + 5
            // − 1 = 000005 and 098 + 5 − 1 = 102. The end goes before any later field such as
            // (17). With no variable, the count is appended after ^.
            Assert.Equal("(01)04712345678903(21)XXX000001 ~ 000005", MetaData.FormMultiUDI("(01)04712345678903(21)XXX000001", "000001", 5));
            Assert.Equal("(01)04712345678903(21)A098 ~ 102(17)260630", MetaData.FormMultiUDI("(01)04712345678903(21)A098(17)260630", "098", 5));
            Assert.Equal("(01)04712345678903 ^ 3", MetaData.FormMultiUDI("(01)04712345678903", "", 3));
            // Without a (21) serial, the variable digits end the code.
            Assert.Equal("(01)04712345678903(17)260630(10)L098 ~ 100", MetaData.FormMultiUDI("(01)04712345678903(17)260630(10)L098", "098", 3));

            // Serial AB0100 splits into the constant AB and a variable as wide as Variable, 0100.
            // The range runs from 0098 to 0098 + 5 − 1 = 0102, and the start code puts 0098 in the
            // serial's place.
            SubmitRecord rec = new SubmitRecord { UDI = "(01)04712345678903(21)AB0100(17)260630", Variable = "0098", Count = 5 };
            Assert.Equal(98, rec.GetStart());
            Assert.Equal(3, rec.GetIndex());
            Assert.Equal("AB", rec.GetSerialConsant());
            Assert.Equal("0100", rec.GetSerialVariable());
            Assert.Equal("(01)04712345678903(21)AB0098(17)260630", rec.GetSerialStartUDI());
            Assert.Equal("0102", rec.GetSerialEndVariable());
            // A code without a serial gives -1.
            Assert.Equal(-1, new SubmitRecord { UDI = "x", Count = 1, Variable = "1" }.GetStart());

            List<SubmitRecord> list = new List<SubmitRecord> {
                new SubmitRecord { UDI = "(01)04712345678903(250)PO0007(21)S0098", Variable = "0098", Count = 3 },
                new SubmitRecord { UDI = "(01)04712345678903(10)L1", Count = 2 },
            };
            // With the second argument false, the Count 3 record expands to three codes ending at
            // serial S0100, and the Count 2 record with no Variable yields its code once.
            SubmitListIter iter = new SubmitListIter(list, false);
            List<string> codes = new List<string>();
            string udi;
            while ((udi = iter.NextUDI(out _)) != null)
            {
                codes.Add(udi);
            }
            Assert.Equal(new[] {
                "(01)04712345678903(250)PO0007(21)S0098",
                "(01)04712345678903(250)PO0008(21)S0099",
                "(01)04712345678903(250)PO0009(21)S0100",
                "(01)04712345678903(10)L1" }, codes);

            // With true, the same record yields two codes, the second being its own UDI, and
            // CurrCount is 1 after it.
            iter = new SubmitListIter(list.GetRange(1, 1), true);
            Assert.NotNull(iter.NextUDI(out _));
            Assert.Equal("(01)04712345678903(10)L1", iter.NextUDI(out _));
            Assert.Equal(1, iter.CurrCount());
            Assert.Null(iter.NextUDI(out _));
        }

        [Fact]
        public void StockCountsInBothParts()
        {
            DateTime day = new DateTime(2024, 1, 1);
            // For this StockRecord, Count 0 counts as one item, and a record with both StockIn and
            // StockOut set gives a negative count. The in-count stays 0 until StockIn is set.
            Assert.Equal(1, new StockRecord { Count = 0 }.SolveCount());
            Assert.Equal(-5, new StockRecord { Count = 5, StockIn = day, StockOut = day }.SolveCount());
            Assert.Equal(0u, new StockRecord { Count = 5 }.SolveInCount());
            Assert.Equal(5u, new StockRecord { Count = 5, StockIn = day }.SolveInCount());
            Assert.Equal(1u, new StockRecord { Count = 0, StockOut = day }.SolveOutCount());

            // UDI_Station.StockRecord works differently: Count 0 with StockOut gives 0. Without
            // dates, the whole Count is in stock and nothing is out, and Count 0 counts one item
            // in.
            Assert.Equal(0, new UDI_Station.StockRecord { Count = 0, StockOut = day }.SolveCount());
            Assert.Equal(12, new UDI_Station.StockRecord { Count = 12 }.SolveCount());
            Assert.Equal(1u, new UDI_Station.StockRecord { Count = 0 }.SolveInCount());
            Assert.Equal(0u, new UDI_Station.StockRecord { Count = 7 }.SolveOutCount());
        }
    }
}
