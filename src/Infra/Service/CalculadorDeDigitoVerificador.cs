/*
 * Computes one check digit for a numeric string, either from a weighted modulo 10 sum or from a
 * weighted modulo 11 sum. Both methods clean and validate the input the same way, and both weight
 * the digits starting from the rightmost one.
 */
using Infra.TypeExtension;
using System;

namespace Infra.Service
{
    public class CalculadorDeDigitoVerificador
    {
        /// <summary>
        /// Each digit takes the coefficient at its own index, so these fifty characters are why
        /// inputs over fifty digits are refused.
        /// </summary>
        private const string coeficientesModulo10 = "21212121212121212121212121212121212121212121212121";
        private const string coeficientesModulo11 = "23456789234567892345678923456789234567892345678923";

        public int CalculaDVModulo10(string valor)
        {
            if (valor == null)
                throw new Exception("Base de cálculo do dígito verificador nula!");

            if (valor.Length == 0)
                throw new Exception("Base de cálculo do dígito verificador vazia!");

            var valorLimpo = valor.RemoveNonNumericChars();

            if (valorLimpo.Length > 50)
                throw new Exception("Base de cálculo do dígito verificador acima do limite de 50 dígitos!");

            if (!valorLimpo.IsPositiveInt())
                throw new Exception("Base de cálculo do dígito verificador não numérica!");

            var valorInvertido = valorLimpo.Reverse();

            int soma = 0;
            // Weights run 2, 1, 2, 1 from the rightmost digit, and a two-digit product is replaced
            // by the sum of its digits. For 29: 9×2=18 becomes 1+8=9, then 2×1=2 is added, the sum
            // is 11 with remainder 1, and the result is 9.
            for (int i = 0; i < valorInvertido.Length; i++)
            {
                int intermediario = (int)char.GetNumericValue(valorInvertido[i]) * (int)char.GetNumericValue(coeficientesModulo10[i]);
                if (intermediario > 9)
                    intermediario = (intermediario.ToString("00").Left(1).ToInt()) + intermediario.ToString("00").Right(1).ToInt();

                soma = soma + intermediario;
            }

            int dv = soma % 10;

            // A remainder of 0 yields 0 rather than 10, so the result stays a single digit.
            return dv == 0 ? 0 : 10 - dv;
        }

        public int CalculaDVModulo11(string valor)
        {
            if (valor == null)
                throw new Exception("Base de cálculo do dígito verificador nula!");

            if (valor.Length == 0)
                throw new Exception("Base de cálculo do dígito verificador vazia!");

            var valorLimpo = valor.RemoveNonNumericChars();

            if (valorLimpo.Length > 50)
                throw new Exception("Base de cálculo do dígito verificador acima do limite de 50 dígitos!");

            if (!valorLimpo.IsPositiveInt())
                throw new Exception("Base de cálculo do dígito verificador não numérica!");

            var valorInvertido = valorLimpo.Reverse();

            int soma = 0;
            // Weights cycle through 2 to 9 from the rightmost digit. For 123: 3×2 + 2×3 + 1×4 =
            // 16, the remainder is 5, and the result is 6.
            for (int i = 0; i < valorInvertido.Length; i++)
            {
                int intermediario = (int)char.GetNumericValue(valorInvertido[i]) * (int)char.GetNumericValue(coeficientesModulo11[i]);
                soma = soma + intermediario;
            }

            int dv = soma % 11;

            switch (dv)
            {
                // Remainders 0, 1 and 10 all map to 1, so the result is always between 1 and 9.
                case 0:
                case 1:
                case 10:
                    return 1;
                default: return 11 - dv;
            }
        }
    }
}
