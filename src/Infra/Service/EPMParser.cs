/*
 * Extracts up to seven digits that follow a run of four spaces, from either a string or raw bytes.
 * The byte overload looks for a carriage return followed by the same four spaces, with zero bytes
 * interleaved, and reads every second byte after it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Infra.Service
{
    public class EPMParser
    {
        public string Parse(string conteudo)
        {
            if (conteudo == null) return string.Empty;
            // Text shorter than 11 characters cannot reach the last offset read below.
            if (conteudo.Length < 11) return string.Empty;

            var lineLimitChars = new[] { ' ', ' ', ' ', ' ' };
            var lineLimit = new string(lineLimitChars);

            // IndexOf finds the first run of four spaces, and a longer run matches at its start.
            // The marker must begin within the first twelve characters.
            var lineWithCNPJ = conteudo.IndexOf(lineLimit);

            // Text that ends within 11 characters after the marker position holds no full number.
            if (lineWithCNPJ == -1 || lineWithCNPJ > 11 || lineWithCNPJ + 10 >= conteudo.Length) return string.Empty;

            var cnpj = string.Empty;

            // The seven characters right after the marker, at offsets 4 to 10, are joined and then
            // reduced to digits, so any non-digit among them shortens the result.
            cnpj += conteudo.ElementAt(lineWithCNPJ + 4).ToString();
            cnpj += conteudo.ElementAt(lineWithCNPJ + 5).ToString();
            cnpj += conteudo.ElementAt(lineWithCNPJ + 6).ToString();
            cnpj += conteudo.ElementAt(lineWithCNPJ + 7).ToString();
            cnpj += conteudo.ElementAt(lineWithCNPJ + 8).ToString();
            cnpj += conteudo.ElementAt(lineWithCNPJ + 9).ToString();
            cnpj += conteudo.ElementAt(lineWithCNPJ + 10).ToString();

            return Regex.Replace(cnpj, @"[^\d]", "");
        }

        public string Parse(byte[] conteudo)
        {
            if (conteudo == null) return string.Empty;
            if (conteudo.Length < 22) return string.Empty;

            var lineLimitChars = new[] { '\r', '\0', ' ', '\0', ' ', '\0', ' ', '\0', ' ' };
            var lineLimit = lineLimitChars.Select(c => (byte)c).ToArray();

            var lineWithCNPJ = indexOf(conteudo, lineLimit);

            // Unlike the string overload, the marker may start anywhere. This check keeps offset
            // 22 inside the array.
            if (lineWithCNPJ == -1 || lineWithCNPJ + 22 >= conteudo.Length) return string.Empty;

            var cnpj = string.Empty;
            // Offsets 10 to 22 step by two, taking one byte of each two-byte unit after the
            // nine-byte marker and casting it straight to a char.
            cnpj += ((char)conteudo.ElementAt(lineWithCNPJ + 10)).ToString();
            cnpj += ((char)conteudo.ElementAt(lineWithCNPJ + 12)).ToString();
            cnpj += ((char)conteudo.ElementAt(lineWithCNPJ + 14)).ToString();
            cnpj += ((char)conteudo.ElementAt(lineWithCNPJ + 16)).ToString();
            cnpj += ((char)conteudo.ElementAt(lineWithCNPJ + 18)).ToString();
            cnpj += ((char)conteudo.ElementAt(lineWithCNPJ + 20)).ToString();
            cnpj += ((char)conteudo.ElementAt(lineWithCNPJ + 22)).ToString();

            return Regex.Replace(cnpj, @"[^\d]", "");
        }

        /// <summary>
        /// Scans left to right and returns the first position where needle occurs, or -1 if it
        /// never does.
        /// </summary>
        private int indexOf(byte[] haystack, byte[] needle)
        {
            for (int i = 0; i <= haystack.Length - needle.Length; i++)
            {
                if (match(haystack, needle, i))
                {
                    return i;
                }
            }
            return -1;
        }

        private  bool match(byte[] haystack, byte[] needle, int start)
        {
            if (needle.Length + start > haystack.Length)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < needle.Length; i++)
                {
                    if (needle[i] != haystack[i + start])
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
