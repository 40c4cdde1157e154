/*
 * Stream helpers. One guesses a stream's text encoding from its byte order mark, and the other
 * copies the rest of a stream into a byte array.
 */
using System.IO;
using System.Text;

namespace Infra.TypeExtension
{
    public static class StreamExtension
    {
        public static Encoding GetEncoding(this Stream value)
        {
            // Peek forces a buffered read so BOM detection runs. Without a BOM the result is
            // Encoding.Default, and the stream position has moved.
            var reader = new StreamReader(value, Encoding.Default, true);
            reader.Peek();
            return reader.CurrentEncoding;
        }

        public static byte[] ToByteArray(this Stream value)
        {
            // Reads in 32 KB chunks from the current position until Read returns 0.
            var buffer = new byte[32768];
            using (var ms = new MemoryStream())
            {
                while (true)
                {
                    var read = value.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        return ms.ToArray();

                    ms.Write(buffer, 0, read);
                }
            }
        }
    }
}
