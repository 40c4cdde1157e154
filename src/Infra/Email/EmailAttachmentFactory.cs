/*
 * Builds a mail attachment from an attachment prototype. It writes the prototype's text content
 * into an in-memory stream, then labels the attachment with the prototype's MIME type and file
 * name.
 */
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;

namespace Infra.Email{
    public class EmailAttachmentFactory {
        public Attachment Create(PrototipoDeAnexo arquivo) {
            var arquivoEmMemoria=new MemoryStream();
            // Text is encoded with Encoding.Default. The stream is left open because the
            // attachment reads from it afterwards.
            var writer=new StreamWriter(arquivoEmMemoria,Encoding.Default);
            var contentType=new ContentType(arquivo.Tipo);
            writer.Write(arquivo.Conteudo);
            writer.Flush();
            // Rewinds to the start so the attachment reads the written content rather than
            // nothing.
            arquivoEmMemoria.Position=0;
            var anexo=new Attachment(arquivoEmMemoria,contentType);
            anexo.ContentDisposition.FileName=arquivo.Nome;
            return anexo;
        }
    }
}
