/*
 * Deploys the pending patch that FakeFileDownloadData offers for the Insite tool, expecting the
 * update agent call to fail. The result must be negative, and no patch id may reach Deployed.
 */
using System.IO;
using System.Threading.Tasks;
using DSMUtilities;
using DSMUtilities.Patching;
using DSMUtilities.ServiceTool;
using Xunit;

namespace DsmUtilities.Tests
{
    public class PatchDeploymentTests
    {
        [Fact]
        public async Task DeployPatches_WhenTheUpdateAgentCallFails_ReportsFailureAndMarksNothingDeployed()
        {
            TestEnvironment.Ensure();
            var serviceTool = new ServiceToolPath
            {
                Name = ServiceTools.Insite,
                LaunchPath = Path.Combine(TestEnvironment.InstallDirectory, "InSite", "insite")
            };

            // The pending 2.2.0 patch is newer than the 2.1.0 the technician's DRM names.
            Assert.Single(PatchDeployment.GetAvailablePatchFiles(serviceTool));

            var result = await PatchDeployment.DeployPatchesAsync(serviceTool);

            // A negative result means failure, and the message carries the actual value if the
            // check fails.
            Assert.True(result < 0, "result " + result);
            Assert.Empty(FakeFileDownloadData.Deployed);
        }
    }
}
