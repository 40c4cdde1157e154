/*
 * Recovers XML text from a byte array that may be plain XML in one of several encodings, Base64
 * text, a GZip stream, a ZIP archive, or Base64 of GZip or ZIP data. ExtrairXml tries these forms
 * in a fixed order and returns the first candidate that decodes, starts with '<' and parses as
 * XML. Failures along the way are swallowed so the next form can be tried, and it throws only when
 * every form fails.
 */
using System;
using System.IO;
using System.Text;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Infra.Service
{
    public static class XmlExtractor
    {
        public static string ExtrairXml(byte[] dados)
        {
            if (dados == null || dados.Length == 0)
                throw new Exception("Conteúdo vazio.");

            // XML puro
            string texto = TentarDecodificarTextoXml(dados);
            if (texto != null)
                return texto;

            //  isso pode ser base64 ou comprimido
            string stringConteudo = Encoding.ASCII.GetString(dados).Trim();

            // ASCII decoding turns any byte above 127 into '?', which PareceBase64 rejects, so
            // binary GZip or ZIP data skips this branch.
            if (PareceBase64(stringConteudo))
            {
                // A FormatException from malformed Base64 is caught below, and the raw-byte
                // attempts still run afterwards.
                try
                {
                    byte[] bytesBase64 = Convert.FromBase64String(stringConteudo);

                    texto = TentarDecodificarTextoXml(bytesBase64);
                    if (texto != null)
                        return texto;

                    texto = TentarGZip(bytesBase64) ?? TentarZip(bytesBase64);
                    if (texto != null)
                        return texto;
                }
                catch { }
            }

            texto = TentarGZip(dados);
            if (texto != null)
                return texto;

            texto = TentarZip(dados);
            if (texto != null)
                return texto;

            throw new Exception("Não foi possível extrair XML válido do conteúdo recebido.");
        }

        // ===== Auxiliares =====

        private static string TentarGZip(byte[] bytes)
        {
            // GZip data begins with the bytes 1F 8B; checking them first avoids a decompression
            // attempt on anything else.
            if (!(bytes.Length >= 2 && bytes[0] == 0x1F && bytes[1] == 0x8B))
                return null;

            try
            {
                using (var ms = new MemoryStream(bytes))
                using (var gz = new GZipStream(ms, CompressionMode.Decompress))
                using (var outMs = new MemoryStream())
                {
                    gz.CopyTo(outMs);
                    return TentarDecodificarTextoXml(outMs.ToArray());
                }
            }
            catch
            {
                return null;
            }
        }

        private static string TentarZip(byte[] bytes)
        {
            if (!(bytes.Length >= 2 && bytes[0] == 0x50 && bytes[1] == 0x4B))
                return null;

            try
            {
                using (var ms = new MemoryStream(bytes))
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Read, false))
                {
                    // Prefers the first entry whose name ends in .xml in any letter case,
                    // otherwise falls back to the first entry; an empty archive gives null.
                    var entry = zip.Entries.FirstOrDefault(e =>
                                    e.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                                ?? zip.Entries.FirstOrDefault();

                    if (entry == null)
                        return null;

                    using (var es = entry.Open())
                    using (var outMs = new MemoryStream())
                    {
                        es.CopyTo(outMs);
                        return TentarDecodificarTextoXml(outMs.ToArray());
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        private static string TentarDecodificarTextoXml(byte[] bytes)
        {
            // Encodings are tried in order, and the UTF-8 decoder replaces invalid bytes instead
            // of throwing. For "<a/>" stored as UTF-16LE, UTF-8 yields "<" followed by null
            // characters, which passes the '<' check but fails parsing, so Unicode is tried next
            // and returns "<a/>".
            Encoding[] tentativas =
            {
                new UTF8Encoding(false, false),
                Encoding.Unicode,
                Encoding.BigEndianUnicode,
                Encoding.Default,
                Encoding.GetEncoding(1252)
            };

            foreach (var enc in tentativas)
            {
                try
                {
                    // Trimming removes byte-order marks, zero-width spaces, nulls and whitespace
                    // at both ends, so a leading BOM does not block the '<' check.
                    string s = enc.GetString(bytes)
                                  .Trim('\uFEFF', '\u200B', '\0', ' ', '\r', '\n', '\t');

                    if (!PareceXml(s))
                        continue;

                    if (EhXmlValido(s))
                        return s;
                }
                catch { }
            }

            return null;
        }

        private static bool PareceXml(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return false;
            var t = s.TrimStart();
            return t.StartsWith("<");
        }

        private static bool EhXmlValido(string s)
        {
            try
            {
                XDocument.Parse(s, LoadOptions.PreserveWhitespace);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static bool PareceBase64(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return false;

            s = s.Trim();
            // The length without line breaks must be a multiple of four: "abcd1234" with 8
            // characters passes, while "abc1234" with 7 is rejected.
            if (s.Replace("\r", "").Replace("\n", "").Length % 4 != 0)
                return false;

            return s.All(c =>
                char.IsLetterOrDigit(c) ||
                c == '+' || c == '/' ||
                c == '=' || c == '\r' || c == '\n'
            );
        }

    }

}
