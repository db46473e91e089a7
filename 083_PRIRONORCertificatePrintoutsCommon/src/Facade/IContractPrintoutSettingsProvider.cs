namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    /// <summary>
    /// Reads a user's setting (e.g. "UserDetails"/"SignatureFile") for a printout.
    /// </summary>
    public interface IContractPrintoutSettingsProvider
    {
        T GetSettingValue<T>(string settingCollection, string settingName, IContractPrintoutUserIdentity userIdentity);
    }
}
