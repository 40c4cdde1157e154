/*
 * Identifies a file's format by comparing its leading bytes with fixed signatures held in static
 * arrays. Each Is* method takes a prefix of the input as long as one signature and compares it
 * element by element, so input shorter than the signature does not match. Exceptions, such as the
 * one Take raises for a null array, are caught and reported as false. IsImage combines the image
 * checks and leaves out the PDF and XML ones.
 */
using System;
using System.Linq;

namespace Infra.Service
{
    public class FileTypeChecker
    {
        /// <summary>
        /// Signatures are compared only against the start of the file; they range from two to
        /// twelve bytes, so each check reads a different number of leading bytes.
        /// </summary>
        private static readonly byte[] pdf = new byte[] { 0x25, 0x50, 0x44, 0x46 };
        private static readonly byte[] png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        private static readonly byte[] bmp = new byte[] { 0x42, 0x4D };
        private static readonly byte[] Gif87A = new byte[] { 0x47, 0x49, 0x46, 0x38, 0x37, 0x61 };
        private static readonly byte[] Gif89A = new byte[] { 0x47, 0x49, 0x46, 0x38, 0x39, 0x61 };
        private static readonly byte[] jpg = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0x00, 0x10, 0x4A, 0x46, 0x49, 0x46, 0x00, 0x01 };
        private static readonly byte[] tiff = new byte[] { 0x4D, 0x4D, 0x00, 0x2A };
        private static readonly byte[] tiffLittleEndian = new byte[] { 0x49, 0x49, 0x2A, 0x00 };
        private static readonly byte[] xml = new byte[] { 0x3C, 0x3F, 0x78, 0x6D, 0x6C };

        public bool IsXml(byte[] file)
        {
            try
            {
                // Take yields at most xml.Length bytes, so SequenceEqual is false when the file is
                // shorter or differs anywhere in that prefix; an empty array returns false.
                return xml.SequenceEqual(file.Take(xml.Length));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsPdf(byte[] file)
        {
            try
            {
                return pdf.SequenceEqual(file.Take(pdf.Length));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsPng(byte[] file)
        {
            try
            {
                return png.SequenceEqual(file.Take(png.Length));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsBmp(byte[] file)
        {
            try
            {
                return bmp.SequenceEqual(file.Take(bmp.Length));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsGif(byte[] file)
        {
            try
            {
                // Two six-byte variants are accepted; the second comparison runs only when the
                // first fails.
                return Gif87A.SequenceEqual(file.Take(Gif87A.Length)) || Gif89A.SequenceEqual(file.Take(Gif89A.Length));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsJpg(byte[] file)
        {
            try
            {
                // A file matches only when all twelve bytes are equal; sharing just the first few
                // is not enough.
                return jpg.SequenceEqual(file.Take(jpg.Length));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsTiff(byte[] file)
        {
            try
            {
                // Either byte order: "MM" big-endian or "II" little-endian.
                return tiff.SequenceEqual(file.Take(tiff.Length)) || tiffLittleEndian.SequenceEqual(file.Take(tiffLittleEndian.Length));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsImage(byte[] file)
        {
            // Short-circuits at the first match; a null array goes through each check's catch and
            // ends as false.
            return IsPng(file) || IsBmp(file) || IsGif(file) || IsJpg(file) || IsTiff(file);
        }
    }
}
