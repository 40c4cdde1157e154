/*
 * Masks a phone string by its trimmed length, with non-digits counted too. Ten characters get a
 * space after the area code, eleven get none, and other lengths are returned trimmed.
 */
namespace Infra.Service
{
    using Infra.TypeExtension;

    public class FormatadorDeTelefone
    { 
        public string Formata(string telefone) 
        {
            if (telefone == null) return string.Empty;
            telefone = telefone.Trim();

            if (telefone.Length == 10) return telefone.Format("(##) ####-####");
            if (telefone.Length == 11) return telefone.Format("(##)#####-####");

            return telefone;
        }
    }
}
