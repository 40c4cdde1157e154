/*
 * Extension methods on string: lenient numeric conversions that strip unwanted characters, date
 * and time parsing in fixed formats, substring and padding helpers, chunking and splitting,
 * encoding conversion, and display masks for 11- and 14-character identifiers. Most conversions
 * return 0, null or an empty value instead of throwing; the custom-format ToDateTime throws on
 * malformed input. Several methods build on others here: ToDateTime uses Left and IsInt,
 * ToTimeSpan relies on ToInt, Left, Right and FromHoursMinutes, and FormataCnpjCpf on Format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Infra.TypeExtension
{
  public static class StringExtension
  {
    public static int ToInt(this string value)
    {
      if (string.IsNullOrEmpty(value))
        return 0;
      Regex r = new Regex("[^\\d]");
      // Every non-digit is removed, signs and decimal points included, so "-1.5" gives 15 and
      // "abc" gives 0; more digits than int holds make Convert.ToInt32 throw.
      string result = r.Replace(value, "");
      return (String.IsNullOrEmpty(result) ? 0 : Convert.ToInt32(result));
    }

    public static long ToLong(this string value)
    {
      if (string.IsNullOrEmpty(value))
        return 0;
      Regex r = new Regex("[^\\d]");
      string result = r.Replace(value, "");
      // Same stripping as ToInt but into a long.
      return (String.IsNullOrEmpty(result) ? 0 : Convert.ToInt64(result));
    }
    public static int? ToNulableInt(this string value)
    {
      if (string.IsNullOrEmpty(value))
        return null;
      Regex r = new Regex("[^\\d]");
      string result = r.Replace(value, "");
      // Like ToInt, except that empty or digit-free input gives null.
      return (String.IsNullOrEmpty(result) ? (int?)null : Convert.ToInt32(result));
    }

    public static decimal ToDecimal(this string value)
    {
      try
      {
        if (string.IsNullOrEmpty(value))
          return (Decimal.Zero);
        Regex r = new Regex("[^\\d\\-,]");
        // Keeps digits, minus signs and commas, then parses with the current culture, so "R$
        // 1.234,56" becomes "1234,56"; any parse failure is caught and returns zero.
        string result = r.Replace(value, "");
        return (String.IsNullOrEmpty(result) ? Decimal.Zero : Convert.ToDecimal(result));
      }
      catch (Exception)
      {
        return Decimal.Zero;
      }

    }

    public static decimal ToDecimal(this string value, string decimalSeparator)
    {
      try
      {
        if (string.IsNullOrEmpty(value))
          return (Decimal.Zero);

        if (decimalSeparator == null)
          return value.ToDecimal();

        bool isSupportedSeparator = decimalSeparator == "," || decimalSeparator == ".";
        if (!isSupportedSeparator)
          return value.ToDecimal();

        // Only the chosen separator survives the filter, so with "." the text "1,234.56" becomes
        // "1234.56" and then "1234,56" before the current-culture parse; any other separator falls
        // back to the comma-based overload.
        Regex r = decimalSeparator == ","
          ? new Regex("[^\\d\\-,]")
          : new Regex("[^\\d\\-.]");

        string result = r.Replace(value, "");
        string commaDecimal = result.Replace(".", ",");

        return (String.IsNullOrEmpty(result) ? Decimal.Zero : Convert.ToDecimal(commaDecimal));
      }
      catch (Exception)
      {
        return Decimal.Zero;
      }

    }

    public static bool ToBool(this string value)
    {
      if (string.IsNullOrWhiteSpace(value))
        return (false);

      // Only a case-insensitive "true" gives true; "1" or "yes" give false.
      return (value.ToLower() == "true");
    }

    public static int? ToNullableInt(this string value)
    {
      if (string.IsNullOrEmpty(value))
        return null;
      Regex r = new Regex("[^\\d]");
      string result = r.Replace(value, "");
      return (String.IsNullOrEmpty(result) ? (int?)null : Convert.ToInt32(result));
    }

    public static DateTime? ToDate(this string value)
    {
      if (value == null)
        return null;
      DateTime? result = value.ToDateTime();
      // Drops the time part of whatever ToDateTime parsed.
      return result == null ? (DateTime?)null : ((DateTime)result).Date;
    }

    public static DateTime? ToDateTime(this string value)
    {
      if (value == null)
        return null;

      int k = value.IndexOf("[", StringComparison.Ordinal);
      // Text from the first '[' on is discarded; a bracket at position 0 is left in place, and no
      // format then matches.
      if (k > 0)
        value = value.Left(k);

      string[] formats = {
                             "yyyyMMdd",
                             "dd/MM/yyyy",
                             "MM/dd/yyyy",
                             "dd.MM.yyyy",
                             "dd-MM-yyyy",
                             "dd/MM/yy"  ,
                             "dd.MM.yy"  ,
                             "dd-MMM-yyyy",
                             "yyyy-MM-dd HH:mm:ss",
                             "dd/MM/yyyy HH:mm:ss",
                             "yyyyMMddHHmmss"
                           };

      DateTime result;
      // Formats are tried in listed order with the invariant culture, so an ambiguous "03/04/2024"
      // is read day first through dd/MM/yyyy; no match gives null.
      return (DateTime.TryParseExact(value, formats, System.Globalization.CultureInfo.InvariantCulture,
          System.Globalization.DateTimeStyles.None, out result)
        ? result
        : (DateTime?)null);
    }

    public static DateTime? ToDateTime(this string value, string format)
    {
      if (string.IsNullOrEmpty(value))
        return null;
      if (string.IsNullOrEmpty(format))
        return null;

      string ds = value.Trim();
      string fm = format.Trim();

      // Positions come from the format, so the input is cut to the format's length; an input
      // shorter than a token's position makes Substring throw.
      if (ds.Length > format.Length)
        ds = ds.Left(format.Length);

      #region Ano
      int year = 0;

      // "yyyy" is checked before "yy" because the four-letter token contains the two-letter one.
      if (fm.Contains("yyyy"))
      {
        int p = fm.IndexOf("yyyy", StringComparison.Ordinal);
        if (p < 0)
          throw new Exception("Formato de data inválido!");

        string y = ds.Substring(p, 4);
        if (!y.IsInt())
          throw new Exception("Data incorreta!");
        year = y.ToInt();
      }
      else if (fm.Contains("yy"))
      {
        int p = fm.IndexOf("yy", StringComparison.Ordinal);
        if (p < 0)
          throw new Exception("Formato de data inválido!");

        string y = ds.Substring(p, 2);
        if (!y.IsInt())
          throw new Exception("Data incorreta!");
        // Two-digit years are placed in the 2000s, so "24" gives 2024.
        year = y.ToInt() + 2000;
      }
      #endregion

      #region Mes
      // IndexOf is ordinal and case-sensitive, so "MM" finds the month while "mm" is later matched
      // as minutes.
      int p2 = fm.IndexOf("MM", StringComparison.Ordinal);
      if (p2 < 0)
        throw new Exception("Formato de data inválido!");

      string m = ds.Substring(p2, 2);
      if (!m.IsInt())
        throw new Exception("Data incorreta!");
      int month = m.ToInt();
      #endregion

      #region Dia
      int p3 = fm.IndexOf("dd", StringComparison.Ordinal);
      if (p3 < 0)
        throw new Exception("Formato de data inválido!");

      string d = ds.Substring(p3, 2);
      if (!d.IsInt())
        throw new Exception("Data incorreta!");
      int day = d.ToInt();
      #endregion

      #region Hora
      int hour = 0;

      // Hour, minute and second tokens are optional and default to 0.
      int p4 = fm.IndexOf("HH", StringComparison.Ordinal);
      if (p4 >= 0)
      {
        string h = ds.Substring(p4, 2);
        if (!h.IsInt())
          throw new Exception("Data incorreta!");

        hour = h.ToInt();
      }
      #endregion

      #region Minuto
      int minute = 0;

      int p5 = fm.IndexOf("mm", StringComparison.Ordinal);
      if (p5 >= 0)
      {
        string mi = ds.Substring(p5, 2);
        if (!mi.IsInt())
          throw new Exception("Data incorreta!");

        minute = mi.ToInt();
      }
      #endregion

      #region Segundo
      int second = 0;

      int p6 = fm.IndexOf("ss", StringComparison.Ordinal);
      if (p6 >= 0)
      {

        string s = ds.Substring(p6, 2);
        if (!s.IsInt())
          throw new Exception("Data incorreta!");

        second = s.ToInt();
      }
      #endregion

      // Impossible combinations such as day 31 of month 2, or year 0 when the format has no year
      // token, make the constructor throw and give null.
      try
      {
        DateTime result = new DateTime(year, month, day, hour, minute, second);
        return (result);
      }
      catch
      {
        return null;
      }

    }

    public static string Truncate(this string value, int length)
    {
      if (value == null)
        return string.Empty;
      // Unlike MyString.LimitLength, null becomes an empty string.
      return (value.Length <= length ? value : value.Substring(0, length));
    }

    public static string PadLeft(this string value, int length, char padChar)
    {
      string result = value ?? string.Empty;
      // Null is treated as empty; text already at or beyond length is returned untouched.
      return (result.Length >= length
          ? result
          : result.PadLeft(length, padChar));
    }

    public static string PadRight(this string value, int length, char padChar)
    {
      string result = value ?? string.Empty;
      return (result.Length >= length
          ? result
          : result.PadRight(length, padChar));
    }

    public static string Right(this string value, int count)
    {
      if (string.IsNullOrEmpty(value))
        return string.Empty;
      // Returns the last count characters, or the whole string when it is no longer than count.
      return (value.Length <= count ? value : value.Substring(value.Length - count, count));
    }

    public static string Left(this string value, int count)
    {
      if (string.IsNullOrEmpty(value))
        return string.Empty;
      return (value.Length <= count ? value : value.Substring(0, count));
    }

    public static string RemoveRight(this string value, int count)
    {
      if (string.IsNullOrEmpty(value))
        return string.Empty;
      // Removes the last count characters; a string no longer than count becomes empty.
      return (value.Length <= count ? string.Empty : value.Remove(value.Length - count, count));
    }

    public static bool IsInt(this string value)
    {
      int i;
      // int.TryParse uses the current culture and allows a leading sign and surrounding
      // whitespace, so " -7 " counts.
      return (!string.IsNullOrEmpty(value) && int.TryParse(value, out i));
    }

    public static bool IsPositiveInt(this string value)
    {
      // One or more digits and nothing else, so "0" passes and "+1" does not.
      return (!string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"^\d+$"));
    }

    public static bool IsNumeric(this string value)
    {
      if (string.IsNullOrEmpty(value))
        return false;

      // Optional sign, optional integer digits, optional dot, then at least one digit: "-.5" and
      // "10" pass, "5." and "1,5" fail.
      Regex r = new Regex("^[-+]?[0-9]*\\.?[0-9]+$");
      return (r.IsMatch(value));
    }

    /// <summary>
    /// True only when the whole string is upper-case letters A to Z.
    /// </summary>
    public static bool IsUpperCaseLetters(this string value)
    {
      return (!string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"^[A-Z]+$"));
    }

    public static bool IsDecimal(this string value)
    {
      // Only the character set is checked, so "--,," passes.
      return (!string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"^[\d\-,.]+$"));
    }

    public static string RemoveNonNumericChars(this string value)
    {
      if (value == null)
        return string.Empty;

      Regex ndr = new Regex("[^\\d]");
      return (ndr.Replace(value, ""));
    }

    public static string Reverse(this string value)
    {
      char[] s = value.ToCharArray();
      Array.Reverse(s);
      return new string(s);
    }

    public static string TrySubstring(this string value, int startIndex, int length)
    {
      if (string.IsNullOrEmpty(value))
        return null;
      if (value.Length <= startIndex)
        return null;

      // The length is clamped to what remains: "abcdef" from index 4 with length 5 gives "ef"; a
      // start at or beyond the end gives null.
      int len = startIndex + length <= value.Length ? length : value.Length - startIndex;

      return value.Substring(startIndex, len);
    }

    public static List<int> ToIntList(this string value, char separator)
    {
      if (string.IsNullOrEmpty(value))
        return new List<int>();

      List<int> result = new List<int>();
      string[] s = value.Split(separator);
      foreach (string ss in s)
      {
        if (string.IsNullOrEmpty(ss))
          continue;
        // Each token goes through ToInt, which strips non-digits, so "a7" gives 7 and "-3" gives
        // 3; tokens yielding 0 are dropped.
        int k = ss.ToInt();
        if (k <= 0)
          continue;

        result.Add(k);
      }

      return result;
    }

    public static List<int> ToIntList(this string value)
    {
      return value.ToIntList(',');
    }

    public static List<string> ToList(this string value)
    {
      // Splits on commas and keeps empty entries, so "a,,b" yields three items.
      return string.IsNullOrEmpty(value)
        ? new List<string>()
        : value.Split(',').ToList();
    }

    public static IEnumerable<string> ToIEnumerable(this string value, int maxChunkSize)
    {
      for (int i = 0; i < value.Length; i += maxChunkSize)
      {
        yield return value.Substring(i, Math.Min(maxChunkSize, value.Length - i));
      }
    }

    public static string CapitalizeAll(this string value)
    {
      if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
        return value;

      // Words are split on single spaces, blank pieces dropped and the rest rejoined with single
      // spaces: "  mARIA  da silva" gives "Maria Da Silva".
      string[] p = value.Split(' ');
      string result = string.Empty;
      foreach (string word in p)
      {
        if (word.Trim().Length == 0)
          continue;
        // Lowercases the word and then uppercases its first letter, both with the current culture.
        string w = word.ToLower();
        string y = w[0].ToString().ToUpper();
        w = w.Remove(0, 1);
        w = w.Insert(0, y);

        result += w + " ";
      }

      return result.Trim();
    }

    public static string ChangeEncodingTo(this string value, Encoding enconding)
    {
      // The text is encoded with Encoding.Default, converted to the target encoding and decoded
      // with it; characters the target lacks follow the target's fallback.
      byte[] bytes = Encoding.Default.GetBytes(value);
      byte[] data = Encoding.Convert(Encoding.Default, enconding, bytes);

      return (enconding.GetString(data));
    }

    public static int IndexOf(this string value, IEnumerable<string> arguments)
    {
      if (string.IsNullOrEmpty(value))
        return (-1);

      if (!arguments.Any())
        return (-1);

      // Arguments are tried in their given order and the first one found wins, so "abc" with {"c",
      // "a"} gives 2, not the earlier position 0.
      foreach (string arg in arguments)
      {
        if (string.IsNullOrEmpty(arg))
          continue;

        int k = value.IndexOf(arg, StringComparison.Ordinal);
        if (k >= 0)
          return k;
      }

      return -1;
    }

    public static List<string> ToList(this string value, int chunkSize)
    {
      if (value == null)
        return null;

      if (chunkSize <= 0)
        throw new Exception("Não foi possível subdividir o texto!");

      List<string> result = new List<string>();
      int p = 0;
      while (p < value.Length)
      {
        // The final chunk takes whatever remains: length 7 with chunk size 3 gives "abc", "def",
        // "g".
        int z = p + chunkSize > (value.Length - 1) ? value.Length - p : chunkSize;
        string x = value.Substring(p, z);
        result.Add(x);
        p += chunkSize;
      }

      return result;
    }

    public static MemoryStream ToMemoryStream(this string value)
    {
      MemoryStream result = new MemoryStream();
      // The writer uses UTF-8 by default and is only flushed, since disposing it would close the
      // stream; the position reset lets readers start at the beginning.
      StreamWriter w = new StreamWriter(result);
      w.Write(value);
      w.Flush();
      result.Position = 0;
      return (result);
    }

    public static string ToAsciiReceitaFederal(this string value)
    {
      // Removes every character outside the range from space to ÿ (U+0020 to U+00FF) and trims the
      // result.
      return Regex.Replace(value, @"[^ -ÿ]", "").Trim();
    }

    public static bool IsAsciiReceitaFederal(this string value)
    {
      if (string.IsNullOrEmpty(value))
        return (true);

      // Allows the same range with no leading or trailing space, since the first and last
      // characters must lie between '!' and 'ÿ'; empty or null counts as valid.
      Regex r = new Regex(@"^(?:[!-ÿ][ -ÿ]*[!-ÿ]|[!-ÿ])$");
      return (r.IsMatch(value));
    }

    public static string Encode(this string value, string enconding)
    {
      if (string.IsNullOrEmpty(value))
        return value;

      byte[] bytes = Encoding.Default.GetBytes(value);
      // Encoding.GetEncoding throws for an unknown encoding name.
      byte[] data = Encoding.Convert(Encoding.Default, Encoding.GetEncoding(enconding), bytes);
      return Encoding.GetEncoding(enconding).GetString(data);
    }

    /// <summary>
    /// Accepts forms like "8:30", "8h30", "8.30", "830" and "0830". Anything that fails gives 00:00.
    /// </summary>
    public static TimeSpan ToTimeSpan(this string value)
    {
      try
      {
        if (string.IsNullOrEmpty(value))
          return (new TimeSpan(0, 0, 0));

        // After spaces are removed, any of ':', '.', ',', 'h' or 'H' separates hours from minutes,
        // so "8h30" gives 8 and 30 and "8h" gives 8 and 0.
        value = value.Replace(" ", "");
        if (value.Contains(":") || value.Contains(".") || value.Contains(",") || value.Contains("h") || value.Contains("H"))
        {
          string[] h = value.Split(':', '.', ',', 'h', 'H');
          if (h.Length < 2)
            value = value.Replace(":", "").Replace(".", "").Replace(",", "").Replace("h", "").Replace("H", "");
          else
          {
            int hours = h[0].ToInt();
            int minutes = h[1].ToInt();

            return FromHoursMinutes(hours, minutes);
          }
        }

        // Without a separator, one or two characters are hours only: "8" gives 08:00.
        if (value.Length <= 2)
        {
          int hours = value.ToInt();
          return FromHoursMinutes(hours, 0);
        }
        if (value.Length == 3)
        {
          // Three characters are padded to four, so "830" reads as 08:30.
          value = value.PadLeft(4, '0');
          int hours3 = Left(value, 2).ToInt();
          int minutes3 = Right(value, 2).ToInt();

          return FromHoursMinutes(hours3, minutes3);
        }

        // Longer input keeps only its first four characters: "08305" reads as 08:30.
        value = value.Left(4);

        int hours2 = value.Left(2).ToInt();
        int minutes2 = value.Right(2).ToInt();
        return FromHoursMinutes(hours2, minutes2);
      }
      catch
      {
        // Overflow or any other exception from the conversions above ends here as midnight.
        return new TimeSpan(0, 0, 0);
      }
    }

    public static string RemoveZerosAEsquerda(this string value)
    {
      if (string.IsNullOrWhiteSpace(value))
        return value;

      string result = string.Empty;
      bool pastLeadingZeros = false;
      foreach (char c in value)
      {
        if (pastLeadingZeros)
          result += c.ToString();
        else
        {
          // Zeros are dropped only until the first other character: "00120" gives "120" and "000"
          // gives an empty string.
          if (c != '0')
          {
            result += c.ToString();
            pastLeadingZeros = true;
          }
        }
      }

      return result;
    }

    public static string Format(this string value, string mask)
    {
      if (string.IsNullOrWhiteSpace(value))
        return string.Empty;

      int p = 0;
      string result = string.Empty;
      for (int x = 0; x < mask.Length; x++)
      {
        // Each '#' takes the next character of value and other mask characters are copied; the
        // loop stops once value is used up, so "12345" with "###.###" gives "123.45", and value
        // characters beyond the mask are dropped.
        if (p >= value.Length)
          break;

        if (mask.Substring(x, 1).Equals("#"))
        {
          result += value.Substring(p, 1);
          p++;
        }
        else
          result += mask.Substring(x, 1);
      }

      return result;
    }

    public static string FormataCnpjCpf(this string value)
    {
      if (string.IsNullOrWhiteSpace(value))
        return string.Empty;

      switch (value.Length)
      {
        // 14 characters without a hyphen get the "##.###.###/####-##" mask and 11 characters the
        // "###.###.###-##" one; any other length comes back unchanged.
        case 14 when !value.Contains("-"):
          return value.Format("##.###.###/####-##");
        case 11:
          return value.Format("###.###.###-##");

      }

      return value;
    }

    public static string DesformataCnpjCpf(this string value)
    {
      return string.IsNullOrWhiteSpace(value)
        ? string.Empty
        : value.Replace(".", "").Replace("/", "").Replace("-", "");
    }

    internal static TimeSpan FromHoursMinutes(int horas, int minutos)
    {
      // Hours 0 to 23 and minutes 0 to 59 only; anything else gives zero, so "25:00" becomes
      // 00:00.
      if ((horas < 0 || horas > 23) || minutos < 0 || minutos > 59)
        return (new TimeSpan(0, 0, 0));

      return (new TimeSpan(horas, minutos, 0));
    }
  }
}
