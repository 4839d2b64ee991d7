/*
 * Turns a string into UTF-8 bytes, GZip-compresses them and encodes the result as Base64.
 * Decompress reverses exactly those steps, so it only accepts text produced by the same chain.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// GZip-packs a string into Base64 text and back.
    /// </summary>
    public static class StringCompression
    {
        public static string Compress(string text)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                // Runs after the GZipStream has been disposed, which writes its last block and
                // footer. MemoryStream.ToArray still works after the stream has been closed.
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string Decompress(string compressed)
        {
            // Text that is not valid Base64 throws FormatException here.
            using (var input = new MemoryStream(Convert.FromBase64String(compressed)))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
