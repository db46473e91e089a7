namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    /// <summary>
    /// Encryption modes
    /// </summary>
    public enum EncryptionMode
    {
        Encrypted,
        Plain,
        /// <summary>
        /// Tries plain XML first, then falls back to encrypted.
        /// </summary>
        AutoDetect
    }
}
