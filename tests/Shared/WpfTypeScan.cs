using System;
using System.Linq;
using System.Reflection;

namespace Tests.Shared
{
    /// <summary>
    /// Mono has no WPF: the first look at a type whose base holds WPF fields (BELDAVIK.WPF.Core's
    /// DSMBaseViewModel) throws; once Mono has met each type of an assembly, Castle's installer scans
    /// (FromAssembly) pass them by. Used by the DSM container and DSMSync tests.
    /// </summary>
    internal static class WpfTypeScan
    {
        public static void PassWpfTypesBy(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }

            foreach (var type in types.Where(t => t != null))
            {
                try
                {
                    typeof(Castle.MicroKernel.Registration.IWindsorInstaller).IsAssignableFrom(type);
                }
                catch (TypeLoadException)
                {
                }
            }
        }
    }
}
