using System;
using Infra.Service;
using Infra.TypeExtension;

namespace Example
{
    /// <summary>
    /// Validates and formats each CNPJ, CPF or CEP given on the command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Uso: Example <CNPJ|CPF|CEP> [...]");
                return 1;
            }
            var formatador = new FormatadorDeCnpjCpf();
            var falhas = 0;
            foreach (var arg in args)
            {
                var digitos = arg.DesformataCnpjCpf();
                if (digitos.Length == 8 && ValidadorDeCep.Valida(digitos))
                    Console.WriteLine("CEP válido: " + FormatadorDeCep.Formata(digitos));
                else if (digitos.Length == 11 && ValidadorDeCpf.Valida(digitos))
                    Console.WriteLine("CPF válido: " + formatador.Formata(digitos));
                else if (ValidadorDeCnpj.Valida(digitos))
                    Console.WriteLine("CNPJ válido: " + formatador.Formata(digitos));
                else
                {
                    Console.WriteLine("Não é um CNPJ, CPF ou CEP válido: " + arg);
                    falhas++;
                }
            }
            return falhas == 0 ? 0 : 2;
        }
    }
}
