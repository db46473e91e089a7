/*
 * Hooks AssemblyResolve before App.Main runs, so assemblies the runtime cannot find are loaded
 * from this executable's embedded manifest resources.
 */
using System;
using System.IO;
using System.Reflection;

namespace ServiceToolManagerPatcher
{
    internal class Program
    {
        [STAThread]
        public static void Main()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
            App.Main();
        }

        private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = new AssemblyName(args.Name);

            var path = assemblyName.Name +".dll";
            // For a non-invariant culture, a folder prefix is added, so Foo with culture de is
            // looked up as de\Foo.dll.
            if (assemblyName.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture) == false) path = $@"{assemblyName.CultureInfo}\{path}";

            using (Stream stream = executingAssembly.GetManifestResourceStream(path))
            {
                // Returning null lets the normal load failure happen when no resource matches.
                if (stream == null) return null;

                var assemblyRawBytes = new byte[stream.Length];
                stream.Read(assemblyRawBytes, 0, assemblyRawBytes.Length);
                return Assembly.Load(assemblyRawBytes);
            }
        }
    }
}
