/*
 * Adds an extension method on IWindsorContainer that installs the printout metadata components and
 * returns the same container so calls can be chained.
 */
using System;

using Castle.Windsor;

using PRIRONOR.CertificatePrintouts.MetaInfo.Windsor;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Windsor
{
    public static class InstallationExtender
    {
        public static IWindsorContainer InstallPrintoutsMetaData(this IWindsorContainer container)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // Each call builds a new installer instance.
            container.Install(new RootPrintoutsMetaInfoInstaller());

            return container;
        }
    }
}
