/*
 * Loads assemblies the runtime cannot find from copies embedded as resources in this assembly.
 * Attach subscribes ResolveAssembly to AssemblyResolve. Each request is checked first against
 * names that failed before, then against assemblies already loaded, then against the embedded
 * resources. A final Assembly.Load is tried only for retargetable names. Resources are found
 * through two static maps, one for assembly images and one for symbols, keyed by lowercase simple
 * name with an optional culture prefix. Entries ending in .zip are inflated in memory before
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Costura
{
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Names that resolved to nothing once; later requests for them return null at once. Access
        /// is guarded by locking on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, bool> nullCache  = new Dictionary<string, bool>();

        /// <summary>
        /// Keys are the lowercase simple name, optionally culture-prefixed, and values are manifest
        /// resource names; a .zip suffix makes LoadStream decompress the resource.
        /// </summary>
        private static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> symbolNames   = new Dictionary<string, string>();

        static AssemblyLoader()
        {
            assemblyNames.Add("dsm.evnovik.core", "costura.dsm.evnovik.core.dll.zip");

            symbolNames.Add("dsm.evnovik.core", "costura.dsm.evnovik.core.pdb.zip");
        }

        public static void Attach()
        {
            // Each call adds another handler, so one call is enough, made before any embedded
            // assembly is first needed; only the requested full name is passed on.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => ResolveAssembly(e.Name);
        }

        public static Assembly ResolveAssembly(string assemblyName)
        {
            lock (nullCache)
            {
                if (nullCache.ContainsKey(assemblyName))
                {
                    return null;
                }
            }

            var name = new AssemblyName(assemblyName);

            // An assembly already in the domain is returned before the embedded copy is read, so a
            // second copy is not loaded.
            var existingAssembly = ReadExistingAssembly(name);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, name);
            if (assembly == null)
            {
                lock (nullCache)
                {
                    // This is recorded before the fallback load below, so if Assembly.Load raises
                    // AssemblyResolve again for this name, the re-entrant call returns null
                    // instead of recursing.
                    nullCache[assemblyName] = true;
                }

                // Only a name whose flags are exactly Retargetable gets a plain load attempt; any
                // other miss returns null.
                if (name.Flags == AssemblyNameFlags.Retargetable)
                {
                    assembly = Assembly.Load(name);
                }
            }
				
            return assembly;
        }

        #region ReadStream

        static string CultureToString(System.Globalization.CultureInfo culture)
        {
            // A null culture maps to an empty string, so it compares equal to a culture whose name
            // is empty.
            if (culture == null) {
                return "";
            }

            return culture.Name;
        }

        /// <summary>
        /// Scans every loaded assembly and returns the first whose simple name and culture name
        /// match case-insensitively; version and public key are not compared.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var assemblyName = assembly.GetName();

                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        static void CopyTo(Stream source, Stream destination)
        {
            var array = new byte[81920];

            int count;
            // Copies in fixed-size chunks until Read returns 0, writing only the count actually
            // read each time.
            while ((count = source.Read(array, 0, array.Length)) != 0)
            {
                destination.Write(array, 0, count);
            }
        }

        static Stream LoadStream(string fullname)
        {
            var current = Assembly.GetExecutingAssembly();
            if (fullname.EndsWith(".zip"))
            {
                // The compressed resource is inflated fully into a MemoryStream, and its position
                // is reset to 0 so ReadStream, which sizes its buffer from Length, reads from the
                // start. The resource and deflate streams are disposed here, but the returned
                // memory stream is not.
                using (var stream = current.GetManifestResourceStream(fullname))
                using (var deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();

                    CopyTo(deflateStream, memStream);
				
                    memStream.Position = 0;

                    return memStream;
                }
            }

            return current.GetManifestResourceStream(fullname);
        }

        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;

            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            var block = new byte[stream.Length];

            // ReSharper disable once MustUseReturnValue
            stream.Read(block, 0, block.Length);

            return block;
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            // Lowercased because the map keys are registered in lowercase.
            var resourceName = requestedAssemblyName.Name.ToLowerInvariant();

            // Example: "dsm.evnovik.core" requested with culture "de" becomes "de.dsm.evnovik.core", while
            // a neutral culture keeps the bare name.
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name)) {
                resourceName = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, resourceName);
            }

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, resourceName))
            {
                if (stream == null)
                {
                    return null;
                }

                assemblyData = ReadStream(stream);
            }

            // Symbols are optional: without a matching entry, the assembly is loaded from its
            // bytes alone.
            using (var stream = LoadStream(symbolNames, resourceName))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }

            return Assembly.Load(assemblyData);
        }
        #endregion
    }
}
