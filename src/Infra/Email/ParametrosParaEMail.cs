/*
 * Holds two settable strings, NomeDoUsuario and Token, with no behaviour.
 */
namespace Infra.Email{
    public class ParametrosParaEMail {
        public string NomeDoUsuario {get;set;}
        public string Token {get;set;}
    }
}
