/*
 * Printout data error raised when a package name and printout version pair cannot be found, with
 * both kept as string properties. It serializes them by property name: GetObjectData writes the
 * two strings and the protected constructor reads them back before the base data is restored.
 */
namespace PRIRONOR.CertificatePrintouts.Exceptions
{
  using System;
  using System.Runtime.Serialization;

  using PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions;

  [Serializable]
  public class PrintoutVersionMismatchException : PrintoutGenerationDataException
  {
    public string PackageName { get; }

    public string PrintoutVersion { get; }

    /// <summary>
    /// Both values appear in the message, for example package "A" with version "1.0" produces text
    /// naming 'A' and version 1.0.
    /// </summary>
    public PrintoutVersionMismatchException(string packageName, string printoutVersion)
      : base($"Printout '{packageName}' and version {printoutVersion} not found")
    {
      this.PackageName = packageName;
      this.PrintoutVersion = printoutVersion;
    }

    protected PrintoutVersionMismatchException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      if (info == null)
      {
        throw new ArgumentNullException(nameof(info));
      }

      this.PackageName = info.GetString(nameof(this.PackageName));
      this.PrintoutVersion = info.GetString(nameof(this.PrintoutVersion));
    }

    /// <summary>
    /// The parameterless and message-only constructors leave PackageName and PrintoutVersion null.
    /// </summary>
    public PrintoutVersionMismatchException()
    {
    }

    public PrintoutVersionMismatchException(string message)
      : base(message)
    {
    }

    public PrintoutVersionMismatchException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
      {
        throw new ArgumentNullException(nameof(info));
      }

      info.AddValue(nameof(this.PackageName), this.PackageName);
      info.AddValue(nameof(this.PrintoutVersion), this.PrintoutVersion);
      base.GetObjectData(info, context);
    }
  }
}
