/*
 * Validates a vehicle plate of three upper-case letters, a hyphen and four characters checked one
 * by one with IsPositiveInt, the second of which may also be an upper-case letter. Failures are
 * thrown as Exception with a message rather than returned, so the method yields only true or
 * throws. A blank plate is valid only when it is not mandatory.
 */
using Infra.TypeExtension;
using System;

namespace Infra.Service
{
    public class ValidadorDePlacaDeVeiculo
    {
        public static bool Valida(string placa, bool isObrigatoria)
        {
            var validadorDePlacaDeVeiculo = new ValidadorDePlacaDeVeiculo();

            return validadorDePlacaDeVeiculo.valida(placa, isObrigatoria);
        }

        private bool valida(string placa, bool isObrigatoria)
        {
            if (string.IsNullOrWhiteSpace(placa))
            {
                if (isObrigatoria)
                    throw new Exception("Placa não informada");

                return true;
            }

            if (placa.Length != 8)
                throw new Exception("A placa deve conter 8 caracteres");

            // Taking Left(3) and Right(4) as the ends of the eight characters, 'ABC-1D23' gives
            // prefix ABC, separator '-', and suffix characters 1, D, 2 and 3.
            var prefixo    = placa.Left(3);
            var separador  = placa.Substring(3, 1);
            var sufixo     = placa.Right(4);
            var numeroUm   = sufixo.Substring(0, 1);
            var numeroOuLetra = sufixo.Substring(1, 1);
            var numeroDois = sufixo.Substring(2, 1);
            var numeroTres = sufixo.Substring(3, 1);

            if (!prefixo.IsUpperCaseLetters())
                throw new Exception("Prefixo da placa incorreto (utilize letras maiúsculas)");

            if (separador != "-")
                throw new Exception("Separador da placa incorreto (utilize hífen)");

            if (!numeroUm.IsPositiveInt() || !numeroDois.IsPositiveInt() || !numeroTres.IsPositiveInt())
                throw new Exception("Sufixo da placa incorreto");

            if (!numeroOuLetra.IsPositiveInt() && !numeroOuLetra.IsUpperCaseLetters())
                throw new Exception("Sufixo da placa incorreto");

            return true;
        }
    }
}
