/*
 * Validates a semicolon-separated list of e-mail addresses; every entry must match a pattern, so
 * one bad or empty entry fails the whole list.
 */
using System;
using System.Text.RegularExpressions;

namespace Infra.Service
{
    public class ValidadorDeEmail
    {
        public static bool Valida(string destinatarios)
        {
            var validadorDeEmail = new ValidadorDeEmail();

            return validadorDeEmail.validaDestinatarios(destinatarios);
        }

        private bool validaDestinatarios(string destinatarios)
        {
            if (string.IsNullOrEmpty(destinatarios))
                return false;

            var arrayDestinatario = destinatarios.Trim().Split(';');

            foreach (var destinatario in arrayDestinatario)
            {
                if (!validaDestinatario(destinatario))
                    return false;
            }

            return true;
        }

        private bool validaDestinatario(string destinatario)
        {
            if (string.IsNullOrWhiteSpace(destinatario))
                return false;

            var destinatarioTrim = destinatario.Trim();
            
            // No '..' anywhere, and the domain must end in a dot followed by two or more letters.
            Regex regex = new Regex(@"^(?!.*\.\.)[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,}$");

            return regex.IsMatch(destinatarioTrim);
        }
    }
}
