/*
 * Registers the bridge's two services with a Castle Windsor container: the stream-buffering
 * decorator as the printout generator, and the bridge keeper that resolves and drives it. Both are
 * registered as transient, so each resolve creates a new instance. This is why the keeper releases
 * every generator it resolves once generation finishes.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts.Bridge.V2.PrintoutContract;
using PRIRONOR.CertificatePrintouts.Contract;
using PRIRONOR.CertificatePrintouts.Facade.V2;

namespace PRIRONOR.CertificatePrintouts.Bridge.V2.WindsorInstallers
{
    public class BridgeWindsorInstaller : IWindsorInstaller
    {
        #region Implementation of IWindsorInstaller

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component
                    .For<ICertificatePrintoutGenerator>()
                    .ImplementedBy<CertificatePrintoutGeneratorSynchronizerDecorator>()
                    .LifestyleTransient(),
                Component
                    .For<IPrintoutDefinitionBridgeKeeper>()
                    .ImplementedBy<PrintoutDefinitionBridgeKeeper>()
                    .LifestyleTransient()
            );

        }

        #endregion
    }
}
