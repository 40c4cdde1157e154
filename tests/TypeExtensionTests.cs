/*
 * Covers the remaining helpers of Infra.TypeExtension: BindingList replacement, date, decimal and
 * integer helpers, and month names and month-year values. It also covers string utilities,
 * byte-array and stream conversions, NameValueCollection flattening and XML child lookup. D
 * shortens date building for the many calendar asserts. Tests that depend on number or date text
 * run inside a PtBr scope, and a few asserts sit after that scope so they run without it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Infra.TypeExtension;
using Xunit;

namespace Tests
{
    public partial class TypeExtensionTests
    {
        static DateTime D(int y, int m, int d) => new DateTime(y, m, d);

        [Fact]
        public void BindingListExtension_Replace()
        {
            var lista = new BindingList<int> { 1, 2 };
            var eventos = 0;
            lista.ListChanged += (s, e) => eventos++;
            // The contents are swapped with a single ListChanged event, and RaiseListChangedEvents
            // is true afterwards. When events are already off, no event is raised.
            lista.Replace(new[] { 7, 8, 9 });
            Assert.Equal(new[] { 7, 8, 9 }, lista);
            Assert.Equal(1, eventos);
            Assert.True(lista.RaiseListChangedEvents);
            lista.RaiseListChangedEvents = false;
            lista.Replace(new[] { 1 });
            Assert.Equal(1, eventos);
        }

        [Fact]
        public void DateTimeExtension_Dias()
        {
            Assert.Equal("5 de Março de 2024", D(2024, 3, 5).ToStringWithMonthName());
            Assert.True(D(2024, 3, 9).IsSabado());
            Assert.True(D(2024, 3, 10).IsDomingo());
            Assert.False(D(2024, 3, 8).IsSabadoOuDomingo());
            // The clock time stays at hour 10 and only Kind becomes Utc. The nullable overload
            // passes null through.
            var utc = new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Local).ToUtc();
            Assert.Equal(DateTimeKind.Utc, utc.Kind);
            Assert.Equal(10, utc.Hour);
            Assert.Null(((DateTime?)null).ToUtc());
            Assert.Equal(DateTimeKind.Utc, ((DateTime?)D(2024, 3, 5)).ToUtc().Value.Kind);
            // In March 2024 the 9th is a Saturday and the 10th a Sunday. So the next working day
            // from the 9th is Monday the 11th, and the previous one from the 10th is Friday the
            // 8th. A weekday is kept.
            Assert.Equal(D(2024, 3, 11), D(2024, 3, 9).ProximoDiaUtil());
            Assert.Equal(D(2024, 3, 8), D(2024, 3, 10).DiaUtilAnterior());
            Assert.Equal(D(2024, 3, 6), D(2024, 3, 6).DiaUtilAnterior());
        }

        [Fact]
        public void DecimalExtension_RoundToHalfPoint()
        {
            // Values snap to a half: 2.30 becomes 2.5 and 2.80 becomes 3. The exact quarters 2.25
            // and 2.75 go down to 2 and 2.5, and -2.8 gives -2.
            Assert.Equal(2m, 2.25m.RoundToHalfPoint());
            Assert.Equal(2.5m, 2.30m.RoundToHalfPoint());
            Assert.Equal(2.5m, 2.75m.RoundToHalfPoint());
            Assert.Equal(3m, 2.80m.RoundToHalfPoint());
            Assert.Equal(-2m, (-2.8m).RoundToHalfPoint());
        }

        [Fact]
        public void EnumerableExtension_ToSeparatedString()
        {
            // Empty strings are skipped and the default separator is a comma. Empty or null input
            // gives null, and non-string items are joined by their text.
            Assert.Equal("a;b", new[] { "", "a", "b" }.ToSeparatedString(";"));
            Assert.Equal("a,b", new[] { "a", "b" }.ToSeparatedString());
            Assert.Null(new string[0].ToSeparatedString());
            Assert.Null(((IEnumerable<string>)null).ToSeparatedString(";"));
            Assert.Equal("1,2,3", new[] { 1, 2, 3 }.ToSeparatedString());
            Assert.Equal("1 | 2", new[] { 1, 2 }.ToSeparatedString(" | "));
        }

        [Fact]
        public void IntExtension_Paridade()
        {
            // Negative odd numbers count as odd, and 0 is not odd.
            Assert.True(4.IsEven());
            Assert.True((-3).IsOdd());
            Assert.False(0.IsOdd());
        }

        [Fact]
        public void ListExtension_SplitELastIndex()
        {
            // 1 to 10 split by 4 gives chunks of 4, 4 and 2, the last holding 9 and 10. LastIndex
            // is Count - 1, and -1 for an empty or null list.
            var blocos = Enumerable.Range(1, 10).ToList().Split(4).ToList();
            Assert.Equal(new[] { 4, 4, 2 }, blocos.Select(b => b.Count));
            Assert.Equal(new[] { 9, 10 }, blocos[2]);
            Assert.Equal(1, new List<string> { "a", "b" }.LastIndex());
            Assert.Equal(-1, new List<string>().LastIndex());
            Assert.Equal(-1, ((List<int>)null).LastIndex());
        }

        [Fact]
        public void Locale_Formatos()
        {
            // NumberFormat groups with dots and uses a decimal comma, and UsCultureInfo does the
            // reverse.
            Assert.Equal("1.234,50", 1234.5m.ToString("N2", Locale.NumberFormat));
            Assert.Equal("1,234.50", 1234.5m.ToString("N2", Locale.UsCultureInfo));
        }

        [Fact]
        public void MyDate_Conversoes()
        {
            using (new PtBr())
            {
                // Parse gives DateTime.MinValue on failure, where ParseNull gives null. February
                // 31 is not a valid date.
                Assert.Equal(D(2024, 3, 5), MyDate.Parse("05/03/2024"));
                Assert.Equal(DateTime.MinValue, MyDate.Parse("x"));
                Assert.Null(MyDate.ParseNull("x"));
                Assert.False(MyDate.IsValidDate("31/02/2024"));
                // Eight digits are read as ddMMyyyy, and a slashed date also works. The nullable
                // form gives null for blank or impossible input such as 99999999.
                Assert.Equal(D(2024, 3, 5), MyDate.FormatAndParse("05032024"));
                Assert.Equal(D(2024, 3, 5), MyDate.FormatAndParse("05/03/2024"));
                Assert.Null(MyDate.FormatAndParseNull(" "));
                Assert.Null(MyDate.FormatAndParseNull("99999999"));
                Assert.Equal("05/03/2024", MyDate.ParseAndFormat("05032024"));
                Assert.Equal("", MyDate.ParseAndFormat("xx"));
                Assert.Equal("", MyDate.ParseAndFormat(null));
                // The day is limited to the month's length, so 31 in February 2024 gives the 29th.
                // Month 13 throws an ArgumentException subtype.
                Assert.Equal(D(2024, 2, 29), MyDate.GetNewDate(31, 2, 2024));
                Assert.Equal(D(2023, 2, 10), MyDate.GetNewDate(10, 2, 2023));
                Assert.ThrowsAny<ArgumentException>(() => MyDate.GetNewDate(1, 13, 2024));
                // ToDateTime falls back to MinValue and ToTimeSpan to Zero for null or text. A
                // DateTime gives its time of day.
                Assert.Equal(DateTime.MinValue, MyDate.ToDateTime(null));
                Assert.Equal(DateTime.MinValue, MyDate.ToDateTime("x"));
                Assert.Equal(D(2024, 3, 5), MyDate.ToDateTime("05/03/2024"));
                Assert.Equal(TimeSpan.Zero, MyDate.ToTimeSpan(null));
                Assert.Equal(TimeSpan.Zero, MyDate.ToTimeSpan("x"));
                Assert.Equal(new TimeSpan(10, 20, 0), MyDate.ToTimeSpan(new DateTime(2024, 3, 5, 10, 20, 0)));
            }
            // These run outside the PtBr scope, and empty or unreadable text gives null.
            Assert.Equal(D(2024, 3, 5), MyDate.FromString("05/03/2024"));
            Assert.Null(MyDate.FromString(""));
            Assert.Null(MyDate.FromString("x"));
        }

        [Fact]
        public void MyDate_Calendario()
        {
            var d = D(2024, 3, 5);
            Assert.Equal(D(2024, 2, 29), MyDate.UltimoDiaDoMes(2, 2024));
            // Bounds are inclusive and a null bound is open, but with both bounds null the result
            // is false.
            Assert.True(MyDate.Between(d, d, null));
            Assert.True(MyDate.Between(d, null, d));
            Assert.False(MyDate.Between(d, d.AddDays(-1), null));
            Assert.False(MyDate.Between(d, null, null));
            Assert.True(MyDate.Between(d, d, d));
            Assert.False(MyDate.Between(d, d.AddDays(1), d.AddDays(2)));
            // With Sunday as first day, Saturday 1 January 2022 is week 1 and Sunday 2 January
            // starts week 2.
            Assert.Equal(1, MyDate.SemanaDoAno(D(2022, 1, 1), DayOfWeek.Sunday));
            Assert.Equal(2, MyDate.SemanaDoAno(D(2022, 1, 2), DayOfWeek.Sunday));
            // March 30 and 31, 2024 fall on a weekend, so the last working day is Friday the 29th.
            // UltimoDiaUtil keeps the time of day when moving a Sunday back to Friday.
            Assert.Equal(D(2024, 3, 29), MyDate.UltimoDiaUtilDoMes(3, 2024));
            var domingo = new DateTime(2024, 3, 10, 10, 0, 0);
            Assert.Equal(new DateTime(2024, 3, 8, 10, 0, 0), MyDate.UltimoDiaUtil(domingo));
            Assert.Equal(D(2024, 3, 8), MyDate.DiaUtilAnterior(D(2024, 3, 9)));
            Assert.Equal(D(2024, 3, 11), MyDate.ProximoDiaUtil(D(2024, 3, 9)));
            Assert.Equal(d, MyDate.ProximoDiaUtil(d));
            // Only whole days count, so 36 hours gives 1. An earlier second date gives 0, not a
            // negative value.
            Assert.Equal(1, MyDate.DiferencaEmDias(d, d.AddHours(36)));
            Assert.Equal(0, MyDate.DiferencaEmDias(d, d.AddDays(-3)));
            // Months are counted with both ends included: January 31 to March 1 is 3, a single
            // date is 1, and November 2023 to December 2024 is 14. An earlier end or a MinValue
            // start gives 0.
            Assert.Equal(3, MyDate.DiferencaEmMeses(D(2024, 1, 31), D(2024, 3, 1)));
            Assert.Equal(1, MyDate.DiferencaEmMeses(d, d));
            Assert.Equal(14, MyDate.DiferencaEmMeses(D(2023, 11, 30), D(2024, 12, 1)));
            Assert.Equal(0, MyDate.DiferencaEmMeses(d, D(2024, 1, 1)));
            Assert.Equal(0, MyDate.DiferencaEmMeses(DateTime.MinValue, d));
            // The difference is the same whichever date comes first.
            Assert.Equal(3, MyDate.DiferencaAbsolutaEmDias(d.AddDays(3), d));
            Assert.Equal(3, MyDate.DiferencaAbsolutaEmDias(d, d.AddDays(3)));
            // Max gives null when both are null, and with one null side, Max and Min return the
            // other.
            Assert.Null(MyDate.Max(null, null));
            Assert.Equal(d, MyDate.Max(null, d));
            Assert.Equal(d, MyDate.Max(d, null));
            Assert.Equal(d, MyDate.Max(d.AddDays(-1), d));
            Assert.Equal(d, MyDate.Min(null, (DateTime?)d));
            Assert.Equal(d, MyDate.Min((DateTime?)d, null));
            Assert.Equal(d, MyDate.Min((DateTime?)d.AddDays(1), d));
            Assert.Equal(d, MyDate.Min(d, d.AddDays(1)));
            // The third argument counts months after the base date, and the calls without it land
            // in the following month. The day is limited to the target month: 31 gives February 29
            // in 2024 and February 28 in 2023 with 0 months. Day 5 three months after November
            // 2024 is 5 February 2025.
            Assert.Equal(D(2024, 2, 29), MyDate.ProximoVencimento(31, D(2024, 1, 15)));
            Assert.Equal(D(2024, 2, 10), MyDate.ProximoVencimento(10, D(2024, 1, 31)));
            Assert.Equal(D(2023, 2, 28), MyDate.ProximoVencimento(31, D(2023, 2, 10), 0));
            Assert.Equal(D(2025, 2, 5), MyDate.ProximoVencimento(5, D(2024, 11, 20), 3));
        }

        [Fact]
        public void MyDate_DiasUteisEQuinzenas()
        {
            // These helpers are instance members, so a MyDate is created.
            var md = new MyDate();
            // From Saturday the 9th, six working days are the 11th to 15th and then Monday the
            // 18th. Adding 0 returns the start date even on a Saturday.
            Assert.Equal(D(2024, 3, 11), md.AdicionaDiasUteis(D(2024, 3, 8), 1));
            Assert.Equal(D(2024, 3, 18), md.AdicionaDiasUteis(D(2024, 3, 9), 6));
            Assert.Equal(D(2024, 3, 9), md.AdicionaDiasUteis(D(2024, 3, 9), 0));
            Assert.False(md.IsDiaUtil(D(2024, 3, 9)));
            Assert.True(md.IsDiaUtil(D(2024, 3, 8)));
            // June 1 and 2, 2024 are a weekend, so working day 1 is the 3rd. Working day 6 is the
            // 10th, after the 3rd to 7th.
            Assert.Equal(D(2024, 6, 3), md.DiaUtil(1, 6, 2024));
            Assert.Equal(D(2024, 6, 10), md.DiaUtil(6, 6, 2024));
            // Weeks run Monday to Sunday, and the time of day is dropped.
            Assert.Equal(D(2024, 3, 4), md.AjustaParaInicioDaSemana(new DateTime(2024, 3, 10, 15, 0, 0)));
            Assert.Equal(D(2024, 3, 10), md.AjustaParaFimDaSemana(D(2024, 3, 4)));
            // Day 16 starts the second half of the month and day 15 ends the first. The next half
            // after December 31 is January 1. A second half ends on the month's last day, February
            // 29 in 2024.
            Assert.Equal(D(2024, 3, 16), md.AjustaParaInicioDaQuinzena(D(2024, 3, 16)));
            Assert.Equal(D(2024, 3, 1), md.AjustaParaInicioDaQuinzena(D(2024, 3, 15)));
            Assert.Equal(D(2024, 3, 16), md.AjustaParaInicioDaProximaQuinzena(D(2024, 3, 15)));
            Assert.Equal(D(2025, 1, 1), md.AjustaParaInicioDaProximaQuinzena(D(2024, 12, 31)));
            Assert.Equal(D(2024, 2, 15), md.AjustaParaFimDaQuinzena(D(2024, 2, 3)));
            Assert.Equal(D(2024, 2, 29), md.AjustaParaFimDaQuinzena(D(2024, 2, 16)));
        }

        [Fact]
        public void MyDecimal_ConversoesEFormatos()
        {
            using (new PtBr())
            {
                // With UsCultureInfo, "-2,5" gives -25 because the comma groups digits there. A
                // currency prefix gives 0.
                Assert.Equal(1234.56m, MyDecimal.Parse("1.234,56"));
                Assert.Equal(-25m, MyDecimal.Parse("-2,5", Locale.UsCultureInfo));
                Assert.Equal(0m, MyDecimal.Parse("R$ 1,00"));
                Assert.Equal(-1.5m, MyDecimal.ParseNull("-1,5"));
                Assert.Null(MyDecimal.ParseNull("1e3"));
                // FromStringToNullable gives 0 for null but null for unreadable text.
                Assert.Equal(2.5m, MyDecimal.FromString("2,5"));
                Assert.Equal(0m, MyDecimal.FromString("x"));
                Assert.Equal(0m, MyDecimal.FromStringToNullable(null));
                Assert.Null(MyDecimal.FromStringToNullable("x"));
                // Formatting gives two decimals with grouping, and null gives empty. A blank
                // format gives the plain value.
                Assert.Equal("1.234,50", MyDecimal.Formatted(1234.5m));
                Assert.Equal("", MyDecimal.Formatted((decimal?)null));
                Assert.Equal("0,50", MyDecimal.Formatted((decimal?)0.5m));
                Assert.Equal("2,5", MyDecimal.Formatted(2.5m, " "));
                // The result keeps as many decimals as the mask: 2.346 with "0.00" gives 2.35, and
                // 0.001 with two # decimals gives 0.
                Assert.Equal(2.35m, MyDecimal.RoundFromMask(2.346m, "0.00"));
                Assert.Equal(0m, MyDecimal.RoundFromMask(0.001m, "###,###.##"));
                Assert.Equal(1234.5m, MyDecimal.ToDecimal("1.234,5"));
                Assert.Equal(0m, MyDecimal.ToDecimal(null));
                // Null sorts below 0,5, and unreadable text compares equal to 0.
                Assert.True(MyDecimal.Compare(null, "0,5") < 0);
                Assert.Equal(0, MyDecimal.Compare("x", 0));
            }
            // The mask's dots and commas are swapped, and null gives empty. Truncate cuts toward
            // zero, so -2.789 gives -2.78. A percent mask is invalid.
            Assert.Equal("#,##0.00", MyDecimal.ConvertMaskToEnFormat("#.##0,00"));
            Assert.Equal("", MyDecimal.ConvertMaskToEnFormat(null));
            Assert.Equal(-2.78m, MyDecimal.Truncate(-2.789m, 2));
            Assert.True(MyDecimal.IsValidMask("#.##0,00"));
            Assert.False(MyDecimal.IsValidMask("0.0%"));
        }

        [Fact]
        public void MyInteger_ConversoesEFormatos()
        {
            using (new PtBr())
            {
                // Dot grouping is accepted. A negative value fails IsPositive and parses to 0, and
                // ParseNull rejects a leading space.
                Assert.True(MyInteger.IsPositive("1.234"));
                Assert.False(MyInteger.IsPositive("-1"));
                Assert.Equal(12, MyInteger.FromString("12"));
                Assert.Equal(0, MyInteger.FromString("x"));
                Assert.Equal(1234, MyInteger.Parse("1.234"));
                Assert.Equal(0, MyInteger.Parse("-5"));
                Assert.Null(MyInteger.ParseNull(" 5"));
                Assert.Equal(1234, MyInteger.ParseNull("1234", Locale.UsCultureInfo));
                // Grouping uses dots for int and long alike, and null gives empty. "00" pads to
                // two digits, and a blank format gives the plain value.
                Assert.Equal("1.234.567", MyInteger.Formatted(1234567));
                Assert.Equal("12.345.678.901", MyInteger.Formatted(12345678901L));
                Assert.Equal("", MyInteger.Formatted((int?)null));
                Assert.Equal("1.000", MyInteger.Formatted((int?)1000));
                Assert.Equal("05", MyInteger.Formatted(5, "00"));
                Assert.Equal("5", MyInteger.Formatted(5L, " "));
                // ToInt trims and rounds, so " 12,6 " gives 13. ToNulableInt gives null for a
                // value beyond int range.
                Assert.Equal(13, MyInteger.ToInt(" 12,6 "));
                Assert.Equal(0, MyInteger.ToInt(null));
                Assert.Equal(7, MyInteger.ToNulableInt(7m));
                Assert.Null(MyInteger.ToNulableInt(null));
                Assert.Null(MyInteger.ToNulableInt("99999999999"));
                Assert.True(MyInteger.IsInteger("-12"));
                Assert.False(MyInteger.IsInteger("1,5"));
                // The results match a difference: 5 - 3 = 2, and with "x" read as 0, 0 - 3 = -3.
                Assert.Equal(2, MyInteger.Compare("5", 3));
                Assert.Equal(-3, MyInteger.Compare("x", "3"));
            }
            // A mask with a grouping comma is not valid for integers.
            Assert.True(MyInteger.IsValidMask("#0.0"));
            Assert.False(MyInteger.IsValidMask("#,##0"));
            Assert.Equal(2, MyInteger.Min(3, 2));
        }

        [Fact]
        public void MyMonth_Name()
        {
            Assert.Equal("Janeiro", MyMonth.Name(1));
            Assert.Equal("Março", MyMonth.Name(3));
            Assert.Equal("Dezembro", MyMonth.Name(12));
            // Month 13 gives empty text.
            Assert.Equal("", MyMonth.Name(13));
        }

        [Fact]
        public void MyMonthAndYear_Meses()
        {
            // "202403" is read as year then month, and Caption shows MM/yyyy. Equality compares
            // month and year only, so the day 20 is ignored.
            var marco = new MyMonthAndYear("202403");
            Assert.Equal("03/2024", marco.Caption);
            Assert.Equal("202403", marco.ToString());
            Assert.True(marco.Equals(new MyMonthAndYear(D(2024, 3, 20))));
            Assert.False(marco.Equals(new MyMonthAndYear(3, 2023)));
            var dezembro = new MyMonthAndYear(12, 2023);
            Assert.True(dezembro.IsBefore(new MyMonthAndYear(1, 2024)));
            Assert.False(marco.IsBefore(dezembro));
            // Clone is independent: three months back from the copy reaches December 2023 and
            // leaves the original at March 2024.
            var copia = marco.Clone();
            copia.AddMonths(-3);
            Assert.Equal("202312", copia.ToString());
            Assert.Equal("202403", marco.ToString());
            // Both end months are included, and a start after the end gives an empty list.
            var lista = MyMonthAndYear.BuildList(D(2023, 12, 15), D(2024, 2, 1));
            Assert.Equal(new[] { "202312", "202401", "202402" }, lista.Select(m => m.ToString()));
            Assert.Empty(MyMonthAndYear.BuildList(D(2024, 2, 1), D(2024, 1, 31)));
        }

        [Fact]
        public void MyString_Textos()
        {
            Assert.Equal("123", MyString.OnlyNumbers("a1-2 /3:"));
            Assert.Equal("", MyString.OnlyNumbers(null));
            Assert.Equal("", MyString.Repeat(0, "ab"));
            Assert.Equal("   ", MyString.Spaces(3));
            // The filler "ab" is repeated before the text, giving "abab7" for width 4.
            Assert.Equal("abab7", MyString.Complete("7", 4, "ab"));
            Assert.Equal("7..", MyString.CompleteRight("7", 3, "."));
            // A null item leaves an empty field between separators, while FromList skips empty
            // strings.
            Assert.Equal("1,,x", MyString.FromArray(new object[] { 1, null, "x" }, ","));
            Assert.Equal("a;b", MyString.FromList(new List<string> { "", "a", "b" }, ";"));
            Assert.Equal("1;2", MyString.FromList(new List<int> { 1, 2 }, ";"));
            var abc = new List<string> { "a", "b", "c" };
            // With a limit of 2, three items give the first two followed by " ...". When the count
            // equals the limit, all items are shown. An empty list gives the given "nenhum" text.
            Assert.Equal("a,b ...", MyString.FromList(abc, ",", 2, "nenhum", "todos"));
            Assert.Equal("a,b,c", MyString.FromList(abc, ",", 3, "nenhum", "todos"));
            Assert.Equal("nenhum", MyString.FromList(new List<string>(), ",", 2, "nenhum", "todos"));
            // Only the first letter is raised.
            Assert.Equal("João da silva", MyString.Capitalize("joão da silva"));
            Assert.Equal("", MyString.ToString(null));
            Assert.Equal("12", MyString.ToString(12));
            Assert.Equal("ab", MyString.LimitLength("abc", 2));
            Assert.Null(MyString.LimitLength(null, 2));
            // Surrounding spaces are trimmed. A domain without a dot, two @ signs, an empty local
            // part and a double dot are rejected.
            Assert.True(MyString.IsValidEMail(" a@b.com.br "));
            Assert.False(MyString.IsValidEMail("a@b"));
            Assert.False(MyString.IsValidEMail("a@b@c.com"));
            Assert.False(MyString.IsValidEMail("@b.com"));
            Assert.False(MyString.IsValidEMail("a@b..com"));
            // Each character of the separator string splits on its own, and null gives an empty
            // array. ToIntList skips non-numbers, and Split cuts fixed-size chunks.
            Assert.Equal(new[] { "a", "b", "c" }, MyString.ToArray("a;b,c", ";,"));
            Assert.Empty(MyString.ToArray(null, ","));
            Assert.Equal(new[] { 1, 3 }, MyString.ToIntList("1,x,3", ","));
            Assert.Equal(new[] { "abcd", "efgh", "ij" }, MyString.Split("abcdefghij", 4));
            // Even in the PtBr scope, "2.5" is read with the dot as decimal point.
            using (new PtBr())
                Assert.Equal(2.5m, MyString.ConvertToDecimal("2.5"));
            Assert.Equal(0m, MyString.ConvertToDecimal(null));
            Assert.True(MyString.ConvertToBoolean("TRUE"));
            Assert.False(MyString.ConvertToBoolean("sim"));
        }

        [Fact]
        public void MyTimeStamp_ConvertToInt()
        {
            // The eight bytes are read with the most significant first, so the last two bytes 1
            // and 2 give 1 × 256 + 2 = 258. Null gives 0, and two bytes throw.
            Assert.Equal(258L, MyTimeStamp.ConvertToInt(new byte[] { 0, 0, 0, 0, 0, 0, 1, 2 }));
            Assert.Equal(0L, MyTimeStamp.ConvertToInt(null));
            Assert.ThrowsAny<ArgumentException>(() => MyTimeStamp.ConvertToInt(new byte[] { 1, 2 }));
        }

        [Fact]
        public void NameValueColletionExtension_ToDictionary()
        {
            // The repeated key "a" becomes one entry "1,3", the comma-joined form
            // NameValueCollection gives for repeated keys.
            var nvc = new NameValueCollection { { "a", "1" }, { "b", "2" }, { "a", "3" } };
            var dic = nvc.ToDictionary();
            Assert.Equal(2, dic.Count);
            Assert.Equal("1,3", dic["a"]);
            Assert.Equal("2", dic["b"]);
        }

        [Fact]
        public void StreamExtension_EncodingEBytes()
        {
            // The byte-order marks EF BB BF and FF FE are read as UTF-8 and UTF-16. Without a
            // mark, Encoding.Default is returned.
            Assert.Equal("utf-8", new MemoryStream(new byte[] { 0xEF, 0xBB, 0xBF, 0x61 }).GetEncoding().WebName);
            Assert.Equal("utf-16", new MemoryStream(new byte[] { 0xFF, 0xFE, 0x61, 0 }).GetEncoding().WebName);
            Assert.Equal(Encoding.Default, new MemoryStream(new byte[] { 0x61 }).GetEncoding());
            // Bytes are read from Position onward, here 69995 of them. A second call returns none
            // because the stream is then at its end.
            var dados = Enumerable.Range(0, 70000).Select(i => (byte)i).ToArray();
            var stream = new MemoryStream(dados) { Position = 5 };
            Assert.Equal(dados.Skip(5), stream.ToByteArray());
            Assert.Empty(stream.ToByteArray());
        }

        [Fact]
        public void TimeStampExtension_CopyFrom()
        {
            var destino = new byte[] { 9, 9, 9, 9 };
            // The source fills the start of the target and the rest stays; a source longer than
            // the target throws.
            destino.CopyFrom(new byte[] { 1, 2 });
            Assert.Equal(new byte[] { 1, 2, 9, 9 }, destino);
            Assert.Throws<ArgumentException>(() => new byte[1].CopyFrom(new byte[2]));
        }

        [Fact]
        public void XmlNodeExtension_FindNode()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<r><a/><Item>1</Item><b><c/></b></r>");
            var r = doc.DocumentElement;
            // The name is trimmed and compared without case, and only direct children are
            // searched, so "c" under "b" is not found. An empty name, a node without children or a
            // null node gives null.
            Assert.Equal("1", r.FindNode(" item ").InnerText);
            Assert.Null(r.FindNode("c"));
            Assert.Null(r.FindNode(""));
            Assert.Null(r.FirstChild.FindNode("a"));
            Assert.Null(((XmlNode)null).FindNode("a"));
        }
    }
}
