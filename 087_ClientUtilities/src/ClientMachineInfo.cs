using System.Collections.Generic;
using Microsoft.Win32;

namespace ClientUtilities
{
    /// <summary>
    /// What the client machine has installed, read from the registry.
    /// </summary>
    public static class ClientMachineInfo
    {
        private const string NetFramework4Key = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4";

        /// <summary>
        /// The installed .NET Framework 4 profiles with their versions, separated by semicolons
        /// (for example "Full 4.8.03761; Client 4.8.03761"); empty when none is registered.
        /// </summary>
        public static string GetDotNetVersions()
        {
            var versions = new List<string>();
            using (var ndp = Registry.LocalMachine.OpenSubKey(NetFramework4Key))
            {
                if (ndp != null)
                {
                    foreach (var profile in new[] { "Full", "Client" })
                    {
                        using (var profileKey = ndp.OpenSubKey(profile))
                        {
                            var version = profileKey?.GetValue("Version");
                            if (version != null)
                            {
                                versions.Add(profile + " " + version);
                            }
                        }
                    }
                }
            }

            return string.Join("; ", versions);
        }
    }
}
