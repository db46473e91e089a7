using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;

namespace PRIRONOR.ValueMap.Windsor
{
    /// <summary>
    /// Switches on the resolving of value maps in a container.
    /// </summary>
    public static class WindsorExtensions
    {
        internal const string LoaderComponentName = "PRIRONOR.ValueMap.Windsor.EnumConverterLoader";

        /// <summary>
        /// After this call the container hands out an <c>IEnumConverter&lt;TEnum&gt;</c> for every enum type that
        /// has no converter registered: a shared converter between each member and its name (exact case).
        /// Registered converters always win. Calling it again changes nothing.
        /// </summary>
        public static IWindsorContainer EnableTypeMapping(this IWindsorContainer container)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            if (!container.Kernel.HasComponent(LoaderComponentName))
            {
                container.Register(
                    Component.For<Castle.MicroKernel.Resolvers.ILazyComponentLoader>()
                             .ImplementedBy<EnumConverterLoader>()
                             .Named(LoaderComponentName)
                             .LifestyleSingleton());
            }

            return container;
        }
    }
}
