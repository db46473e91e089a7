/*
 * Contract for reading typed setting values by collection and name for a given user identity.
 */
namespace PRIRONOR.CertificatePrintouts.Contract
{
    public interface IPrintoutDataSettingsProvider
    {
        T GetSettingValue<T>(string settingCollection, string settingName, IPrintoutUserIdentity userIdentity);
    }
    
    public interface IPrintoutUserIdentity
    {
        string UserId { get; }
    }
}
