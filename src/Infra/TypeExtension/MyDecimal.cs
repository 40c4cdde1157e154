using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infra.TypeExtension
{
    public class MyDecimal
    {

        #region Conversões

        public static decimal FromString(string valor)
        {
            try
            {
                // Converts with the thread's current culture; null and unparsable text both give
                // 0.
                return Convert.ToDecimal(valor);
            }
            catch
            {
                return 0;
            }
        }

        public static decimal? FromStringToNullable(string valor)
        {
            try
            {
                // Null input gives 0, not null, because Convert.ToDecimal treats a null string as
                // zero; only unparsable text gives null.
                return Convert.ToDecimal(valor);
            }
            catch
            {
                return null;
            }
        }

        public static decimal Parse(string value, CultureInfo culture)
        {
            decimal result;

            // Allows only a leading sign, a decimal point and thousands separators, so spaces,
            // currency symbols and exponents make it return 0. Under pt-BR, "1.234,56" gives
            // 1234.56.
            return decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, culture, out result)
                ? result : 0;
        }

        public static decimal Parse(string value)
        {
            return Parse(value, new CultureInfo("pt-BR"));
        }

        public static decimal? ParseNull(string value, CultureInfo culture)
        {
            decimal result;

            return decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, culture, out result)
                ? result : (decimal?)null;
        }

        public static decimal? ParseNull(string value)
        {
            return ParseNull(value, new CultureInfo("pt-BR"));
        }

        #endregion

        /// <summary>
        /// Converte o valor informado em string com a mascara "###,###.##" 
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public static string Formatted(decimal valor)
        {
            // Formats with the thread's culture; under pt-BR, 1234.5 gives "1.234,50".
            return Formatted(valor, "#,##0.00");
        }

        /// <summary>
        /// Converte o valor informado em string com a mascara "###,###.##" 
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public static string Formatted(decimal? valor)
        {
            return valor == null ? "" : Formatted((decimal)valor, "#,##0.00");
        }

        /// <summary>
        /// Converte o valor informado na mascara fornecida 
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public static string Formatted(decimal valor, string mascara)
        {
            // A null or blank mask uses the default ToString.
            if (mascara == null || mascara.Trim().Length == 0)
                return valor.ToString();

            return String.Format("{0:" + mascara + "}", valor);
        }

        /// <summary>
        /// Arredonda o valor de acordo com a máscara
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="mascara"></param>
        /// <returns></returns>
        public static decimal RoundFromMask(decimal valor, string mascara)
        {
            // Formatting rounds to the mask's decimal places and parsing reads the text back in
            // the same culture: 2.346 with "0.00" gives 2.35. A mask of only '#' writes nothing for
            // a value that rounds to zero, which is read as 0.
            var formatado = Formatted(valor, mascara);
            return formatado.Length == 0 ? 0 : Decimal.Parse(formatado);
        }

        /// <summary>
        /// Converte a máscara passada em pt-BR para a máscara no formato en-US
        /// </summary>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static string ConvertMaskToEnFormat(string mask)
        {
            if (mask == null)
                return "";

            string retorno = "";

            // Swaps the two separators: "#.##0,00" becomes "#,##0.00".
            foreach (char caracter in mask.ToCharArray())
                if (caracter.Equals('.'))
                    retorno += ",";
                else if (caracter.Equals(','))
                    retorno += ".";
                else
                    retorno += caracter.ToString();

            return retorno;
        }

        public static decimal Truncate(decimal d, int decimalPlaces)
        {
            // Cuts toward zero: 2.789 with 2 places gives 2.78, and -2.789 gives -2.78.
            return Decimal.Truncate(d * (decimal)Math.Pow(10, decimalPlaces)) / (decimal)Math.Pow(10, decimalPlaces);
        }

        /// <summary>
        /// Verifica se máscara possui algum digito alem de (#,0 e .)
        /// </summary>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static bool IsValidMask(string mask)
        {
            var digitosPermitidos = new List<char>() { '#', '0', ',', '.' };
            // An empty mask passes.
            foreach (char caracter in mask.ToCharArray())
                if (!digitosPermitidos.Contains(caracter))
                    return false;
            return true;
        }

        public static decimal ToDecimal(object value)
        {
            if (value == null)
                return decimal.Zero;

            decimal decValue;
            try
            {
                // The text is read back in the current culture; unparsable values end as 0.
                decValue = MyDecimal.Parse(value.ToString(), CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                decValue = 0;
            }
            return decValue;
        }

        public static int Compare(object value1, object value2)
        {
            // Null and unparsable values both compare as zero.
            var dValue1 = MyDecimal.ToDecimal(value1);
            var dValue2 = MyDecimal.ToDecimal(value2);
            return decimal.Compare(dValue1, dValue2);
        }
    }
}
