/*
 * Joins strings or ints into one delimited string, with a comma as the default separator. The int
 * overloads convert each number to text and reuse the string version.
 */
using System.Collections.Generic;
using System.Linq;

namespace Infra.TypeExtension
{
    public static class EnumerableExtension
    {
        public static string ToSeparatedString(this IEnumerable<string> source, string separator)
        {
            // Null or empty input gives null, not an empty string.
            if (source == null || !source.Any())
                return null;

            string result = string.Empty;
            foreach (var item in source)
            {
                // The separator is added only once the result has text, so leading empty items
                // vanish: ["", "a"] with "," gives "a".
                if (result.Length > 0)
                    result += separator;
                result += item;
            }
            return result;
        }

        public static string ToSeparatedString(this IEnumerable<string> source)
        {
            return ToSeparatedString(source, ",");
        }

        public static string ToSeparatedString(this IEnumerable<int> source)
        {
            // Null int sources throw from Select; numbers use the current culture's ToString.
            var stringSource = source.Select(s => s.ToString());
            return ToSeparatedString(stringSource, ",");
        }

        public static string ToSeparatedString(this IEnumerable<int> source, string separator)
        {
            var stringSource = source.Select(s => s.ToString());
            return ToSeparatedString(stringSource, separator);
        }
    }
}
