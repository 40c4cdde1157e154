/*
 * Offers index lookups over non-generic sequences and fixed-point conversions in which an int
 * holds a number scaled by a power of ten. The Find overloads walk the sequence once and report
 * the first hit, returning null or -1 when nothing matches. IntAsDecimal scales by 10 to the given
 * number of decimal places in each direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sharp.Infra.Common;

namespace Sharp.Infra.Services
{
    public static partial class Services
    {
        #region Statics Enumerable
        public static class Enumerable
        {
            public static object Find(System.Collections.IEnumerable en, int index)
            {
                // Returns the element at the zero-based position; an index past the end, or a
                // negative one, yields null.
                foreach (object n in en)
                {
                    if (index == 0)
                        return n;
                    index--;
                }
                return null;
            }

            public static int Find(System.Collections.IEnumerable en, object obj)
            {
                int index = 0;
                // N-e boa idéia fazer foreach de um IEnumerable já que esse não tem numerador
                foreach (object n in en)
                {
                    // Equals, so a boxed value type matches an equal value.
                    if (Equals(n, obj))
                        return index;
                    index++;
                }
                return -1;
            }
            public static int Find(System.Collections.IEnumerable en, object obj, string propName)
            {
                int index = 0;
                // N-e boa idéia fazer foreach de um IEnumerable já que esse não tem numerador
                foreach (object n in en)
                {
                    // The named property of obj is read by reflection for every element and
                    // compared with it.
                    if (Equals(n, obj.GetType().GetProperty(propName).GetValue(obj)))
                        return index;
                    index++;
                }
                return -1;
            }

            public static int Find(System.Collections.IEnumerable en, object obj, Func<object, object, bool> func)
            {
                int index = 0;
                // N-e boa idéia fazer foreach de um IEnumerable já que esse não tem numerador
                foreach (object n in en)
                {
                    // The predicate receives the searched object first and the element second.
                    if (func(obj, n))
                        return index;
                    index++;
                }
                return -1;
            }

            public static int Count(System.Collections.IEnumerable en)
            {
                // A list reports its count directly; any other sequence is counted by walking it.
                var ilist = en as System.Collections.IList;
                if (ilist != null)
                    return ilist.Count;

                var arr = en as Array;
                if (arr != null)
                    return arr.Length;

                int count = 0;
                foreach (var n in en)
                    count++;

                return count;
            }
        }
        #endregion

        public static class IntAsDecimal
        {
            public static double ToDouble(int value, int decplaces)
            {
                return Convert.ToDouble(value) / Math.Pow(10, decplaces);
            }

            public static int FromInt(int value, int decplaces)
            {
                return value * (int)Math.Pow(10, decplaces);
            }

            public static int FromDouble(double value, int decplaces)
            {
                // Convert.ToInt32 rounds halves to even, so FromDouble(0.125, 2) gives 12.
                return Convert.ToInt32(value * Math.Pow(10, decplaces));
            }

            public static string ToString(int value, int decplaces)
            {
                // Example: ToString(1234, 2) gives "12.34" with the current culture's decimal
                // separator, and FromString parses with that culture too.
                return string.Format("{0:F" + decplaces + "}", ToDouble(value, decplaces));
            }

            public static int FromString(string value, int decplaces)
            {
                return Convert.ToInt32(double.Parse(value) * Math.Pow(10,decplaces));
            }
        }
    }
}
