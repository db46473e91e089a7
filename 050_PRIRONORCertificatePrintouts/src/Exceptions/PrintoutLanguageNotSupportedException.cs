/*
 * Reports that a printout does not support a requested language, keeping the printout name,
 * certificate code, printout version and language code as string properties. GetObjectData writes
 * all four under their property names, and the serialization constructor reads them back under the
 * same names, so the two must change together. Both carry a SecurityPermission demand for the
 * serialization formatter.
 */
namespace PRIRONOR.CertificatePrintouts.Exceptions
{
  using System;
  using System.Runtime.Serialization;
  using System.Security.Permissions;

  [Serializable]
  public class PrintoutLanguageNotSupportedException : Exception
  {
    public string PrintoutName { get; }

    public string CertificateCode { get; }

    public string PrintoutVersion { get; }

    public string LanguageCode { get; }

    /// <summary>
    /// The message combines all four values, for example language "de" with certificate "C1",
    /// printout "P" and version "2" yields text naming de, C1, P and v.2.
    /// </summary>
    public PrintoutLanguageNotSupportedException(string printoutName, string certificateCode, string printoutVersion, string languageCode)
      : base($"Language {languageCode} is not supported by this printout ({certificateCode}, {printoutName} v.{printoutVersion}")
    {
      this.PrintoutName = printoutName;
      this.CertificateCode = certificateCode;
      this.PrintoutVersion = printoutVersion;
      this.LanguageCode = languageCode;
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    protected PrintoutLanguageNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      if (info == null)
      {
        throw new ArgumentNullException(nameof(info));
      }

      // Each value is read back under the name that GetObjectData used when it wrote it.
      this.PrintoutName = info.GetString(nameof(this.PrintoutName));
      this.CertificateCode = info.GetString(nameof(this.CertificateCode));
      this.PrintoutVersion = info.GetString(nameof(this.PrintoutVersion));
      this.LanguageCode = info.GetString(nameof(this.LanguageCode));
    }

    /// <summary>
    /// The parameterless and message-only constructors leave all four properties null, which
    /// GetObjectData then stores as null.
    /// </summary>
    public PrintoutLanguageNotSupportedException()
    {
    }

    public PrintoutLanguageNotSupportedException(string message)
      : base(message)
    {
    }

    public PrintoutLanguageNotSupportedException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
      {
        throw new ArgumentNullException(nameof(info));
      }

      info.AddValue(nameof(this.PrintoutName), this.PrintoutName);
      info.AddValue(nameof(this.CertificateCode), this.CertificateCode);
      info.AddValue(nameof(this.PrintoutVersion), this.PrintoutVersion);
      info.AddValue(nameof(this.LanguageCode), this.LanguageCode);
      // The base call comes last and adds the standard exception data, such as the message and the
      // inner exception.
      base.GetObjectData(info, context);
    }
  }
}
