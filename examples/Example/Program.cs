/*
 * Entry point whose exit code reports the outcome: 1 for no arguments, 2 for a bad hex byte or any
 * invalid document, 3 when no EB43 board connects, 0 otherwise. The first argument alone selects
 * board mode, and every other run checks all arguments as documents, picking the validator by
 * digit count.
 */
using System;
using System.Linq;
using Infra.Service;
using Infra.TypeExtension;
using Sharp.Infra.Comm.NewComm;

namespace Example
{
    /// <summary>
    /// Validates and formats each CNPJ, CPF or CEP given on the command line; with "placa", writes
    /// the hexadecimal bytes that follow to the EB43 board's RAM and reads them back.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Uso: Example <CNPJ|CPF|CEP> [...] | Example placa <byte hex> [...]");
                return 1;
            }
            if (args[0] == "placa")
            {
                try
                {
                    // Each argument after "placa" is parsed in base 16, so "0A" becomes 10, and a
                    // non-hex one raises the FormatException caught below.
                    return Placa(args.Skip(1).Select(b => Convert.ToByte(b, 16)).ToArray());
                }
                catch (FormatException)
                {
                    Console.WriteLine("Os bytes para a placa devem ser hexadecimais, como 0A FF.");
                    return 2;
                }
            }
            var formatador = new FormatadorDeCnpjCpf();
            var falhas = 0;
            foreach (var arg in args)
            {
                var digitos = arg.DesformataCnpjCpf();
                // Length picks the candidate: 8 digits tries CEP and 11 tries CPF, while any other
                // length, or a candidate that fails, falls through to the CNPJ validator.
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
            // One invalid argument makes the exit code 2 even when the others were valid.
            return falhas == 0 ? 0 : 2;
        }

        static int Placa(byte[] dados)
        {
            var placa = new UsbBoardEb43Comm();
            try
            {
                if (!placa.Connect(IntPtr.Zero))
                {
                    Console.WriteLine("Nenhuma placa EB43 conectada.");
                    return 3;
                }
                var versoes = placa.ReadVersions();
                Console.WriteLine($"Placa EB43: firmware {versoes[0]}, release {versoes[1]}, interface {versoes[2]}");
                placa.WriteRam(0x100, dados);
                // The read-back buffer has the written length and uses the same address 0x100, so
                // the two printed lines compare byte for byte.
                var lidos = new byte[dados.Length];
                placa.ReadRam(0x100, lidos);
                Console.WriteLine("RAM 0x0100 escrita: " + BitConverter.ToString(dados));
                Console.WriteLine("RAM 0x0100 lida:    " + BitConverter.ToString(lidos));
                return 0;
            }
            finally
            {
                // Runs on every path, including the early return 3 and exceptions, so the board is
                // disposed.
                placa.Dispose();
            }
        }
    }
}
