using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase
{
    /// <summary>
    /// Used for formatting the name of the application instance.
    /// </summary>
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    public static class AppNameFormatter
    {

        private static readonly object SyncLock = new object();
        private static string _appName;

        /// <summary>
        /// Gets the name of the executing app.
        /// </summary>
        /// <value>
        /// The name of the executing app.
        /// </value>
        public static string AppName
        {
            get
            {
                lock (SyncLock)
                {

                    // An empty or null value counts as unset, so setting AppName to null or ""
                    // makes the next read rebuild it from the calling assembly.
                    if (!string.IsNullOrEmpty(_appName)) return _appName;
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

        /// <summary>
        /// Creates the identifier of the application instance that will be used as value for DbConnection.ApplicationName.
        /// </summary>
        /// <returns>Identification string</returns>
        private static string GetAppName()
        {
            // GetCallingAssembly is the assembly that called GetAppName, which here is this
            // assembly itself, so the name and version are this library's rather than the host
            // executable's.
            var callingAssembly = Assembly.GetCallingAssembly();
            var currentVersion = callingAssembly.GetName();
            var versionParts = currentVersion.Version;

            return string.Format("{0} {1}.{2}.{3}, (c) {4} Synerex-Alnolor", currentVersion.Name, versionParts.Major, versionParts.Minor, versionParts.Build, DateTime.Today.Year);
        }
    }
}
