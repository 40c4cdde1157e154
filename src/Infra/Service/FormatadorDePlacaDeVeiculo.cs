/*
 * Puts a vehicle plate in the form of three characters, a hyphen and four characters, so abc 1234
 * becomes ABC-1234.
 */
using Infra.TypeExtension;

namespace Infra.Service
{
    public class FormatadorDePlacaDeVeiculo
    {
        public static string Format(string value)
        {
            return new FormatadorDePlacaDeVeiculo().format(value);
        }

        private string format(string value) 
        {
            if (string.IsNullOrWhiteSpace(value)) return value;

            var placa = value.Trim().ToUpper().Replace(" ", "");

            // A plate that already has a hyphen, or is not seven characters long once spaces are
            // removed, is returned upper-cased but otherwise unchanged.
            if (placa.Contains("-")) return placa;
            if (placa.Length != 7) return placa;

            return placa.Left(3) + "-" + placa.Right(4);
        }
    }
}
