namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    /// <summary>
    /// The user a printout is generated for. Implementations cross the app domain boundary, so
    /// they are serializable.
    /// </summary>
    public interface IContractPrintoutUserIdentity
    {
        string UserId { get; }
    }
}
