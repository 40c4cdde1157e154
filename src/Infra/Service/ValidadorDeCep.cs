/*
 * Accepts a Brazilian postal code when it holds exactly eight digits, ignoring every other
 * character, and treats a null or blank value as valid.
 */
using System;
using System.Linq;

namespace Infra.Service
{
    public class ValidadorDeCep
    {
        public static bool Valida(string cep)
        {
            var validadorDeCep = new ValidadorDeCep();

            return validadorDeCep.valida(cep);
        }

        private bool valida(string cep)
        {
            if (string.IsNullOrWhiteSpace(cep))
                return true;

            var validationText = new string(cep.Where(Char.IsDigit).ToArray());

            return validationText.Length == 8;
        }
    }
}
