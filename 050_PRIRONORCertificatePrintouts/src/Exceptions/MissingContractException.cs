/*
 * Signals that no contract of a given version exists for a named printout package, and carries
 * both values as properties. The string constructor converts the version with the explicit
 * SignificantVersion conversion, while the other constructor stores it as given. For binary
 * serialization, GetObjectData writes the version as text and the serialization constructor parses
 * it back.
 */
namespace PRIRONOR.CertificatePrintouts.Exceptions
{
  using System;
  using System.Runtime.Serialization;

  using PRIRONOR.CertificatePrintouts.MetaInfo;

  [Serializable]
  public class MissingContractException : Exception
  {
    public string PackageName { get; }

    public SignificantVersion ContractVersion { get; }

    public MissingContractException(string packageName, string contractVersion)
      : base($"Contract {contractVersion} for package '{packageName}' not found")
    {
      this.PackageName = packageName;
      this.ContractVersion = (SignificantVersion)contractVersion;
    }

    public MissingContractException(string packageName, SignificantVersion contractVersion)
      : base($"Contract {contractVersion} for package '{packageName}' not found")
    {
      this.PackageName = packageName;
      this.ContractVersion = contractVersion;
    }

    protected MissingContractException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      if (info == null)
      {
        throw new ArgumentNullException(nameof(info));
      }

      this.PackageName = info.GetString(nameof(this.PackageName));
      var contractVersion = info.GetString(nameof(this.ContractVersion));
      // An empty or null stored version is not parsed, so ContractVersion keeps its default value.
      if (!string.IsNullOrEmpty(contractVersion))
      {
        this.ContractVersion = (SignificantVersion)contractVersion;
      }
    }

    /// <summary>
    /// This constructor and the two message-only constructors below leave PackageName and
    /// ContractVersion unset.
    /// </summary>
    public MissingContractException()
    {
    }

    public MissingContractException(string message)
      : base(message)
    {
    }

    public MissingContractException(string message, Exception innerException)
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
      // The version is written as its string form so the serialization constructor can convert it
      // back with the same cast used by the string constructor.
      info.AddValue(nameof(this.ContractVersion), this.ContractVersion.ToString());
      base.GetObjectData(info, context);
    }
  }
}
