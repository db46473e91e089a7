using System;

namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    /// <summary>
    /// Hands a settings provider to a package's app domain by reference: calls made there run on
    /// the wrapped provider in the host domain.
    /// </summary>
    public class BaseContractPrintoutSettingsProvider : MarshalByRefObject, IContractPrintoutSettingsProvider
    {
        private readonly IContractPrintoutSettingsProvider _provider;

        protected BaseContractPrintoutSettingsProvider(IContractPrintoutSettingsProvider provider)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        /// <summary>
        /// A provider that already crosses by reference is returned as it is.
        /// </summary>
        public static IContractPrintoutSettingsProvider Wrap(IContractPrintoutSettingsProvider provider)
        {
            if (provider == null) throw new ArgumentNullException(nameof(provider));
            return provider as MarshalByRefObject != null ? provider : new BaseContractPrintoutSettingsProvider(provider);
        }

        public T GetSettingValue<T>(string settingCollection, string settingName, IContractPrintoutUserIdentity userIdentity) =>
            _provider.GetSettingValue<T>(settingCollection, settingName, userIdentity);

        /// <summary>
        /// Lives as long as its app domain; no lease expires it while a package holds it.
        /// </summary>
        public override object InitializeLifetimeService() => null;
    }
}
