/*
 * Computes an MD5 digest as lowercase hex, either from a stream read from its current position to
 * its end, or from a file opened read-only and handed to the stream overload.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace PRIRONOR.PDR.Client.Impl
{
    public static class Md5Helper
    {
        public static string CalculateMd5(Stream sourceStream)
        {
            using (var md5 = MD5.Create()) {
                var hash = md5.ComputeHash(sourceStream);
                // Turns "0A-1B-…" into "0a1b…", giving 32 characters for the 16-byte digest.
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }

        public static string CalculateMd5(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
                return CalculateMd5(stream);
            }
        }
    }
}
