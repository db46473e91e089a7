using System;
using System.Security.Cryptography;
using System.Text;

namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
    /// <summary>
    /// A token algorithm that hashes the UTF-8 bytes of the subject and gives the hash as upper-case hex.
    /// </summary>
    public abstract class HashValidationTokenAlgorithm : IValidationTokenAlgorithm
    {
        protected abstract HashAlgorithm CreateHashAlgorithm();

        public string Compute(string subject)
        {
            if (subject == null)
                throw new ArgumentNullException(nameof(subject));

            using (var hash = CreateHashAlgorithm())
            {
                var bytes = hash.ComputeHash(Encoding.UTF8.GetBytes(subject));
                var sb = new StringBuilder(bytes.Length * 2);
                foreach (var b in bytes)
                    sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }
    }

    /// <summary>
    /// Token algorithm based on SHA-1.
    /// </summary>
    public class Sha1ValidationTokenAlgorithm : HashValidationTokenAlgorithm
    {
        protected override HashAlgorithm CreateHashAlgorithm() => SHA1.Create();
    }

    /// <summary>
    /// Token algorithm based on SHA-256.
    /// </summary>
    public class Sha256ValidationTokenAlgorithm : HashValidationTokenAlgorithm
    {
        protected override HashAlgorithm CreateHashAlgorithm() => SHA256.Create();
    }
}
