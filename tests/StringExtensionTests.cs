/*
 * Checks the string extensions of Infra.TypeExtension. The first test covers number, date and time
 * parsing, including what each returns or throws on bad input. The second covers text helpers for
 * cutting, padding, splitting, casing, encoding and laying out digit strings. Number and boolean
 * checks run inside a PtBr scope, while the date, time and text checks run outside it.
 */
using System;
using System.Linq;
using System.Text;
using Infra.TypeExtension;
using Xunit;

namespace Tests
{
    public partial class TypeExtensionTests
    {
        [Fact]
        public void StringExtension_Conversoes()
        {
            using (new PtBr())
            {
                // The expected 15 shows that neither the minus sign nor the comma of "-1,5"
                // carries into the result. Empty text gives 0, and a value beyond int range throws
                // OverflowException.
                Assert.Equal(15, "-1,5".ToInt());
                Assert.Equal(0, "".ToInt());
                Assert.Throws<OverflowException>(() => "99999999999".ToInt());
                // ToLong accepts dot grouping. ToNulableInt gives null for text, while
                // ToNullableInt keeps the digits of "a1b2" and gives 12.
                Assert.Equal(99999999999L, "99.999.999.999".ToLong());
                Assert.Null("x".ToNulableInt());
                Assert.Equal(12, "a1b2".ToNullableInt());
                // Without a separator argument the currency prefix is skipped, and "1,2,3" gives 0
                // rather than throwing. With an argument, "." reads US style and "," reads the
                // comma style, while ";" still reads "2,5" as 2.5.
                Assert.Equal(1234.56m, "R$ 1.234,56".ToDecimal());
                Assert.Equal(0m, "1,2,3".ToDecimal());
                Assert.Equal(1234.56m, "1,234.56".ToDecimal("."));
                Assert.Equal(-1234.5m, "-1.234,5".ToDecimal(","));
                Assert.Equal(2.5m, "2,5".ToDecimal(";"));
                Assert.Equal(0m, "abc".ToDecimal("."));
                Assert.True("TRUE".ToBool());
                Assert.False("sim".ToBool());
            }
            // Without a format, 01/02/2024 is read day first, and 12/31/2024 is read month first
            // because 31 cannot be a month. A leading yyyyMMdd with trailing text and dd-MMM-yyyy
            // also parse, and ToDate drops the time.
            Assert.Equal(new DateTime(2024, 2, 1), "01/02/2024".ToDateTime());
            Assert.Equal(new DateTime(2024, 12, 31), "12/31/2024".ToDateTime());
            Assert.Equal(new DateTime(2024, 3, 5), "20240305[x]".ToDateTime());
            Assert.Equal(new DateTime(2024, 3, 5), "05-Mar-2024".ToDateTime());
            Assert.Equal(new DateTime(2024, 3, 5), "05/03/2024 10:20:30".ToDate());
            Assert.Null("x".ToDateTime());
            Assert.Null(((string)null).ToDate());
            // With a format, text after the matched part is ignored, including a time-zone offset.
            // An impossible date, input too short for the format, or an empty format gives null.
            Assert.Equal(new DateTime(2024, 3, 5, 10, 20, 30), "05/03/24 10:20:30 extra".ToDateTime("dd/MM/yy HH:mm:ss"));
            Assert.Equal(new DateTime(2024, 3, 5, 10, 20, 30), "2024-03-05T10:20:30-03:00".ToDateTime("yyyy-MM-ddTHH:mm:ss"));
            Assert.Null("31/02/2024".ToDateTime("dd/MM/yyyy"));
            Assert.Null("05/03".ToDateTime("dd/MM"));
            Assert.Null("05/03".ToDateTime(""));
            // A non-numeric day throws "Data incorreta!". The format dd/yyyy is rejected with a
            // different message.
            Assert.Equal("Data incorreta!", Assert.Throws<Exception>(() => "ab/03/2024".ToDateTime("dd/MM/yyyy")).Message);
            Assert.Equal("Formato de data inválido!", Assert.Throws<Exception>(() => "05/2024".ToDateTime("dd/yyyy")).Message);
            // Accepted forms are h:mm, "h" as separator, bare hours, and three or four digit hhmm
            // with trailing spaces. Hour 25 and empty input give TimeSpan.Zero.
            Assert.Equal(new TimeSpan(8, 30, 0), "8:30".ToTimeSpan());
            Assert.Equal(new TimeSpan(8, 5, 0), "8h05".ToTimeSpan());
            Assert.Equal(new TimeSpan(8, 0, 0), "8h".ToTimeSpan());
            Assert.Equal(new TimeSpan(7, 0, 0), "7".ToTimeSpan());
            Assert.Equal(new TimeSpan(8, 30, 0), "830".ToTimeSpan());
            Assert.Equal(new TimeSpan(8, 30, 0), "0830 ".ToTimeSpan());
            Assert.Equal(TimeSpan.Zero, "25:00".ToTimeSpan());
            Assert.Equal(TimeSpan.Zero, "".ToTimeSpan());
        }

