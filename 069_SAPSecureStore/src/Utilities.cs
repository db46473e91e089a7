namespace SAP.SecureStore
{
    using SAP.Supportability.Logging;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Helpers of the vault: writing to its logger, and the hash that names a vault's storage folder.
    /// </summary>
    internal static class Utilities
    {
        internal static void Log(ClientLogLevel level, string message)
        {
            DataVault.Logger.Log(level, message);
        }

        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 text.
        /// </summary>
        internal static string GetHash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var sb = new StringBuilder(hashBytes.Length * 2);
                foreach (byte item in hashBytes)
                {
                    sb.Append(item.ToString("x2"));
                }

                return sb.ToString();
            }
        }
    }
}
