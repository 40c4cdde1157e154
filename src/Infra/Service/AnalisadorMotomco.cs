/*
 * Reads the text lines of a report whose pages each start with a line containing MOTOMCO, splits
 * them into pages, and pulls single values out of each page. ExtraiPaginas runs first on the whole
 * file, and every other method takes one page it returned, so index 0 of a page is the marker
 * line. Header fields come from fixed line positions 4 to 8. Measurements come from the first line
 * containing a case-sensitive label, reduced to digits and dots and parsed as a decimal.
 */
namespace Infra.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class AnalisadorMotomco
    {
        private const string Umidade = "UMIDADE";
        private const string Temperatura = "TEMPERATURA";
        private const string PesoHectolitrico = "PESO HECTOLITRO";
        private const string Impurezas = "IMPUREZA";
        private const string Avariados = "AVARIADO";

        /// <summary>
        /// Lines before the first marker line are dropped, and each later marker line closes the
        /// current page and starts a new one. For lines [x, M1, a, M2, b], where M1 and M2 hold the
        /// marker, the result is [[M1, a], [M2, b]]. With no marker line the list is empty.
        /// </summary>
        public List<List<string>> ExtraiPaginas(List<string> arquivo)
        {
            var retorno = new List<List<string>>();
            var inicioDaMensagem = arquivo.FirstOrDefault(s => s.Contains("MOTOMCO"));
            if (inicioDaMensagem == null) return retorno;

            var inicio = arquivo.IndexOf(inicioDaMensagem);
            var fim = arquivo.Count - 1;
            var paginaTmp = new List<string>();
            for (int i = inicio; i <= fim; i++)
            {
                if (arquivo[i].Contains("MOTOMCO"))
                {
                    if (paginaTmp.Any())
                    {
                        // A copy is stored because paginaTmp is cleared and reused for the next
                        // page.
                        retorno.Add(paginaTmp.ToList());
                        paginaTmp.Clear();
                    }
                }

                paginaTmp.Add(arquivo[i]);
            }

            // The last page has no following marker to close it, so it is added here.
            if(paginaTmp.Any())
                retorno.Add(paginaTmp.ToList());

            return retorno;
        }

        /// <summary>
        /// The fifth line is stripped to its digits and read by position: characters 0-1 are the
        /// day, 2-3 the month, 4-7 the year, 8-9 the hour, 10-11 the minute and 12-13 the second.
        /// The line must therefore carry those fourteen digits in that order.
        /// </summary>
        public DateTime ExtraiDataEHora(List<string> pagina)
        {
            var data = pagina.ElementAt(4);
            if (data == null) return DateTime.Now;
            data = Regex.Replace(data, @"[^\d.]", "");
            data = data.Replace(".", ",");

            var dia = Convert.ToInt32(data.Substring(0, 2));
            var mes = Convert.ToInt32(data.Substring(2, 2));
            var ano = Convert.ToInt32(data.Substring(4, 4));

            var hora = Convert.ToInt32(data.Substring(8, 2));
            var minuto = Convert.ToInt32(data.Substring(10, 2));
            var segundo = Convert.ToInt32(data.Substring(12, 2));

            return new DateTime(ano, mes, dia, hora, minuto, segundo);
        }

        public string ExtraiPlacaDoVeiculo(List<string> pagina)
        {
            var data = pagina.ElementAt(5);
            if (data == null) return null;
            return data.Replace("Placa:", "").Trim();
        }

        public string ExtraiNumeroDoLote(List<string> pagina)
        {
            var data = pagina.ElementAt(6);
            if (data == null) return null;
            return data.Replace("Lote:", "").Trim();
        }

        public int? ExtraiNumeroDaAmostra(List<string> pagina)
        {
            var data = pagina.ElementAt(7);
            if (data == null) return null;
            // Every digit on the eighth line is kept and joined, so digits outside the sample
            // number become part of it. A line with no digit gives null.
            data = Regex.Replace(data, @"[^\d.]", "");

            return !string.IsNullOrEmpty(data) ? Convert.ToInt32(data) : (int?) null;
        }

        public string ExtraiNomeDoProduto(List<string> pagina)
        {
            var data = pagina.ElementAt(8);
            if (data == null) return null;
            return data.Replace("PRODUTO:", "").Trim();
        }

        /// <summary>
        /// For a line UMIDADE 13.5 the text shrinks to 13.5, and the dot becomes a comma before
        /// Convert.ToDecimal, which reads it with the current culture. A missing label or a line
        /// without digits gives null. The four methods below repeat these steps with their own
        /// label.
        /// </summary>
        public decimal? ExtraiUmidade(List<string> pagina)
        {
            var data = pagina.FirstOrDefault(l => l.Contains(Umidade));
            if (data == null) return null;
            data = Regex.Replace(data, @"[^\d.]", "");
            data = data.Replace(".", ",");

            return !string.IsNullOrEmpty(data) ? Convert.ToDecimal(data) : (decimal?)null;
        }

        public decimal? ExtraiTemperatura(List<string> pagina)
        {
            var data = pagina.FirstOrDefault(l => l.Contains(Temperatura));
            if (data == null) return null;
            data = Regex.Replace(data, @"[^\d.]", "");
            data = data.Replace(".", ",");

            return !string.IsNullOrEmpty(data) ? Convert.ToDecimal(data) : (decimal?)null;
        }
        
        public decimal? ExtraiPesoHectolitrico(List<string> pagina)
        {
            var data = pagina.FirstOrDefault(l => l.Contains(PesoHectolitrico));
            if (data == null) return null;
            data = Regex.Replace(data, @"[^\d.]", "");
            data = data.Replace(".", ",");

            return !string.IsNullOrEmpty(data) ? Convert.ToDecimal(data) : (decimal?)null;
        }

        public decimal? ExtraiImpurezas(List<string> pagina)
        {
            var data = pagina.FirstOrDefault(l => l.Contains(Impurezas));
            if (data == null) return null;
            data = Regex.Replace(data, @"[^\d.]", "");
            data = data.Replace(".", ",");

            return !string.IsNullOrEmpty(data) ? Convert.ToDecimal(data) : (decimal?)null;
        }

        public decimal? ExtraiAvariados(List<string> pagina)
        {
            var data = pagina.FirstOrDefault(l => l.Contains(Avariados));
            if (data == null) return null;
            data = Regex.Replace(data, @"[^\d.]", "");
            data = data.Replace(".", ",");

            return !string.IsNullOrEmpty(data) ? Convert.ToDecimal(data) : (decimal?)null;
        }
    }
}
