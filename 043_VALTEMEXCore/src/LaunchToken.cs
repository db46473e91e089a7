/*
 * Produces and checks short-lived tokens: a SHA-1 digest, written as 40 lowercase hex characters,
 * of a UTC minute, a fixed shared secret and a caller-supplied hash string. IsTokenValid
 * recomputes the digest for each minute within four of the current UTC time. A token therefore
 * passes only when both sides use the same hash string and their clocks agree within that window.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VALTEMEX.Core
{
    public class LaunchToken
    {
        private const string SharedPassword = "<shared-password>";
        private const int MinutesToCheck = 4;

        private static string ComputeToken(DateTime dt, string tokenHash)
        {
            SHA1 sha = SHA1.Create();
            StringBuilder sb = new StringBuilder();

            // The date and time parts are appended as plain integers with no padding or
            // separators, and seconds are left out, so every instant within one minute gives the
            // same token.
            sb.Append(dt.Year);
            sb.Append(dt.Month);
            sb.Append(dt.Day);
            sb.Append(dt.Hour);
            sb.Append(dt.Minute);
            sb.Append(SharedPassword);
            sb.Append(tokenHash);

            var hashBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
            StringBuilder sb2 = new StringBuilder();

            foreach (var hashByte in hashBytes)
            {
                sb2.Append(hashByte.ToString("x2"));
            }

            return sb2.ToString();
        }

        public static string ComputeToken(string tokenHash)
        {
            return ComputeToken(DateTime.UtcNow, tokenHash);
        }

        /// <summary>
        /// The token a service tool is launched with: its description stands as the token hash, and the
        /// time is taken in UTC, as IsTokenValid checks it.
        /// </summary>
        public static string ComputeToken(DateTime dt, Enum serviceTool)
        {
            return ComputeToken(dt.ToUniversalTime(), EnumExtensions.GetDescription(serviceTool));
        }

        public static bool IsTokenValid(string tokenHash, string token)
        {
            const int Interval = 1;
            DateTime now = DateTime.UtcNow;

            // Steps i from 4 down to -4, which makes nine candidate minutes, and stops at the
            // first match.
            for (int i = MinutesToCheck; i >= MinutesToCheck * -1; i -= Interval)
            {
                var checkToken = ComputeToken(now.AddMinutes(i), tokenHash);
                if (TokensMatch(checkToken, token))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Folds the length difference and every character difference into diff without returning
        /// early; null on either side is a mismatch.
        /// </summary>
        private static bool TokensMatch(string expected, string actual)
        {
            if (expected == null || actual == null)
            {
                return false;
            }

            int diff = expected.Length ^ actual.Length;
            for (int i = 0; i < expected.Length && i < actual.Length; i++)
            {
                diff |= expected[i] ^ actual[i];
            }

            return diff == 0;
        }
    }
}
