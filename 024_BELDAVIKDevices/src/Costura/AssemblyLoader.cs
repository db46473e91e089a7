/*
 * Resolves assemblies the runtime cannot find by loading them from compressed resources embedded
 * in the executing assembly. Attach hooks ResolveAssembly to the domain's AssemblyResolve event.
 * Each request checks, in order, a cache of names that failed before, the assemblies already
 * loaded in the domain, and then the embedded resources, keyed by the lowercase simple name.
 * Resources whose names end in ".zip" are inflated into memory, and a matching symbol resource,
 * when present, is loaded with the assembly. A name that finds no resource is cached so later
 * requests return null at once; that cache is shared across threads under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// Names whose embedded lookup found nothing. Only the keys matter, since every stored
        /// value is true. Access is locked on the dictionary itself because resolve events can
        /// arrive on any thread.
        /// </summary>
        private static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();

        /// <summary>
        /// Maps the lookup key built in ReadFromEmbeddedResources to the manifest resource name of
        /// the compressed assembly. A name with no entry here is treated as not embedded.
        /// </summary>
        private static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>
        {
            {"dynamicdata", "costura.dynamicdata.dll.zip"},
            {"dynamicdata.plinq", "costura.dynamicdata.plinq.dll.zip"},
            {"expressmapper", "costura.expressmapper.dll.zip"},
        };

        /// <summary>
        /// Uses the same keys as assemblyNames and points at compressed symbol files. A key missing
        /// here only means the assembly loads without symbols.
        /// </summary>
        private static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>
        {
            {"dynamicdata", "costura.dynamicdata.pdb.zip"},
            {"dynamicdata.plinq", "costura.dynamicdata.plinq.pdb.zip"},
            {"expressmapper", "costura.expressmapper.pdb.zip"},
        };

        /// <summary>
        /// assemblyName is the full display name from the event. The failure cache is keyed by that
        /// whole string, so the same simple name with a different version string is looked up
        /// afresh.
        /// </summary>
        public static Assembly ResolveAssembly(string assemblyName)
        {
            // The lock is held only for the cache check, so other threads are not blocked while
            // bytes are read and loaded.
            lock (nullCache)
            {
                if (nullCache.ContainsKey(assemblyName))
                {
                    return null;
                }
            }

            var requestedAssemblyName = new AssemblyName(assemblyName);

            // Returning an already loaded match comes first because Assembly.Load from bytes
            // creates a new copy each time, and that copy's types would not match those already in
            // use.
            var existing = ReadExistingAssembly(requestedAssemblyName);
            if (existing != null)
            {
                return existing;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);
            if (assembly == null)
            {
                // The failure is recorded before the fallback load, so a name is cached as failed
                // whatever the fallback returns.
                lock (nullCache)
                {
                    nullCache[assemblyName] = true;
                }

                // Only when the flags equal Retargetable is the name handed to the runtime's
                // normal loading. Otherwise null goes back to the event.
                if (requestedAssemblyName.Flags == AssemblyNameFlags.Retargetable)
                {
                    assembly = Assembly.Load(requestedAssemblyName);
                }
            }

            return assembly;
        }

        /// <summary>
        /// A null culture becomes "". The invariant culture's Name is also "", so a neutral
        /// assembly matches whether its CultureInfo is null or invariant.
        /// </summary>
        private static string CultureToString(System.Globalization.CultureInfo culture)
        {
            if (culture == null)
                return "";

            return culture.Name;
        }

        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            foreach (var loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var loadedAssemblyName = loadedAssembly.GetName();

                // Version and public key are ignored. Any loaded assembly with the same simple
                // name and culture name, compared case-insensitively, is returned.
                if (string.Equals(loadedAssemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && string.Equals(CultureToString(loadedAssemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return loadedAssembly;
                }
            }
            return null;
        }

        private static void CopyTo(Stream source, Stream destination)
        {
            // The loop copies in 81920-byte chunks until Read returns 0 at the end of the stream.
            var buffer = new byte[81920];
            int read;

            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        private static Stream LoadStream(string fullname)
        {
            var current = Assembly.GetExecutingAssembly();
            // Resources ending in ".zip" hold raw deflate data. They are inflated completely into
            // memory because ReadStream needs the stream's Length.
            if (fullname.EndsWith(".zip"))
            {
                using (var stream = current.GetManifestResourceStream(fullname))
                using (var deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    // This memory stream is not disposed by the using blocks; it is returned and
                    // the caller owns it. Position is rewound so reading starts at the first byte.
                    var memoryStream = new MemoryStream();
                    CopyTo(deflateStream, memoryStream);
                    memoryStream.Position = 0;
                    return memoryStream;
                }
            }
            return current.GetManifestResourceStream(fullname);
        }

        /// <summary>
        /// Returns null when the name has no table entry, which callers treat as nothing embedded.
        /// </summary>
        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }
            return null;
        }

        /// <summary>
        /// The buffer is sized from stream.Length, so the stream passed in must support Length.
        /// </summary>
        private static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            // The key is the lowercase simple name, prefixed with the culture for satellite
            // assemblies: "Foo" with culture "de" becomes "de.foo", and with a neutral culture it
            // stays "foo".
            string name = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, name);
            }
            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, name))
            {
                if (stream == null)
                {
                    return null;
                }
                assemblyData = ReadStream(stream);
            }
            // Symbols are optional. When their resource is absent, the assembly loads from its
            // bytes alone below.
            using (var stream = LoadStream(symbolNames, name))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }
            return Assembly.Load(assemblyData);
        }

        public static void Attach()
        {
            // This must run before any code that needs an embedded assembly is first touched. Each
            // call adds one more handler.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => ResolveAssembly(e.Name);
        }
    }

}
