using System;

namespace PRIRONOR.PDR.Client.Exceptions
{
    /// <summary>
    /// Thrown when a downloaded package file does not match the MD5 hash the PDR sent with it.
    /// </summary>
    public class FileCorruptedException : Exception
    {
        public FileCorruptedException(string message) : base(message)
        {
        }
    }
}
