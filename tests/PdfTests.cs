/*
 * Checks that PdfMerger.Merge joins the pages of its inputs: a one-page and a two-page PDF must
 * give three pages.
 */
using System.IO;
using Infra.Pdf;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace Tests
{
    public class PdfTests
    {
        [Fact]
        public void PdfMergerJuntaAsPaginasDosArquivos()
        {
            var resultado = new PdfMerger().Merge(new[] { pdf(1), pdf(2) });

            Assert.Equal(3, new PdfReader(resultado).NumberOfPages);
        }

        /// <summary>
        /// Builds an in-memory PDF with one paragraph per page; Close finishes the document before
        /// ToArray reads the bytes.
        /// </summary>
        static byte[] pdf(int paginas)
        {
            var stream = new MemoryStream();
            var documento = new Document();
            PdfWriter.GetInstance(documento, stream);
            documento.Open();
            for (var i = 1; i <= paginas; i++)
            {
                documento.NewPage();
                documento.Add(new Paragraph("Página " + i));
            }
            documento.Close();
            return stream.ToArray();
        }
    }
}
