/*
 * Turns text into a base64 string of its gzip-compressed UTF-8 bytes, and Decompress undoes those
 * steps in reverse order, so the output of Compress reads back to the original text.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Infra.Service
{
    public class GZipBase64Compressor
    {
        public string Compress(string stringToCompress)
        {
            byte[] encoded = System.Text.Encoding.UTF8.GetBytes(stringToCompress);
            byte[] compressed;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The GZipStream must be disposed before ToArray below, because disposal writes
                // the final compressed block; reading the buffer earlier would give truncated
                // data.
                using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Compress))
                {
                    gZipStream.Write(encoded, 0, encoded.Length);
                }

                compressed = memoryStream.ToArray();
            }

            return Convert.ToBase64String(compressed);
        }

        public string Decompress(string gzipString)
        {
            // Throws FormatException when the input is not valid base64, before any decompression
            // starts.
            byte[] gZipBuffer = Convert.FromBase64String(gzipString);

            using (MemoryStream memoryStream = new MemoryStream(gZipBuffer))
            {
                using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    using (MemoryStream outBuffer = new MemoryStream())
                    {
                        gZipStream.CopyTo(outBuffer);

                        byte[] decompressed = outBuffer.ToArray();
                        return Encoding.UTF8.GetString(decompressed);
                    }
                }
            }
        }
    }
}
