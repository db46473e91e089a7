using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using Castle.Core.Logging;
using ClientUtilities;
using Utilities = DSMUtilities.Utilities;
using CommonServiceLocator;
using DSMUtilities;
using VALTEMEX.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DsmUtilities.Tests
{
    /// <summary>
    /// One DSM install folder for the whole run (DSMUtilities caches its folders and files in static
    /// fields): the settings point the code at it, and the technician's files are laid in before any test.
    /// </summary>
    internal static class TestEnvironment
    {
        public const string TechnicianId = "LL1234";

        public static readonly string InstallDirectory = Path.Combine(Path.GetTempPath(), "dsmutilities-tests-" + Guid.NewGuid().ToString("N"));

        public static string ConfigDirectory => Path.Combine(InstallDirectory, "config");

        public static string UserConfigDirectory => Path.Combine(InstallDirectory, "Config");

        static TestEnvironment()
        {
            ServiceLocator.SetLocatorProvider(() => new LoggerLocator());
            Container.Current.RegisterInstance(FakeFileDownloadData.CreateProcess());
            Utilities.ConfigurationData = new DsmConfigurationData(new NameValueCollection
            {
                { "DsmInstallDirectory", InstallDirectory },
                { "UserName", TechnicianId }
            });

            // On Windows "config" (install files) and "Config" (user files) are one folder. On a
            // case-sensitive file system "config" is made a link to "Config", so that both names still
            // mean one folder; two folders differing only in case would also let MONO_IOMAP=all put a
            // new file in the other one than File.Exists looks in.
            Directory.CreateDirectory(UserConfigDirectory);
            if (!Directory.Exists(ConfigDirectory) && symlink("Config", ConfigDirectory) != 0)
                throw new IOException("Could not link " + ConfigDirectory + " to Config.");

            File.WriteAllText(Path.Combine(UserConfigDirectory, TechnicianId + ".xml"), Encryption.Encrypt(
                "<DRM><UserDetails><TechnicianID>" + TechnicianId + "</TechnicianID><IsDirectTechnician>1</IsDirectTechnician>" +
                "<FirstName>Ana</FirstName><LastName>Field</LastName><ActiveDirectoryID>afield</ActiveDirectoryID>" +
                "<DefaultServiceProvider>SP01</DefaultServiceProvider><UILanguage>ENU</UILanguage></UserDetails>" +
                "<ApplicationSettings><Application Name=\"InSite\"><ConfigurationSettings><SoftwareVersionNumber>2.1.0</SoftwareVersionNumber>" +
                "</ConfigurationSettings></Application></ApplicationSettings></DRM>"));
            File.WriteAllText(Path.Combine(UserConfigDirectory, "DSMUsers.xml"), Encryption.Encrypt(
                "<Users><User technicianID=\"" + TechnicianId + "\"><ServiceTools><ServiceTool><Name>InSite</Name>" +
                "<LastAuthenticationDate>2026-12-01</LastAuthenticationDate></ServiceTool></ServiceTools></User></Users>"));
            File.WriteAllText(Path.Combine(ConfigDirectory, "install paths.ini"), "GPSS=http://127.0.0.1/gpss/setup.exe");
            File.WriteAllLines(Path.Combine(ConfigDirectory, "ENU-Translations.dat"), new[]
            {
                "COMMON_LOADING=Loading...",
                "PATCH_FORMULA = a=b "
            });
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string linkPath);

        /// <summary>Runs the static set-up above.</summary>
        public static void Ensure()
        {
        }

        private class LoggerLocator : ServiceLocatorImplBase
        {
            protected override object DoGetInstance(Type serviceType, string key)
            {
                if (serviceType == typeof(ILogger)) return NullLogger.Instance;
                throw new ActivationException("Not registered: " + serviceType);
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                yield break;
            }
        }
    }
}
