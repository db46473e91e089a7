using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;

namespace Foundation.Tests
{
    /// <summary>Temporary folders, zips and child processes for the tests.</summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "foundation-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Writes a zip holding the given files (relative name with '/' -> content).</summary>
        public static string Zip(string folder, string name, IDictionary<string, string> files)
        {
            var zipPath = Path.Combine(folder, name);
            using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                foreach (var file in files)
                    using (var writer = new StreamWriter(zip.CreateEntry(file.Key).Open()))
                        writer.Write(file.Value);
            return zipPath;
        }

        /// <summary>Path of a program that the build copied beside the tests.</summary>
        public static string Program(string fileName)
        {
            // The test runner may shadow-copy the test assembly: the programs stand in the base directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>Runs a .NET program (under mono where the tests run under Mono) and returns its exit code.</summary>
        public static int Run(string exe, string arguments, string workingDirectory, IDictionary<string, string> environment = null)
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + arguments : arguments)
            {
                UseShellExecute = false,
                WorkingDirectory = workingDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            if (environment != null)
                foreach (var variable in environment)
                {
                    if (variable.Value == null) start.EnvironmentVariables.Remove(variable.Key);
                    else start.EnvironmentVariables[variable.Key] = variable.Value;
                }
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                if (!process.WaitForExit(60000)) { process.Kill(); throw new TimeoutException(exe); }
                Console.WriteLine(output.Result + error.Result);
                return process.ExitCode;
            }
        }
    }
}
