/*
 * Holds three settable strings, Nome, Tipo and Conteudo, with no behaviour.
 */
namespace Infra.Email{
    public class PrototipoDeAnexo {
        public string Nome {get;set;}
        public string Tipo {get;set;}
        public string Conteudo {get;set;}
    }
}
