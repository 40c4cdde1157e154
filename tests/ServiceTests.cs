/*
 * Tests the helpers in Infra.Service, one fact per class: reading Motomco analyser reports, check
 * digits, sum of products, accent-insensitive text search, date steps, EPM number parsing,
 * formatters, payroll history templates, similar numbers, and cleaning accounting histories and
 * invoice notes. Each fact pins behaviour with concrete inputs and their expected outputs. Parts
 * that depend on culture run inside PtBr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Constants.Enumeration;
using Infra.Service;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// One report page as the analyser prints it: a line starting with MOTOMCO, three dash
        /// lines, the date and time, then labelled readings; plate, sample and moisture vary so two
        /// pages can be told apart.
        /// </summary>
        static List<string> Pagina(string data, string placa, string amostra, string umidade) => new List<string>
        {
            "MOTOMCO 999-ES", "-", "-", "-", data, "Placa: " + placa, "Lote: L" + amostra, "Amostra: " + amostra,
            "PRODUTO: SOJA", "UMIDADE: " + umidade + " %", "TEMPERATURA: 23.4 C", "PESO HECTOLITRO: 78.2 kg/hl",
            "IMPUREZA: 1.1", "AVARIADO: 2.05"
        };

        [Fact]
        public void AnalisadorMotomco_le_cada_pagina()
        {
            var a = new AnalisadorMotomco();
            // A line before the first MOTOMCO header belongs to no page, so two Pagina blocks give
            // exactly two pages.
            var arquivo = new List<string> { "cabecalho" };
            arquivo.AddRange(Pagina("12/03/2021 14:05:09", "ABC-1234", "15", "13.5"));
            arquivo.AddRange(Pagina("01/04/2022 08:30:00", "XYZ-9876", "16", "12.25"));
            // Readings are written with a dot, yet under pt-BR, where the decimal separator is a
            // comma, moisture still comes out as 13.5 and 12.25; dates are read day first.
            using (new PtBr())
            {
                var paginas = a.ExtraiPaginas(arquivo);
                Assert.Equal(2, paginas.Count);
                Assert.Equal(new DateTime(2021, 3, 12, 14, 5, 9), a.ExtraiDataEHora(paginas[0]));
                Assert.Equal(new DateTime(2022, 4, 1, 8, 30, 0), a.ExtraiDataEHora(paginas[1]));
                Assert.Equal("XYZ-9876", a.ExtraiPlacaDoVeiculo(paginas[1]));
                // The Lote line holds "L16" and the lot number comes back whole, letter included.
                Assert.Equal("L16", a.ExtraiNumeroDoLote(paginas[1]));
                Assert.Equal(15, a.ExtraiNumeroDaAmostra(paginas[0]));
                Assert.Equal("SOJA", a.ExtraiNomeDoProduto(paginas[0]));
                Assert.Equal(new[] { 13.5m, 12.25m }, paginas.Select(p => a.ExtraiUmidade(p).Value));
                Assert.Equal(new decimal?[] { 23.4m, 78.2m, 1.1m, 2.05m }, new[] { a.ExtraiTemperatura(paginas[1]),
                    a.ExtraiPesoHectolitrico(paginas[1]), a.ExtraiImpurezas(paginas[1]), a.ExtraiAvariados(paginas[1]) });
                // A page without a UMIDADE line gives null instead of throwing.
                Assert.Null(a.ExtraiUmidade(new List<string> { "MOTOMCO" }));
            }
            // Text with no MOTOMCO header gives an empty list.
            Assert.Empty(a.ExtraiPaginas(new List<string> { "sem cabecalho" }));
        }

        [Fact]
        public void CalculadorDeDigitoVerificador_modulos_e_erros()
        {
            var c = new CalculadorDeDigitoVerificador();
            // Modulo 10 weighs digits 2, 1, 2… from the right and adds the digits of each product:
            // for "7", 7 × 2 = 14, 1 + 4 = 5, 10 − 5 = 5; for "123", 6 + 2 + 2 = 10 gives 0.
            Assert.Equal(3, c.CalculaDVModulo10("7992739871"));
            Assert.Equal(0, c.CalculaDVModulo10("123"));
            Assert.Equal(5, c.CalculaDVModulo10("7"));
            // Dots and dashes are ignored; "123" with weights 2, 3, 4 from the right sums to 16,
            // remainder 5, and 11 − 5 = 6. A zero remainder, as for "0", yields 1, and fifty nines
            // is still accepted.
            Assert.Equal(6, c.CalculaDVModulo11("1.2-3"));
            Assert.Equal(1, c.CalculaDVModulo11("0"));
            Assert.Equal(1, c.CalculaDVModulo11(new string('9', 50)));
            // Each key is the end of the message that both methods throw for its value: null,
            // empty, letters, and 51 digits.
            var erros = new Dictionary<string, string>
            {
                ["nula!"] = null, ["vazia!"] = "", ["não numérica!"] = "abc", ["limite de 50 dígitos!"] = new string('1', 51)
            };
            foreach (var e in erros)
            {
                Assert.EndsWith(e.Key, Assert.Throws<Exception>(() => c.CalculaDVModulo10(e.Value)).Message);
                Assert.EndsWith(e.Key, Assert.Throws<Exception>(() => c.CalculaDVModulo11(e.Value)).Message);
            }
        }

        [Fact]
        public void CollectionHelper_SumProduct()
        {
            // 1 × 3 + 2 × 4 = 11; lists of different lengths or a null list give 0 rather than an
            // exception.
            Assert.Equal(11m, CollectionHelper.SumProduct(new[] { 1m, 2m }, new List<decimal> { 3m, 4m }));
            Assert.Equal(0m, CollectionHelper.SumProduct(new[] { 1m, 2m }, new[] { 3m }));
            Assert.Equal(0m, CollectionHelper.SumProduct(null, new[] { 3m }));
        }

        /// <summary>
        /// With no property names the search covers every property, so "7" finds Codigo; restricted
        /// to Nome it does not.
        /// </summary>
        static bool Acha<T>(T item, string texto, params string[] propriedades) =>
            new ComparadorDeTexto<T>().Compara(item, propriedades, texto);

        [Fact]
        public void ComparadorDeTexto_sem_acento_com_um_erro_e_falha()
        {
            var itens = new[] { new { Codigo = 7, Nome = "Feijão Carioca", Tag = "SOJA" }, new { Codigo = 8, Nome = "Soja Grão", Tag = "" } };
            // Matching ignores accents and case: "grao" finds "Grão" and "feijao" finds "Feijão".
            Assert.Equal(new[] { false, true }, itens.Select(i => Acha(i, "grao")));
            Assert.Equal(new[] { true, false }, itens.Select(i => Acha(i, "feijao")));
            // "soya" still finds "Soja" with one letter different; "arroz" below matches nothing.
            Assert.True(Acha(itens[1], "soya"));
            Assert.True(Acha(itens[0], "7"));
            Assert.False(Acha(itens[0], "7", "Nome"));
            Assert.False(Acha(itens[0], "soja"));
            Assert.False(Acha(itens[1], "arroz"));
        }

        [Fact]
        public void DateTimeService_Incrementa()
        {
            var s = new DateTimeService();
            // January 31 exposes month ends: Mensal clamps to February 28, MensalTrintaDias adds
            // 30 days to reach March 2, Diária adds a day and Anual a year. The unaccented
            // "Diaria" is not a known frequency and gives the date without its time.
            var d = new DateTime(2023, 1, 31, 10, 30, 0);
            Assert.Equal(new DateTime(2023, 2, 1, 10, 30, 0), s.Incrementa(d, "Diária"));
            Assert.Equal(new DateTime(2023, 2, 28, 10, 30, 0), s.Incrementa(d, "Mensal"));
            Assert.Equal(new DateTime(2023, 3, 2, 10, 30, 0), s.Incrementa(d, "MensalTrintaDias"));
            Assert.Equal(new DateTime(2024, 1, 31, 10, 30, 0), s.Incrementa(d, "Anual"));
            Assert.Equal(d.Date, s.Incrementa(d, "Diaria"));
            // In the enum overload the count multiplies the step: Quinzenal × −2 goes back 30
            // days, Mensal × 3 reaches April 30, MensalTrintaDias × 2 adds 60 days, and Anual
            // returns the date without its time.
            Assert.Equal(d.AddDays(-30), s.Incrementa(d, FrequenciasDeVencimentosEnum.Quinzenal, -2));
            Assert.Equal(new DateTime(2023, 4, 30, 10, 30, 0), s.Incrementa(d, FrequenciasDeVencimentosEnum.Mensal, 3));
            Assert.Equal(d.AddDays(60), s.Incrementa(d, FrequenciasDeVencimentosEnum.MensalTrintaDias, 2));
            Assert.Equal(d.Date, s.Incrementa(d, FrequenciasDeVencimentosEnum.Anual, 1));
        }

        [Fact]
        public void EPMParser_texto_e_bytes()
        {
            // The text form takes the seven-digit number after four spaces, and "12.345-6" gives
            // "12345"; with no such gap, or only five plain digits after it, the result is empty.
            var p = new EPMParser();
            Assert.Equal("1234567", p.Parse("EPM0001    1234567 resto"));
            Assert.Equal("12345", p.Parse("E    12.345-6"));
            Assert.Equal("", p.Parse("EPM000012345    1234567"));
            // The byte form decodes UTF-16 and takes the first run of seven digits after a
            // carriage return and four spaces, so 7654321 wins over the later 1234567.
            Assert.Equal("1234567", p.Parse(Encoding.Unicode.GetBytes("EPM\r    1234567\r\n")));
            Assert.Equal("7654321", p.Parse(Encoding.Unicode.GetBytes("X\r\n\r    7654321\r    1234567")));
            Assert.Equal("", p.Parse(Encoding.Unicode.GetBytes("EPM sem marcador nenhum")));
            Assert.Equal("", p.Parse("EPM0001    12345"));
            Assert.Equal("", p.Parse(Encoding.Unicode.GetBytes("EPM sem marcador\r    12345")));
        }

        [Fact]
        public void Formatadores()
        {
            // Eight digits become 5-3 with a dash, with spaces and punctuation stripped first;
            // "1234" has the wrong length and comes back unchanged.
            Assert.Equal(new[] { "01310-100", "01310-100", "1234" }, new[] { "01310100", " 01.310-100 ", "1234" }.Select(FormatadorDeCep.Formata));
            Assert.Equal("01310100", FormatadorDeCep.Desformata(" 01310-100"));
            var f = new FormatadorDeCnpjCpf();
            // Fourteen digits get the CNPJ mask and eleven the CPF mask; text that is already
            // masked comes back unchanged.
            Assert.Equal("11.222.333/0001-81", f.Formata("11222333000181"));
            Assert.Equal("529.982.247-25", f.Formata("52998224725"));
            Assert.Equal("11.222.333/0001-81", f.Formata("11.222.333/0001-81"));
            Assert.Equal("529.982.247-25", f.Formata("529.982.247-25"));
            Assert.Equal("11222333000181", f.RemoveFormatacao("11.222.333/0001-81"));
            // Letters survive RemoveFormatacao, and the alphanumeric CNPJ passes ValidadorDeCnpj.
            Assert.Equal("X7K2M9P4000169", f.RemoveFormatacao("X7.K2M.9P4/0001-69"));
            Assert.True(ValidadorDeCnpj.Valida(f.RemoveFormatacao("X7.K2M.9P4/0001-69")));
            // Plates are upper-cased and seven-character ones get a dash after the three letters,
            // in both the old and the newer letter-in-the-middle pattern; other lengths keep their
            // own layout.
            Assert.Equal(new[] { "ABC-1234", "ABC-1D23", "AB-12", "AB12" }, new[] { "abc 1234", "abc1d23", "ab-12", "ab12" }.Select(FormatadorDePlacaDeVeiculo.Format));
            var t = new FormatadorDeTelefone();
            // Ten digits get a space after the area code, eleven do not; null gives an empty
            // string.
            Assert.Equal("(41) 3333-4444", t.Formata(" 4133334444 "));
            Assert.Equal("(41)99999-8888", t.Formata("41999998888"));
            Assert.Equal("", t.Formata(null));
        }

        [Fact]
        public void GeradorDeHistoricoDaFolhaDePagamento_padrao_e_marcadores()
        {
            var g = new GeradorDeHistoricoDaFolhaDePagamento();
            var mar = new DateTime(2024, 3, 5);
            // Without a template the default text keeps the name as given; with a template, the
            // bracketed markers are matched in any case and the result is trimmed and upper-cased.
            Assert.Equal("FOLHA DE PAGAMENTO 03/2024 Ana", g.GeraHistorico(null, "x", "Ana", "1", mar));
            Assert.Equal("FOLHA MENSALISTA ANA CEI 123 03/2024", g.GeraHistorico(" Folha [categoria] [Funcionario] cei [CEI] [mes]/[ano] ", "Mensalista", "Ana", "123", mar));
            // A null category empties its marker and leaves the double space between name and
            // date.
            Assert.Equal("ANA  11/1999", g.GeraHistorico("[FUNCIONARIO] [CATEGORIA] [MES]/[ANO]", null, "Ana", null, new DateTime(1999, 11, 1)));
        }

        [Fact]
        public void GeradorDeNumerosSemelhantes_Gera()
        {
            var g = new GeradorDeNumerosSemelhantes();
            // Gera(12) gives 19 numbers, among them 2, 22, 92, 10 and 19; Gera(305) gives 28 and
            // Gera(0) none.
            var doze = g.Gera(12);
            Assert.Equal(19, doze.Count);
            Assert.All(new[] { 2, 22, 92, 10, 19 }, n => Assert.Contains(n, doze));
            Assert.Equal(28, g.Gera(305).Count);
            Assert.Empty(g.Gera(0));
        }

        [Fact]
        public void HistoricoContabilParser_remove_parcela_e_vencimento()
        {
            var p = new HistoricoContabilParser();
            // PARCELA, PARC. and PARC followed by n/m are cut on each line, keeping the space
            // before them; "parc 1" without a slash and words like PARCERIA stay.
            Assert.Equal("PAGTO FORN ", p.RemoveParcela("PAGTO FORN PARCELA 1/3"));
            Assert.Equal("NF 10 \nNF 11 ", p.RemoveParcela("NF 10 PARC. 2/3\nNF 11 PARC 3/3"));
            Assert.Equal("NF 10 parc 1", p.RemoveParcela("NF 10 parc 1"));
            Assert.Equal("PAGTO PARCERIA AGRICOLA", p.RemoveParcela("PAGTO PARCERIA AGRICOLA"));
            // VENCTO, VENCIMENTO and VENC. followed by a date are cut the same way, while VENCEDOR
            // stays.
            Assert.Equal("PREMIO AO VENCEDOR", p.RemoveVencimento("PREMIO AO VENCEDOR"));
            Assert.Equal("NF 10 ", p.RemoveVencimento("NF 10 VENCTO 10/05"));
            Assert.Equal("NF 10 \nNF 11 ", p.RemoveVencimento("NF 10 VENCIMENTO 10/05\nNF 11 VENC. 11/05"));
        }

        [Fact]
        public void ObservacoesDeNotaFiscalParser_ordem_e_placa()
        {
            var p = new ObservacoesDeNotaFiscalParser();
            // The number counts after "os" or "Autorização de serviço nº" but not after "Pedido";
            // a different number, empty text fail, and a null number always matches.
            Assert.True(p.ContemNumeroDaOrdemDeServico("Ref. os 4120 de maio", "4120"));
            Assert.True(p.ContemNumeroDaOrdemDeServico("Autorização de serviço nº 88", "88"));
            Assert.False(p.ContemNumeroDaOrdemDeServico("Pedido 4120", "4120"));
            Assert.False(p.ContemNumeroDaOrdemDeServico("O.S. 4120", "999"));
            Assert.False(p.ContemNumeroDaOrdemDeServico("", "1"));
            Assert.True(p.ContemNumeroDaOrdemDeServico("x", null));
            // The plate matches whatever the case and with a dash, space or dot inside; one
            // different digit fails, null notes fail, and an empty plate always matches.
            Assert.Equal(new[] { true, true, true, true, false },
                new[] { "placa abc1234", "placa abc-1234", "abc 1234", "ABC.1234", "ABC 1235" }.Select(o => p.ContemPlacaDoVeiculo(o, "ABC1234")));
            Assert.False(p.ContemPlacaDoVeiculo(null, "ABC1234"));
            Assert.True(p.ContemPlacaDoVeiculo("x", ""));
        }
    }
}
