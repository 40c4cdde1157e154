using System.Text.RegularExpressions;
using Infra.TypeExtension;

namespace Infra.Service
{
    public class FormatadorDeCnpjCpf
    {
        public string Formata(string cnpjCpf)
        {
            if (cnpjCpf == null)
            {
                return string.Empty;
            }

            // Dispatch is on length; digits are not checked, so "12345678901234" becomes
            // "12.345.678/9012-34", while a punctuated CPF of 14 characters has a hyphen.
            if (cnpjCpf.Length == 14 && !cnpjCpf.Contains("-"))
            {
                return formataCnpj(cnpjCpf);
            }

            if (cnpjCpf.Length == 11)
            {
                return formataCpf(cnpjCpf);
            }

            // Any length other than 14 or 11 is returned unchanged, so input that is already
            // punctuated (18 or 14 characters) comes back as it was.
            return cnpjCpf;
        }

        public string RemoveFormatacao(string cnpjCpf)
        {
            // Keeps digits and upper-case letters, so "123.456.789-01" becomes "12345678901" and
            // "X7.K2M.9P4/0001-69" becomes "X7K2M9P4000169".
            var regex = new Regex(@"[^\dA-Z]");

            return regex.Replace(cnpjCpf, "");
        }

        private string formataCnpj(string cnpj)
        {
            return cnpj.Format(@"##.###.###/####-##");
        }

        private string formataCpf(string cpf)
        {
            return cpf.Format(@"###.###.###-##");
        }
    }
}
