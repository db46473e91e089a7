/*
 * Serializable printout data error whose constructors all forward to
 * PrintoutGenerationDataException; the parameterless one takes its message from
 * ErrorMessages.ModelVersionMissing instead of the base default.
 */
namespace PRIRONOR.CertificatePrintouts.Exceptions
{
  using System;
  using System.Runtime.Serialization;

  using PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions;

  [Serializable]
  public class InvalidDataXmlException : PrintoutGenerationDataException
  {
    public InvalidDataXmlException()
      : base(ErrorMessages.ModelVersionMissing)
    {
    }

    public InvalidDataXmlException(string message)
      : base(message)
    {
    }

    public InvalidDataXmlException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected InvalidDataXmlException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
