using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Castle.MicroKernel.Registration;
using Castle.Windsor;

using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess;
using PRIRONOR.CertificatePrintouts.SqlDatabase.Provider;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase
{
    /// <summary>
    ///   Extension methods registering the SQL database printout components within a Castle Windsor container.
    /// </summary>
    public static class CastleWindsorInstallExtender
    {


        /// <summary>
        /// The container hashes
        /// </summary>
        private static readonly HashSet<int> ContainerHashes = new HashSet<int>();
        /// <summary>
        /// Enables the SQL database printout context.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="databaseConnectionString">The database connection string.</param>
        /// <param name="enableCache">if set to <c>true</c> [enable cache].</param>
        /// <returns></returns>
        public static IWindsorContainer EnableSqlDatabasePrintoutContext(this IWindsorContainer container, string databaseConnectionString, bool enableCache = true)
        {
            // Enabling the cache means a fixed three-minute duration; disabling it passes zero,
            // which skips the decorator registration.
            return EnableSqlDatabasePrintoutContext(container, databaseConnectionString, enableCache ? TimeSpan.FromMinutes(3.0) : TimeSpan.Zero);
        }
        /// <summary>
        /// Enables the SQL database printout context.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="databaseConnectionString">The database connection string.</param>
        /// <param name="cacheDuration">Duration of the cache.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">container</exception>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public static IWindsorContainer EnableSqlDatabasePrintoutContext(this IWindsorContainer container, string databaseConnectionString, TimeSpan cacheDuration)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // Containers are remembered by hash code, so a repeated call for the same container
            // registers nothing twice; the set has no lock, so concurrent calls are not guarded.
            var hash = container.GetHashCode();
            if (ContainerHashes.Contains(hash))
                return container;

            // The decorator is registered before the SQL provider because Windsor resolves the
            // first registration of a service, letting the decorator wrap the SQL provider.
            if (cacheDuration != TimeSpan.Zero)
            {
                container.Register(Component.For<ITechnicianInfoProvider>().ImplementedBy<TechnicianInfoProviderCacheDecorator>().DependsOn(Dependency.OnValue("cacheDuration", cacheDuration)).LifestyleSingleton());
            }

            container.Register(
                Component.For<ITechnicianInfoProvider>().ImplementedBy<SqlTechnicianInfoProvider>().DependsOn(Dependency.OnValue("connectionString", databaseConnectionString)).LifestyleSingleton(),
                Component.For<ITechnicianSettingsProvider>().ImplementedBy<SqlTechnicianSettingsProvider>().DependsOn(Dependency.OnValue("connectionString", databaseConnectionString)).LifestyleSingleton(),
                Component.For<IContractPrintoutSettingsProvider>().ImplementedBy<TechnicianPrintoutSettingsProvider>().LifestyleSingleton()
            );

            // The hash is recorded only after registration succeeds, so a failed registration can
            // be retried.
            ContainerHashes.Add(hash);
            return container;
        }
    }
}
