/*
 * Runs xUnit facts for the CEP, CNPJ, CPF, e-mail, IP and vehicle plate validators. Most facts map
 * an input array through Valida and compare the result with an array of booleans, item by item, so
 * each expected value pairs with the input at the same position. The plate validator reports
 * failures by throwing, so its fact checks the messages.
 */
using System;
using System.Linq;
using Infra.Service;
using Xunit;

namespace Tests
{
    public class ValidadorTests
    {
        [Fact]
        public void ValidadorDeCep_oito_digitos()
        {
            // Dots, hyphens and spaces are ignored, and exactly eight digits are required. A blank
            // string passes.
            Assert.Equal(new[] { true, true, true, false, false },
                new[] { "01310-100", "013.10 100", " ", "1310-100", "01310-1000" }.Select(ValidadorDeCep.Valida));
        }

        [Fact]
        public void ValidadorDeCnpj_numerico_e_alfanumerico()
        {
            // Formatted and alphanumeric forms pass. Lowercase letters, changed check digits, 13
            // characters and null all return false.
            Assert.Equal(new[] { true, true, true, false, false, false, false, false },
                new[] { "11.222.333/0001-81", "12.ABC.345/01DE-35", "12ABC34501DE35", "11222333000182", "11222333000191",
                    "12abc34501de35", "1122233300018", null }.Select(ValidadorDeCnpj.Valida));
        }

        [Fact]
        public void ValidadorDeCpf_digitos()
        {
            // Surrounding spaces pass, but spaces inside the number or a letter fail, as does a
            // change to either check digit.
            Assert.Equal(new[] { true, true, false, false, false, false },
                new[] { "529.982.247-25", " 52998224725 ", "52998224715", "52998224726", "529 982 247 25", "529.98Z.247-25" }.Select(ValidadorDeCpf.Valida));
        }

        [Fact]
        public void ValidadorDeEmail_lista_separada_por_ponto_e_virgula()
        {
            // A semicolon-separated list passes. A trailing empty entry, consecutive dots, a
            // domain without a dot, a space or an empty string fails.
            Assert.Equal(new[] { true, true, false, false, false, false, false },
                new[] { "ana@x.com.br", " ana@x.com; b.c+1@y-z.org ", "ana@x.com;", "ana..b@x.com", "ana@x", "ana x@y.com", "" }
                    .Select(ValidadorDeEmail.Valida));
        }

        [Fact]
        public void ValidadorDeEnderecoIP_quatro_octetos()
        {
            var v = new ValidadorDeEnderecoIP();
            Assert.Equal(new[] { true, true, false, false, false, false, false, false },
                new[] { "192.168.0.1", "255.255.255.255", "300.1.1.1", "1..2.3", "1.2.3", ".1.2.3", "1.2.3.a", " " }.Select(v.Valida));
        }

        [Fact]
        public void ValidadorDePlacaDeVeiculo_mensagens()
        {
            // With the second argument false, the blank input passes. With true, both plate
            // layouts pass, including one with a letter in the second suffix position.
            Assert.True(ValidadorDePlacaDeVeiculo.Valida("ABC-1234", true));
            Assert.True(ValidadorDePlacaDeVeiculo.Valida("BRA-2E19", true));
            Assert.True(ValidadorDePlacaDeVeiculo.Valida(" ", false));
            var erros = new[]
            {
                Tuple.Create("", "Placa não informada"),
                Tuple.Create("ABC1234", "A placa deve conter 8 caracteres"),
                Tuple.Create("123-4567", "Prefixo da placa incorreto (utilize letras maiúsculas)"),
                Tuple.Create("Q1E-4821", "Prefixo da placa incorreto (utilize letras maiúsculas)"),
                Tuple.Create("Qwe-4821", "Prefixo da placa incorreto (utilize letras maiúsculas)"),
                Tuple.Create("ABC 1234", "Separador da placa incorreto (utilize hífen)"),
                Tuple.Create("ABC-A234", "Sufixo da placa incorreto"),
                Tuple.Create("ABC-1-34", "Sufixo da placa incorreto"),
            };
            // Assert.Throws requires exactly Exception. The message shows which check failed
            // first, such as length before prefix for "ABC1234".
            foreach (var e in erros)
                Assert.Equal(e.Item2, Assert.Throws<Exception>(() => ValidadorDePlacaDeVeiculo.Valida(e.Item1, true)).Message);
        }
    }
}
