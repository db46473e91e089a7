using System;
using System.Reflection;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    /// <summary>
    /// Formatter retrieving app name according to executing assembly.
    /// </summary>
    public static class AppNameFormatter
    {
        private static string _appName = string.Empty;
        private static readonly object SyncLock = new object();

        /// <summary>
        /// Sets or retrieves application name
        /// </summary>
        public static string AppName
        {
            get
            {
                lock (SyncLock)
                {
                    // An empty value counts as unset, so setting null or empty makes the next read
                    // compute the name again.
                    if (!string.IsNullOrEmpty(_appName))
                    {
                        return _appName;
                    }

                    _appName = GetAppName();
                    return _appName;
                }
            }
            set
            {
                lock (SyncLock)
                {
                    _appName = value;
                }
            }
        }

        private static string GetAppName()
        {
            // GetCallingAssembly is taken from this method's caller, which is the AppName getter,
            // so the name and version come from the assembly holding this class.
            var assemblyName = Assembly.GetCallingAssembly().GetName();

            var version = assemblyName.Version;
            // For assembly Foo at version 2.3.1, read in 2024, this gives "Foo 2.3.1, (c) 2024
            // PelnoTro".
            return $"{assemblyName.Name} {version.Major}.{version.Minor}.{version.Build}, (c) {DateTime.Today.Year} PelnoTro";
        }
    }
}
