/*
 * Validates a CPF by normalising the text and recomputing its two modulo-11 check digits from the
 * first nine digits.
 */
using System;
using System.Linq;

namespace Infra.Service
{
    public class ValidadorDeCpf
    {
        public static bool Valida(string cpf)
        {
            var validadorDeCpf = new ValidadorDeCpf();

            return validadorDeCpf.valida(cpf);
        }

        /// <summary>
        /// Only dots and hyphens are stripped, so spaces or other separators inside make the length
        /// check fail, and any other non-digit fails too; null throws at Trim.
        /// </summary>
        private bool valida(string cpf)
        {
            // Weights count down to 2, starting at 10 and 11, one weight per digit used.
            int[] multiplicador1 = { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] multiplicador2 = { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };

            cpf = cpf.Trim();
            cpf = cpf.Replace(".", "").Replace("-", "");
            
            if (!(cpf.Length == 11) || cpf.Any(c => c < '0' || c > '9'))
                return false;

            string tempCpf = cpf.Substring(0, 9);
            int soma = 0;
            int resto;

            for (int i = 0; i < 9; i++)
                soma += int.Parse(tempCpf[i].ToString()) * multiplicador1[i];

            // For 529.982.247-25 the weighted sum of 529982247 is 295, and 295 % 11 = 9, so the
            // first digit is 2. With 2 appended the second sum is 347, remainder 6, giving digit
            // 5.
            resto = soma % 11;
            if (resto < 2)
                resto = 0;
            else
                resto = 11 - resto;

            string digito = resto.ToString();
            tempCpf += digito;

            soma = 0;
            for (int i = 0; i < 10; i++)
                soma += int.Parse(tempCpf[i].ToString()) * multiplicador2[i];

            resto = soma % 11;

            if (resto < 2)
                resto = 0;
            else
                resto = 11 - resto;

            digito += resto.ToString();

            // Both computed digits are compared, as a two-character string, against the end of the
            // eleven-digit input.
            return cpf.EndsWith(digito);
        }
    }
}
