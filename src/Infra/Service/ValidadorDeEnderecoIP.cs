/*
 * Checks that a string is a dotted IPv4 address of four decimal numbers from 0 to 255, applying
 * character, separator and range checks in sequence.
 */
using System;
using System.Linq;

namespace Infra.Service
{
    public class ValidadorDeEnderecoIP
    {
        public bool Valida(string enderecoIP)
        {
            if (enderecoIP == null || enderecoIP.Trim().Length == 0)
                return false;

            char[] caracteresValidos = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.' };

            // Only digits and dots are allowed, so surrounding spaces, signs or colons make it
            // fail.
            foreach (var item in enderecoIP)
            {
                if (!caracteresValidos.Contains(item))
                    return false;
            }

            var quantidadeDeSeparadores = enderecoIP.Where(c => c == '.').Count();

            if (quantidadeDeSeparadores != 3)
                return false;

            if (enderecoIP.First() == '.' || enderecoIP.Last() == '.')
                return false;

            var octetos = enderecoIP.Split('.');

            if (octetos.Count() != 4)
                return false;

            foreach (var octeto in octetos)
            {
                // Catches adjacent dots such as '1..2.3', which pass the count and edge checks.
                if (string.IsNullOrEmpty(octeto))
                    return false;

                int octetoEmInt;
                if (!int.TryParse(octeto, out octetoEmInt))
                    return false;

                if (octetoEmInt > 255)
                    return false;
            }

            return true;
        }
    }
}
