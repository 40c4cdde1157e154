/*
 * Validates a CNPJ that may have letters in its first twelve positions. It strips formatting with
 * DesformataCnpjCpf, checks the shape with a regex, then recomputes both check digits with
 * modulo-11 weights.
 */
using Infra.TypeExtension;
using System.Text.RegularExpressions;

namespace Infra.Service
{
    public class ValidadorDeCnpj
    {
        /// <summary>
        /// Twelve upper-case letters or digits followed by two digits; lowercase letters are
        /// rejected.
        /// </summary>
        private static readonly Regex cnpjRegex = new Regex(@"^[A-Z0-9]{12}[0-9]{2}$", RegexOptions.Compiled);

        public static bool Valida(string cnpj)
        {
            var validadorDeCnpj = new ValidadorDeCnpj();

            return validadorDeCnpj.valida(cnpj);
        }

        private bool valida(string cnpj)
        {
            // Unlike ValidadorDeCep, blank input is invalid here.
            if (string.IsNullOrWhiteSpace(cnpj))
                return false;

            cnpj = cnpj.DesformataCnpjCpf();

            if (cnpj.Length != 14 || !cnpjRegex.IsMatch(cnpj))
                return false;

            int[] multiplicador1 = { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] multiplicador2 = { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            int soma = 0;

            // Calcular o primeiro dígito verificador
            for (int i = 0; i < 12; i++)
            {
                soma += obterValorCaractere(cnpj[i]) * multiplicador1[i];
            }

            int resto = soma % 11;
            // For 11222333000181 the weighted sum of the first twelve characters is 102, and 102 %
            // 11 = 3, so the digit is 11 − 3 = 8. With 8 appended the second sum is 120, remainder
            // 10, giving digit 1.
            int digit1 = resto < 2 ? 0 : 11 - resto;

            if (cnpj[12] - '0' != digit1)
                return false;

            // Calcular o segundo dígito verificador
            soma = 0;
            for (int i = 0; i < 13; i++)
            {
                soma += obterValorCaractere(cnpj[i]) * multiplicador2[i];
            }

            resto = soma % 11;
            int digit2 = resto < 2 ? 0 : 11 - resto;

            return cnpj[13] - '0' == digit2;
        }

        private int obterValorCaractere(char c)
        {
            // Se o caractere for um número, converte para valor numérico
            if (char.IsDigit(c))
            {
                return c - '0';
            }

            // Se o caractere for uma letra, converte para valor numérico (A = 17, B = 18, ..., Z = 42)
            return c - '0';
        }
    }
}
