/*
 * Builds a display string from the calling assembly's major, minor and build numbers plus the
 * current year. Version 3.2.1 gives "... 3.2.1, (c)" followed by the year.
 */
using System;
using System.Reflection;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    public static class AppNameFormatter
    {
        public static string GetAppName()
        {
            // `GetCallingAssembly` reports the assembly of the method that called `GetAppName`,
            // not this library.
            Version version = Assembly.GetCallingAssembly().GetName().Version;

            return string.Format( @"Technician Dashboard {0}.{1}.{2}, (c) {3} PelnoTro", version.Major, version.Minor, version.Build, DateTime.Today.Year );
        }
    }
}
