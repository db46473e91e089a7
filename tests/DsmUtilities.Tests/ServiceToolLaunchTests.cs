/*
 * Writes a shell script as the Insite tool and registers it. The script saves its first argument
 * to arguments.txt. The test starts the tool through ServiceToolUtilities and checks that this
 * argument is a launch token valid for Insite and not for MiraCal.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using DSMUtilities;
using DSMUtilities.ServiceTool;
using VALTEMEX.Core;
using Xunit;

namespace DsmUtilities.Tests
{
    public class ServiceToolLaunchTests
    {
        [Fact]
        public void StartServiceTool_StartsTheToolWithALaunchTokenThatValidates()
        {
            TestEnvironment.Ensure();
            var toolDirectory = Directory.CreateDirectory(Path.Combine(TestEnvironment.InstallDirectory, "InSite")).FullName;
            var tool = Path.Combine(toolDirectory, "insite");
            var argumentsFile = Path.Combine(toolDirectory, "arguments.txt");
            File.WriteAllText(tool, "#!/bin/sh\nprintf '%s' \"$1\" > \"" + argumentsFile + "\"\n");
            // File.WriteAllText sets no execute bit, so without chmod the script could not be
            // started.
            Process.Start("chmod", "+x \"" + tool + "\"").WaitForExit();
            ServiceToolPaths.Instance.Add(ServiceTools.Insite, tool, "", true, true);

            var exited = new ManualResetEventSlim();
            Assert.True(ServiceToolUtilities.StartServiceTool(ServiceTools.Insite, (s, e) => exited.Set()));

            // Waits up to 10 seconds for the exit callback. The script writes the file before it
            // exits, so the token is complete once the callback fires.
            Assert.True(exited.Wait(10000));
            var token = File.ReadAllText(argumentsFile);
            Assert.True(LaunchToken.IsTokenValid(ServiceTools.Insite.GetDescription(), token));
            Assert.False(LaunchToken.IsTokenValid(ServiceTools.MiraCal.GetDescription(), token));
        }
    }
}
