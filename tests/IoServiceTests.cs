/*
 * Tests the Infra.Service helpers for file signatures, gzip and zip, XML extraction, XML
 * serialization, tracing and global exception logging. The gzip, zip and base64 helpers wrap the
 * same accented UTF-8 XML in each form the code under test must read, so any encoding slip shows
 * on the way back. The Tracer and logger tests touch process-wide outputs: a Trace listener,
 * removed in finally, and a log file in ApplicationData.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infra.Service;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Public, with a public parameterless constructor and settable properties, as XmlSerializer
    /// requires for the round trips below.
    /// </summary>
    public class Pessoa
    {
        public string Nome { get; set; }
        public int Idade { get; set; }
    }

    public class IoServiceTests
    {
        /// <summary>
        /// Lacks an XML declaration; IsXml below refuses it while accepting text that starts with
        /// one.
        /// </summary>
        const string Xml = "<nota><obs>Ação é ótima</obs></nota>";
        static readonly byte[] Utf8 = Encoding.UTF8.GetBytes(Xml);

        static byte[] gzip(byte[] dados)
        {
            var stream = new MemoryStream();
            using (var gz = new GZipStream(stream, CompressionMode.Compress))
                gz.Write(dados, 0, dados.Length);
            // Read only after the using block: disposing GZipStream writes the last block and
            // footer, and MemoryStream.ToArray still works once the stream is closed.
            return stream.ToArray();
        }

        static byte[] zip(byte[] dados)
        {
            var stream = new MemoryStream();
            // With null dados the archive holds no entries, the case in which UnzipUTF8 is
            // expected to return null.
            using (var arquivo = new ZipArchive(stream, ZipArchiveMode.Create))
                if (dados != null)
                    using (var entrada = arquivo.CreateEntry("nota.xml").Open())
                        entrada.Write(dados, 0, dados.Length);
            return stream.ToArray();
        }

        static byte[] base64(byte[] dados) => Encoding.ASCII.GetBytes(Convert.ToBase64String(dados));

        [Fact]
        public void FileTypeCheckerComparaAsAssinaturas()
        {
            var checker = new FileTypeChecker();
            byte[] ascii(string s) => Encoding.ASCII.GetBytes(s);
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0 };

            Assert.True(checker.IsPdf(ascii("%PDF-1.7")));
            Assert.False(checker.IsPdf(Utf8));
            Assert.True(checker.IsXml(ascii("<?xml version=\"1.0\"?><a/>")));
            Assert.False(checker.IsXml(Utf8));
            Assert.True(checker.IsPng(png));
            // The PNG signature is 8 bytes; its first 4 alone are refused, so a short buffer gives
            // false.
            Assert.False(checker.IsPng(png.Take(4).ToArray()));
            Assert.True(checker.IsGif(ascii("GIF87a")) && checker.IsGif(ascii("GIF89a")));
            Assert.True(checker.IsJpg(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0x00, 0x10, 0x4A, 0x46, 0x49, 0x46, 0x00, 0x01 }));
            // Big-endian TIFF ("MM" then 42); IsImage below also takes the little-endian "II" form
            // and a "BM" bitmap header, and gives false for null rather than throwing.
            Assert.True(checker.IsTiff(new byte[] { 0x4D, 0x4D, 0x00, 0x2A }));
            Assert.True(checker.IsImage(new byte[] { 0x49, 0x49, 0x2A, 0x00 }));
            Assert.True(checker.IsImage(ascii("BM...")));
            Assert.False(checker.IsImage(null));
        }

        [Fact]
        public void GZipBase64CompressorIdaEVoltaComAcentos()
        {
            var compressor = new GZipBase64Compressor();
            Assert.Equal(Xml, compressor.Decompress(compressor.Compress(Xml)));
            // Decompress also takes plain gzip in base64 built outside the class.
            Assert.Equal(Xml, compressor.Decompress(Convert.ToBase64String(gzip(Utf8))));
        }

        [Fact]
        public void XmlExtractorReconheceXmlPuroBase64GZipEZip()
        {
            // Raw text, base64, gzip, gzip in base64 and zip must each come back as the same
            // string.
            foreach (var dados in new[] { Utf8, base64(Utf8), gzip(Utf8), base64(gzip(Utf8)), zip(Utf8) })
                Assert.Equal(Xml, XmlExtractor.ExtrairXml(dados));

            Assert.Equal("Não foi possível extrair XML válido do conteúdo recebido.", Assert.Throws<Exception>(() => XmlExtractor.ExtrairXml(new byte[] { 1, 2, 3 })).Message);
            Assert.Equal("Conteúdo vazio.", Assert.Throws<Exception>(() => XmlExtractor.ExtrairXml(new byte[0])).Message);
        }

        [Fact]
        public void ZipUtilityDescomprimeZipEGZip()
        {
            Assert.Equal(Xml, ZipUtility.UnzipUTF8(zip(Utf8)));
            Assert.Equal(Xml, ZipUtility.UnzipUTF8(Convert.ToBase64String(zip(Utf8))));
            Assert.Null(ZipUtility.UnzipUTF8(zip(null)));
            Assert.Equal(Xml, ZipUtility.DecompressUTF8(gzip(Utf8)));
            Assert.Equal(Xml, ZipUtility.DecompressUTF8(Convert.ToBase64String(gzip(Utf8))));
        }

        [Fact]
        public void SerializerIdaEVoltaEmTodasAsFormas()
        {
            var serializer = new Serializer();
            var pessoa = new Pessoa { Nome = "João", Idade = 42 };
            var raiz = new XmlRootAttribute("gente");

            volta(serializer.FromXmlString<Pessoa>(serializer.ToXmlString(pessoa)));
            // The declaration with utf-8 comes directly before <Pessoa, with no line break
            // between.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?><Pessoa", serializer.ToXmlStringUTF8(pessoa));
            volta(serializer.FromXmlString<Pessoa>(serializer.ToXmlStringUTF8(pessoa)));
            // A plain XmlSerializer given the same namespace or root reads what these overloads
            // write.
            volta(new XmlSerializer(typeof(Pessoa), "urn:gente").Deserialize(new StringReader(serializer.ToXmlString(pessoa, "urn:gente"))));
            volta(new XmlSerializer(typeof(Pessoa), raiz).Deserialize(new StringReader(serializer.ToXmlString(pessoa, raiz))));

            void volta(object lido)
            {
                Assert.Equal("João", ((Pessoa)lido).Nome);
                Assert.Equal(42, ((Pessoa)lido).Idade);
            }
        }

        [Fact]
        public void TracerEscreveTextoETempoDecorrido()
        {
            var saida = new StringWriter();
            var listener = new TextWriterTraceListener(saida);
            Trace.Listeners.Add(listener);
            try
            {
                var tracer = new Tracer();
                Thread.Sleep(30);
                tracer.Write("início");
                tracer.WriteElapsedTime("fim");
                // TotalMilliseconds counts from construction, so the 30 ms sleep puts it at 25 or
                // more, allowing for timer coarseness.
                Assert.InRange(tracer.TotalMilliseconds, 25, 60000);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            var linhas = saida.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("início", linhas[0]);
            Assert.StartsWith("fim\t ", linhas[1]);
            // The line is "fim", a tab, a space and the time, so Substring(5) leaves the number
            // alone, e.g. "fim\t 31" gives 31.
            Assert.InRange(double.Parse(linhas[1].Substring(5)), 25, 60000);
        }

        [Fact]
        public void GlobalExceptionLoggerGravaExcecaoDaThreadDeInterface()
        {
            var log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UnhandledExceptions.log");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            // A fresh GUID makes the line unique, so entries left in the file by earlier runs
            // cannot satisfy the check.
            var marca = Guid.NewGuid().ToString();

            GlobalExceptionLogger.WireOnce();
            // Application.OnThreadException raises the ThreadException event the logger is wired
            // to, with no failing UI thread needed.
            Application.OnThreadException(new InvalidOperationException(marca));

            Assert.Contains("[GLOBAL] ThreadException | System.InvalidOperationException: " + marca, File.ReadAllText(log));
        }
    }
}
