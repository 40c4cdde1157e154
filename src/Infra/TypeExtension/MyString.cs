/*
 * Static string utilities: keeping digits, repeating and padding text, joining arrays and lists
 * with a separator, splitting into pieces, a loose e-mail shape check, and tolerant conversions to
 * decimal and bool. Each method works only on its arguments; the limited FromList reuses the plain
 * overload, and Spaces is Repeat with a blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Infra.TypeExtension
{
  public class MyString
  {
    public static string OnlyNumbers(string s)
    {
      string result = "";

      if (s != null)
      {
        for (int i = 0; i < s.Length; i++)
        {
          // Keeps only the characters '0' through '9'; a null input gives an empty string.
          if (s.ToCharArray()[i] >= '0')
          {
            if (s.ToCharArray()[i] <= '9')
              result += s.ToCharArray()[i];
          }
        }
      }

      return result;
    }

    public static string Repeat(int quantidade, string texto)
    {
      string result = "";

      for (int x = 0; x < quantidade; x++)
      {
        result += texto;
      }

      return result;
    }

    public static string Spaces(int quantidade)
    {
      return (Repeat(quantidade, " "));
    }

    public static string Complete(string valor, int length, string caracter)
    {
      // Prepends caracter until the length is reached, so a multi-character filler can overshoot:
      // "7" with length 4 and "ab" gives "abab7".
      while (valor.Length < length)
        valor = caracter + valor;

      return valor;
    }

    public static string CompleteRight(string valor, int length, string caracter)
    {
      while (valor.Length < length)
        valor += caracter;

      return valor;
    }

    public static string FromArray<T>(T[] array, string separador)
    {
      string result = "";
      for (int x = 0; x < array.Length; x++)
      {
        string s = x > 0 ? separador : "";
        // Null elements contribute nothing but still get their separator, so {1, null, 3} with ","
        // gives "1,,3".
        result += s + array[x]?.ToString();
      }

      return (result);
    }

    public static String FromList(List<String> source, string separator)
    {
      string result = String.Empty;
      foreach (string s in source)
      {
        // The separator is added only once result is non-empty, so leading empty strings are
        // joined without it.
        if (result.Length > 0)
          result += separator;

        result += s;
      }

      return (result);
    }

    public static String FromList(List<int> source, string separator)
    {
      string result = String.Empty;
      foreach (int s in source)
      {
        if (result.Length > 0)
          result += separator;

        result += s.ToString();
      }

      return (result);
    }

    public static String FromList(List<String> source, string separator, int max, string noneText, string allText)
    {
      // An empty list gives noneText, and a list of at most max items is joined whole.
      if (source.Count == 0)
        return noneText;
      else if (source.Count <= max)
        return MyString.FromList(source, separator);

      // With more items than max, only the first max are joined and " ..." is appended: five items
      // with max 3 give "a, b, c ...".
      int t = Math.Min(max, source.Count);
      List<String> firstItems = source.Take(t).ToList();
      string result = MyString.FromList(firstItems, separator) + " ...";

      return (result);
    }

    public static string Capitalize(string s)
    {
      // converte apenas a primeira letra para UpperCase
      return Regex.Replace(s, @"^(.)(.*)", m => m.Groups[1].Value.ToUpper() + m.Groups[2].Value);
    }

    public static string ToString(object value)
    {

      if (value == null)
        return "";

      string result;
      try
      {
        result = Convert.ToString(value);
      }
      catch (Exception)
      {
        result = "";
      }

      return result;
    }

    public static String LimitLength(String value, int length)
    {
      if (value == null)
        return null;
      // Cuts to at most length characters; null stays null.
      return (value.Length <= length ? value : value.Substring(0, length));
    }

    public static bool IsValidEMail(String eMail)
    {
      // Requires exactly one '@' with non-blank text on both sides.
      string[] s = eMail.Trim().Split('@');
      if (s.Length != 2)
        return false;
      else if (s[0].Trim().Equals("") || s[1].Trim().Equals(""))
        return false;

      s = s[1].Trim().Split('.');
      if (s.Length != 2 && s.Length != 3)
        return false;

      foreach (string sx in s)
      {
        if (sx.Trim().Length == 0)
          return false;
      }

      return true;
    }

    public static String[] ToArray(String source, String separator)
    {
      // Every character of separator acts as a split character on its own.
      return (String.IsNullOrEmpty(source) ? new String[0] : source.Split(separator.ToCharArray()));
    }

    public static List<int> ToIntList(String source, String separator)
    {
      List<int> result = new List<int>();
      if (String.IsNullOrEmpty(source))
        return (result);

      String[] s = source.Split(separator.ToCharArray());
      foreach (string src in s)
      {
        try
        {
          // Tokens that Convert.ToInt32 rejects are skipped without error.
          int k = Convert.ToInt32(src);
          result.Add(k);
        }
        catch { }
      }

      return (result);
    }


    public static IEnumerable<string> Split(string str, int maxLength)
    {
      for (int index = 0; index < str.Length; index += maxLength)
      {
        // The last piece holds the remainder: "abcde" with 2 gives "ab", "cd", "e".
        yield return str.Substring(index, Math.Min(maxLength, str.Length - index));
      }
    }

    public static decimal ConvertToDecimal(string source)
    {
      // Dots become commas before parsing with the current culture, so "1.5" is read as one and a
      // half under a culture whose decimal separator is a comma.
      return (source == null ? Decimal.Zero : Convert.ToDecimal(source.Replace(".", ",")));
    }

    public static bool ConvertToBoolean(string source)
    {
      try
      {
        // Accepts "true" or "false" in any case; anything else, null included, gives false.
        return Convert.ToBoolean(source);
      }
      catch
      {
        return false;
      }
    }
  }
}
