// Bridge for Microsoft.Practices.ServiceLocation (CommonServiceLocator 1.3): ServiceLocator.Current and
// SetLocatorProvider hand on to CommonServiceLocator 2.0.5's ServiceLocator, so both names share one locator.
namespace Microsoft.Practices.ServiceLocation
{
    public delegate CommonServiceLocator.IServiceLocator ServiceLocatorProvider();

    public static class ServiceLocator
    {
        public static CommonServiceLocator.IServiceLocator Current => CommonServiceLocator.ServiceLocator.Current;

        public static bool IsLocationProviderSet => CommonServiceLocator.ServiceLocator.IsLocationProviderSet;

        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(newProvider == null ? null : new CommonServiceLocator.ServiceLocatorProvider(() => newProvider()));
        }
    }
}
