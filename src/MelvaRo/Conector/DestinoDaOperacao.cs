/*
 * Holds three fixed string codes, "1" through "3", as constants.
 */
namespace MelvaRo.Conector
{
    public class DestinoDaOperacao
    {
        public const string Interna = "1";
        public const string Interestadual = "2";
        public const string Exterior = "3";
    }
}
