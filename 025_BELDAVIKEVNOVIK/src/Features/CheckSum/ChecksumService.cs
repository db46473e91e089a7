/*
 * Computes a file's MD5 hash and returns it as a lowercase hexadecimal string with no separators,
 * always 32 characters long.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace BELDAVIK.EVNOVIK.Features.CheckSum
{
    public class ChecksumService : IChecksumService
    {
        public string GetFileCheckSum(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            {
                // The file is streamed into the hash rather than read into memory all at once.
                using (FileStream stream = File.OpenRead(filePath))
                {
                    // BitConverter yields text like "0A-1B"; dropping the dashes and lowercasing
                    // gives "0a1b".
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }
}
