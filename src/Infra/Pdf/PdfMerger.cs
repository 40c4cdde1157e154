/*
 * Joins PDFs given as byte arrays into one A4 document in memory, copying every page of each input
 * in order through a single PdfWriter and its direct content.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.IO;

namespace Infra.Pdf
{
    public class PdfMerger
    {
        public byte[] Merge(IEnumerable<byte[]> arquivos)
        {
            var streamMerged = new MemoryStream();
            Document documento = new Document();
            PdfWriter writer = PdfWriter.GetInstance(documento, streamMerged);
            documento.SetPageSize(PageSize.A4);
            documento.Open();

            var cb = writer.DirectContent;

            foreach (var arquivo in arquivos)
            {

                PdfReader reader = new PdfReader(arquivo);
                //Obtem número de páginas do arquivo original 
                int nroPaginas = reader.NumberOfPages;

                //Cria arquivo final, copiando as páginas do arquivo original para o novo 
                for (int nroPag = 1; nroPag <= nroPaginas; nroPag++)
                {
                    // The page size applies to the next page created, so it is set before NewPage
                    // to make each copied page A4.
                    documento.SetPageSize(PageSize.A4);
                    documento.NewPage();

                    PdfImportedPage page = writer.GetImportedPage(reader, nroPag);

                    // The imported page is drawn at the lower-left origin without scaling.
                    cb.AddTemplate(page, 0, 0);
                }


            }

            // Closing finishes writing the PDF into the stream; reading the bytes before this
            // would give an incomplete file.
            documento.Close();

            return streamMerged.ToArray();
        }
    }
}
