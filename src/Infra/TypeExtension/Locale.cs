/*
 * Holds one pt-BR and one en-US culture, each created once in a static field. UsCultureInfo
 * returns the same instance on every call.
 */
using System.Globalization;

namespace Infra.TypeExtension
{
    public static class Locale
    {
        private static CultureInfo cultureInfo = new CultureInfo("pt-BR");
        private static CultureInfo usCultureInfo = new CultureInfo("en-US");

        public static NumberFormatInfo NumberFormat
        {
            get { return cultureInfo.NumberFormat; }
        }

        public static CultureInfo UsCultureInfo
        {
            get {  return usCultureInfo; }
        }
    }
}
