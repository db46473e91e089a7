using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Windsor.Installer;

namespace PRIRONOR.CertificatePrintouts.Common.CastleWindsor
{
    /// <summary>
    /// Runs the installers of an assembly in a fixed order, by the full name of their types, so
    /// that installing a package gives the same container every time.
    /// </summary>
    public class OrderedInstallersFactory : InstallerFactory
    {
        public static readonly OrderedInstallersFactory Instance = new OrderedInstallersFactory();

        public override IEnumerable<Type> Select(IEnumerable<Type> installerTypes) =>
            base.Select(installerTypes).OrderBy(x => x.FullName, StringComparer.Ordinal);
    }
}
