/*
 * Static helpers that turn strings and objects into int values and ints back into masked text.
 * Parsing failures come back as 0 or null, from TryParse or from a caught exception, rather than
 * reaching the caller. The object converters go through MyDecimal.Parse with the current culture,
 * Parse and ParseNull default to pt-BR, and Compare builds on ToInt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Infra.TypeExtension
{
  public class MyInteger
  {
    public static bool IsPositive(string numberAsString)
    {
      // Matches any character other than a digit or a dot, so "12.5" counts as positive while "-3"
      // and "1,5" do not; an empty string has no such character and gives true.
      Regex reg = new Regex(@"[^0-9.]");
      return (!reg.IsMatch(numberAsString));
    }

    public static int FromString(string numberAsString)
    {
      int result;
      // TryParse sets result to 0 on failure, so bad input returns 0.
      int.TryParse(numberAsString, out result);
      return result;
    }

    public static int Parse(string value, CultureInfo culture)
    {
      int iresult;
      // AllowThousands alone permits group separators but no sign or surrounding spaces: under
      // pt-BR "1.234" gives 1234, while "-5" or " 5" give 0.
      return (int.TryParse(value, NumberStyles.AllowThousands, culture, out iresult) ? iresult : 0);
    }
    public static int Parse(string value)
    {
      return (Parse(value, new CultureInfo("pt-BR")));
    }

    public static int? ParseNull(string value, CultureInfo culture)
    {
      int iresult;
      return (int.TryParse(value, NumberStyles.AllowThousands, culture, out iresult) ? iresult : (int?)null);
    }
    public static int? ParseNull(string value)
    {
      return (ParseNull(value, new CultureInfo("pt-BR")));
    }
    public static string Formatted(int number)
    {
      return Formatted(number, "#,##0");
    }
    public static string Formatted(long number)
    {
      return Formatted(number, "#,##0");
    }

    public static string Formatted(int? number)
    {
      return (number == null ? "" : Formatted(number.Value, "#,##0"));
    }
    public static string Formatted(int number, string mask)
    {
      // A blank mask falls back to plain ToString; otherwise the mask becomes a custom format, so
      // "#,##0" renders 1234567 with the culture's group separator and "00" pads 3 to "03".
      if (mask == null || mask.Trim().Length == 0)
        return number.ToString();
      else
        return string.Format("{0:" + mask + "}", number);
    }
    public static string Formatted(long number, string mask)
    {
      if (mask == null || mask.Trim().Length == 0)
        return number.ToString();
      else
        return string.Format("{0:" + mask + "}", number);
    }
    public static bool IsValidMask(string mask)
    {
      // Checks each character against the allowed set only, not their order; an empty mask gives
      // true.
      List<char> ch = new List<char>() { '#', '0', '.' };

      foreach (char c in mask)
      {
        if (!ch.Contains(c))
          return false;
      }

      return true;
    }
    public static int Min(int i1, int i2)
    {
      return i1 < i2 ? i1 : i2;
    }

    public static int ToInt(object value)
    {
      if (value == null)
        return 0;

      int result;
      try
      {
        // Any failure in parsing or converting, including values out of int range, lands in the
        // catch and yields 0.
        result = Convert.ToInt32(MyDecimal.Parse(value.ToString().Trim(), System.Globalization.CultureInfo.CurrentCulture));
      }
      catch (Exception)
      {
        result = 0;
      }

      return result;
    }

    public static int? ToNulableInt(object value)
    {
      if (value == null)
        return null;
      int? result;
      try
      {
        // Same path as ToInt, but failure yields null instead of 0.
        result = Convert.ToInt32(MyDecimal.Parse(value.ToString().Trim(), System.Globalization.CultureInfo.CurrentCulture));
      }
      catch (Exception)
      {
        result = null;
      }

      return result;
    }
    public static bool IsInteger(string s)
    {
      try
      {
        // Convert.ToInt32 returns 0 for a null string, so null is reported as an integer.
        Convert.ToInt32(s);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    public static int Compare(object value1, object value2)
    {
      int i1 = MyInteger.ToInt(value1);
      int i2 = MyInteger.ToInt(value2);
      // Negative when value1 is smaller, zero when equal; unconvertible values count as 0.
      return i1 - i2;
    }
  }
}
