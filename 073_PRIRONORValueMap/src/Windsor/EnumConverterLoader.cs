/*
 * Lets a Windsor container resolve IEnumConverter<T> for an enum T that has no registration. Load
 * closes CachedEnumConverter.Create over T, builds the shared exact-case name converter and
 * registers it as a fallback, so an explicit registration for that service is preferred. Any other
 * service gets null, which leaves it to the kernel's other handling.
 */
using System;
using Castle.MicroKernel;
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.ValueMap.Windsor
{
    /// <summary>
    /// Registers, on first demand, a name-based converter for an <see cref="IEnumConverter{TEnum}"/> that has no
    /// registered component.
    /// </summary>
    internal sealed class EnumConverterLoader : ILazyComponentLoader
    {
        private static readonly MethodInfo CreateMethod = typeof(CachedEnumConverter).GetMethod(nameof(CachedEnumConverter.Create));

        public IRegistration Load(string name, Type service, Arguments arguments)
        {
            if (service == null || !service.IsGenericType || service.GetGenericTypeDefinition() != typeof(IEnumConverter<>))
                return null;

            var enumType = service.GetGenericArguments()[0];
            if (!enumType.IsEnum)
                return null;

            var converter = CreateMethod.MakeGenericMethod(enumType).Invoke(null, new object[] { StringCase.None });
            return Component.For(service).Instance(converter).IsFallback();
        }
    }
}
