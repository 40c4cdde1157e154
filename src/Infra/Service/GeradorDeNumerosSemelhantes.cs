/*
 * Lists every number that differs from the input in one character position, trying digits 0 to 9
 * at each position, keeping the input itself and removing duplicates; zero gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Infra.Service
{
    public class GeradorDeNumerosSemelhantes
    {
        public List<int> Gera(int numero)
        {
            var numerosSemelhantes = new List<int>();

            if (numero == 0)
                return numerosSemelhantes;

            var caracteres = numero.ToString();

            for (int posicao = 0; posicao < caracteres.Length; posicao++)
            {
                for (int digito = 0; digito < 10; digito++)
                {
                    var sb = new StringBuilder(caracteres);
                    sb[posicao] = digito.ToString()[0];
                    // For 12 this yields 02 (parsed as 2), 12 … 92, then 10 … 19, so 19 distinct
                    // values. A value such as 2147483647 with its first digit set to 9 exceeds
                    // int, and Convert.ToInt32 throws OverflowException.
                    var numeroGerado = Convert.ToInt32(sb.ToString());
                    numerosSemelhantes.Add(numeroGerado);
                }
            }

            return numerosSemelhantes.Distinct().ToList();
        }
    }
}