        [Fact]
        public void StringExtension_Textos()
        {
            // Truncate turns null into empty. PadLeft fills from null as from empty.
            Assert.Equal("", ((string)null).Truncate(2));
            Assert.Equal("ab", "abc".Truncate(2));
            Assert.Equal("007", StringExtension.PadLeft("7", 3, '0'));
            Assert.Equal("000", StringExtension.PadLeft(null, 3, '0'));
            Assert.Equal("7..", StringExtension.PadRight("7", 3, '.'));
            // Right returns the whole string when asked for more than its length. Removing the
            // full length with RemoveRight leaves empty.
            Assert.Equal("de", "abcde".Right(2));
            Assert.Equal("abc", "abc".Right(5));
            Assert.Equal("ab", "abcde".Left(2));
            Assert.Equal("abc", "abcde".RemoveRight(2));
            Assert.Equal("", "ab".RemoveRight(2));
            // IsInt allows a leading space and sign. IsPositiveInt accepts 99999999999, beyond int
            // range, and rejects a minus sign.
            Assert.True(" -7".IsInt());
            Assert.False("1.5".IsInt());
            Assert.True("99999999999".IsPositiveInt());
            Assert.False("-5".IsPositiveInt());
            // A leading decimal point is numeric, a trailing one is not.
            Assert.True(".5".IsNumeric());
            Assert.False("1.".IsNumeric());
            Assert.True("ABC".IsUpperCaseLetters());
            Assert.False("A1B".IsUpperCaseLetters());
            Assert.False("abc".IsDecimal());
            Assert.Equal("", ((string)null).RemoveNonNumericChars());
            Assert.Equal("cba", StringExtension.Reverse("abc"));
            // The length is cut at the end of the string, and a start at the end gives null.
            Assert.Equal("bc", "abc".TrySubstring(1, 10));
            Assert.Null("abc".TrySubstring(3, 1));
            // Here "-2", "0" and the empty tail are dropped, while "a3" yields 3.
            Assert.Equal(new[] { 1, 2, 3 }, "1,-2,a3,0,".ToIntList());
            Assert.Equal(new[] { 4, 5 }, "4;5".ToIntList(';'));
            // Splitting keeps the space in " b". With a size, text is cut into chunks and the last
            // may be shorter. Null input gives null, and size 0 throws.
            Assert.Equal(new[] { "a", " b" }, "a, b".ToList());
            Assert.Empty(((string)null).ToList());
            Assert.Equal(new[] { "abc", "def", "g" }, "abcdefg".ToList(3));
            Assert.Equal(new[] { "abc", "def" }, "abcdef".ToList(3));
            Assert.Null(((string)null).ToList(3));
            Assert.Equal("Não foi possível subdividir o texto!", Assert.Throws<Exception>(() => "x".ToList(0)).Message);
            Assert.Equal(new[] { "ab", "cd", "e" }, "abcde".ToIEnumerable(2));
            // Spaces are trimmed and collapsed and each word is title-cased, yet a lone space
            // comes back unchanged.
            Assert.Equal("João Da", "  jOÃO  da".CapitalizeAll());
            Assert.Equal(" ", " ".CapitalizeAll());
            // The result 2 comes from "c", not from the empty needle or from "a" at 0, so needles
            // are tried in list order and the first hit wins. An empty needle list gives -1.
            Assert.Equal(2, "abc".IndexOf(new[] { "", "c", "a" }));
            Assert.Equal(-1, "abc".IndexOf(new[] { "z" }));
            Assert.Equal(-1, "abc".IndexOf(new string[0]));
            Assert.Equal(Encoding.UTF8.GetBytes("ação"), "ação".ToMemoryStream().ToArray());
            // The tab, the € and the line break are dropped, while the inner space and ç are kept.
            // The check rejects a leading space and the € sign.
            Assert.Equal("ab ç", " a\tb ç€\r\n".ToAsciiReceitaFederal());
            Assert.True("a b".IsAsciiReceitaFederal());
            Assert.True("a".IsAsciiReceitaFederal());
            Assert.False(" a".IsAsciiReceitaFederal());
            Assert.False("a€".IsAsciiReceitaFederal());
            Assert.Equal("ação", "ação".Encode("utf-8"));
            Assert.Equal("ação", "ação".ChangeEncodingTo(Encoding.UTF8));
            // Only leading zeros go, and inner zeros stay.
            Assert.Equal("7", "007".RemoveZerosAEsquerda());
            Assert.Equal("1005", "1005".RemoveZerosAEsquerda());
            // Digits fill the # positions in order: "1234" into ###.### gives "123.4". Blank input
            // gives empty.
            Assert.Equal("123.4", "1234".Format("###.###"));
            Assert.Equal("", " ".Format("###"));
            // The 14-digit and 11-digit inputs get different masks, and already formatted input is
            // returned as is. Removing the format keeps only the digits.
            Assert.Equal("11.222.333/0001-81", "11222333000181".FormataCnpjCpf());
            Assert.Equal("123.456.789-09", "12345678909".FormataCnpjCpf());
            Assert.Equal("11.222.333/0001-81", "11.222.333/0001-81".FormataCnpjCpf());
            Assert.Equal("123.456.789-09", "123.456.789-09".FormataCnpjCpf());
            Assert.Equal("12345678909", "123.456.789-09".DesformataCnpjCpf());
            Assert.Equal("", " ".DesformataCnpjCpf());
        }
    }
}
