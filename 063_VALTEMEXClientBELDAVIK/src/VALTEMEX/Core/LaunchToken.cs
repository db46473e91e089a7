/*
 * Creates and checks short-lived tokens. A token is the lowercase hex SHA-1 of the UTC year,
 * month, day, hour and minute, followed by a fixed shared password and a caller-supplied hash
 * string. A check recomputes the token for each minute from four ahead of now to four behind it,
 * which tolerates small clock differences between machines.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VALTEMEX.Core
{
    public class LaunchToken
    {
        private const string SharedPassword = "SHARED_PASSWORD_PLACEHOLDER";
        private const int MinutesToCheck = 4;
        
        private static string ComputeToken(DateTime dt, string tokenHash)
        {
            SHA1 sha1 = SHA1.Create();
            StringBuilder tokenString = new StringBuilder();
            tokenString.Append(dt.Year);
            tokenString.Append(dt.Month);
            tokenString.Append(dt.Day);
            tokenString.Append(dt.Hour);
            tokenString.Append(dt.Minute);
            tokenString.Append(SharedPassword);
            tokenString.Append(tokenHash);
            byte[] data = sha1.ComputeHash(Encoding.UTF8.GetBytes(tokenString.ToString()));
            StringBuilder sBuilder = new StringBuilder();
            foreach (byte t in data)
                sBuilder.Append(t.ToString("x2"));

            return sBuilder.ToString();
        }

        public static string ComputeToken(string tokenHash)
        {
            return ComputeToken(DateTime.UtcNow, tokenHash);
        }

        public static bool IsTokenValid(string tokenHash, string token)
        {
            DateTime dt = DateTime.UtcNow;
            // Nine candidates are tried, with x running from 4 down to -4. The comparison is exact
            // and case-sensitive, so a token must keep the lowercase x2 hex form to match.
            for (int x = MinutesToCheck; x >= -MinutesToCheck; x--)
                if (ComputeToken(dt.AddMinutes(x), tokenHash).Equals(token))
                    return true;

            return false;
        }
    }
}
