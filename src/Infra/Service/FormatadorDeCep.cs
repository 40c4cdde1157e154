/*
 * Normalizes a postal code string. Formata applies the #####-### mask to an eight-digit code,
 * Desformata keeps digits only, and null or blank input is returned as given.
 */
namespace Infra.Service
{
    using Infra.TypeExtension;

    public class FormatadorDeCep
    {
        public static string Formata(string cep)
        {
            return new FormatadorDeCep().formata(cep);
        }

        public static string Desformata(string cep)
        {
            return new FormatadorDeCep().desformata(cep);
        }

        private string formata(string cep)
        {
            if (string.IsNullOrWhiteSpace(cep)) return cep;

            cep = cep.Trim().RemoveNonNumericChars();

            // Any other digit count is returned as bare digits without the mask, while 12345678
            // becomes 12345-678.
            if (cep.Length != 8) return cep;

            return cep.Format("#####-###");
        }

        private string desformata(string cep)
        {
            if (string.IsNullOrWhiteSpace(cep)) return cep;

            return cep.Trim().RemoveNonNumericChars();
        }
    }
}
