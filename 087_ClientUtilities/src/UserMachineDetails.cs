using System;
using System.Collections.Generic;

namespace ClientUtilities
{
    public static partial class Utilities
    {
        /// <summary>
        /// The details of the technician's machine that support asks for: machine and user, operating system,
        /// processor and memory, the installed .NET Framework and the program's version. A name may come twice
        /// (the list keeps its order).
        /// </summary>
        public static List<KeyValuePair<string, string>> GetUserMachineDetails()
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Machine Name", Environment.MachineName),
                new KeyValuePair<string, string>("User Name", Environment.UserName),
                new KeyValuePair<string, string>("Domain", Environment.UserDomainName),
                new KeyValuePair<string, string>("Operating System", Environment.OSVersion.VersionString),
                new KeyValuePair<string, string>("64-bit Operating System", Environment.Is64BitOperatingSystem.ToString()),
                new KeyValuePair<string, string>("64-bit Process", Environment.Is64BitProcess.ToString()),
                new KeyValuePair<string, string>("Processor Count", Environment.ProcessorCount.ToString()),
                new KeyValuePair<string, string>("CLR Version", Environment.Version.ToString()),
                new KeyValuePair<string, string>(".NET Framework", ClientMachineInfo.GetDotNetVersions()),
                new KeyValuePair<string, string>("Software Version", SoftwareVersion)
            };
        }
    }
}
