/*
 * Turns ZIP or GZip data, given raw or as Base64 text, into a UTF-8 string; each string overload
 * decodes the Base64 and hands the bytes to its byte-array twin.
 */
using System.Linq;
using System.Text;
using System.IO.Compression;
using System.IO;

namespace Infra.Service
{
    public class ZipUtility
    {
        public static string UnzipUTF8(byte[] zippedBuffer)
        {
            var zippedStream = new MemoryStream(zippedBuffer);
            var archive = new ZipArchive(zippedStream);

            // Only the first entry is read, whatever its name; an archive with no entries returns
            // null.
            var entry = archive.Entries.FirstOrDefault();
            if (entry == null) return null;

            var unZippedEntryStream = entry.Open();
            var ms = new MemoryStream();
            unZippedEntryStream.CopyTo(ms);

            var unzippedArray = ms.ToArray();
            // Encoding.UTF8.GetString keeps a leading byte-order mark as U+FEFF in the result.
            return Encoding.UTF8.GetString(unzippedArray);
        }

        public static string UnzipUTF8(string zippedString)
        {
            var zippedData = System.Convert.FromBase64String(zippedString);
            return UnzipUTF8(zippedData);
        }


        public static string DecompressUTF8(byte[] compressedBuffer)
        {
            var zippedStream = new MemoryStream(compressedBuffer);
            // The input must be a GZip stream; ZIP data here makes decompression throw.
            var decompressor = new GZipStream(zippedStream, CompressionMode.Decompress);
            var ms = new MemoryStream();
            decompressor.CopyTo(ms);
            var decompressedArray = ms.ToArray();
            return Encoding.UTF8.GetString(decompressedArray);
        }

        public static string DecompressUTF8(string compressedString)
        {
            var compressedData = System.Convert.FromBase64String(compressedString);
            return DecompressUTF8(compressedData);
        }
    }
}
