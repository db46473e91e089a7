using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace PRIRONOR.CastleWindsor.Extensions
{
    /// <summary>
    /// Base of the suite's installers: an installer type runs once per container, however often it is
    /// installed (directly, or again through <c>FromAssembly</c>), so repeated installs don't register
    /// the same components twice.
    /// </summary>
    public abstract class SafeWindsorInstaller : IWindsorInstaller
    {
        private static readonly ConditionalWeakTable<IKernel, HashSet<Type>> Installed =
            new ConditionalWeakTable<IKernel, HashSet<Type>>();

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            var installed = Installed.GetValue(container.Kernel, _ => new HashSet<Type>());
            lock (installed)
            {
                if (!installed.Add(GetType()))
                    return;
            }

            try
            {
                DoInstall(container, store);
            }
            catch
            {
                // A failed install may be tried again.
                lock (installed)
                    installed.Remove(GetType());
                throw;
            }
        }

        /// <summary>
        /// Implements the installation logic of this installer.
        /// </summary>
        protected abstract void DoInstall(IWindsorContainer container, IConfigurationStore store);
    }
}
