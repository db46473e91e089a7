/*
 * Plays both ends of the update agent's named-pipe JSON-RPC link in one process. A
 * NamedPipeServerStream serves the Agent object, and the client serves its own
 * DSMUpdateClientAdapter.UpdateClient as the callback target. On DeployPatchAsync the agent
 * records the patch and calls back through the same connection to run a batch text; that batch's
 * exit code becomes the deploy result. The server must be waiting, the client connect, and the
 * agent's JsonRpc be attached before the client sends its first call. ProvideCmdOffWindows lets
 * the callback run on non-Windows hosts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Castle.Core.Logging;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CommonServiceLocator.WindsorAdapter;
using DSMUpdateAgent.Client;
using DSMUpdateAgent.Contracts;
using StreamJsonRpc;
using Xunit;

namespace Foundation.Tests
{
    public class UpdateAgentClientTests
    {
        /// <summary>
        /// The agent's side, as the Windows service would play it: it takes the patch and has the client run the
        /// patch's batch file through the callback.
        /// </summary>
        private class Agent : IDSMUpdateService
        {
            /// <summary>
            /// This is set by the server continuation once the connection is accepted.
            /// DeployPatchAsync needs it to reach the client.
            /// </summary>
            public JsonRpc Rpc;
            public PatchDefinition Received;

            public async Task<int> DeployPatchAsync(PatchDefinition patch)
            {
                Received = patch;
                var client = Rpc.Attach<IDSMUpdateClient>();
                // The batch writes agent.txt relative to its working folder and exits with 3. The
                // test expects 3 as the deploy result and the file in dsmPath, which shows the
                // batch ran in dsmPath.
                return await client.ExecuteBatchStatementsAsync(new ClientBatchCommand("echo patched> agent.txt\nexit 3\n"));
            }

            /// <summary>
            /// These operations are not part of the scenario, and any call to them fails the test.
            /// </summary>
            public Task<int> DeployServiceToolAsync(ServiceToolDefinition tool) => throw new NotSupportedException();
            public Task<int> RemoveServiceToolAsync(ServiceToolDefinition tool) => throw new NotSupportedException();
            public Task<int> DeployServiceToolPatchAsync(PatchDefinition patch) => throw new NotSupportedException();
            /// <summary>
            /// The version call runs first and checks the round trip over the link before the patch
            /// call.
            /// </summary>
            public Task<string> GetVersionAsync() => Task.FromResult("test-agent");
        }

        /// <summary>
        /// Off Windows there is no cmd.exe for the callback's batch file: a stand-in on PATH runs it with sh.
        /// </summary>
        private static void ProvideCmdOffWindows()
        {
            // On Windows the system cmd.exe is found on PATH and used as is.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) return;
            var folder = TestFiles.NewFolder();
            var cmd = Path.Combine(folder, "cmd.exe");
            // The script is invoked as 'cmd.exe /C file', so $1 is /C and $2 is the batch file
            // that sh runs.
            File.WriteAllText(cmd, "#!/bin/sh\n# Stand-in for cmd.exe: runs the batch file of '/C file' with sh.\nexec sh \"$2\"\n");
            // The script is made executable, and the call waits so that the script can run before
            // the client starts it.
            System.Diagnostics.Process.Start("chmod", $"+x \"{cmd}\"").WaitForExit();
            // The folder is prepended, so it is found before any other cmd.exe. The change applies
            // to the whole test process and stays for later tests.
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        [Fact]
        public async Task The_client_sends_the_patch_over_the_named_pipe_and_runs_the_agents_batch_callback()
        {
            var container = new WindsorContainer();
            container.Register(Component.For<ILogger>().Instance(NullLogger.Instance));
            // A no-op ILogger is registered, and the container becomes the global service locator
            // before any client object is created.
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => new WindsorServiceLocator(container));
            ProvideCmdOffWindows();
            var dsmPath = TestFiles.NewFolder();
            var agent = new Agent();

            // Asynchronous pipe options let WaitForConnectionAsync and the client's ConnectAsync
            // overlap. Only one server instance is allowed under the pipe name.
            using (var server = new NamedPipeServerStream(UpdateAgentConfig.Service.ServicePipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {
                // This starts before the client connects. The continuation attaches the agent's
                // JsonRpc to the accepted stream and stores it in agent.Rpc.
                var served = server.WaitForConnectionAsync().ContinueWith(_ => agent.Rpc = JsonRpc.Attach(server, agent));

                // The client's part of DSMUpdateClientAdapter.DeployPatchAsync, after the Windows service is started.
                using (var clientStream = new NamedPipeClientStream(".", UpdateAgentConfig.Service.ServicePipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    await clientStream.ConnectAsync(DSMUpdateClientAdapter.ServiceConnectionTimeout);
                    // Awaiting here makes sure agent.Rpc is set before any request can reach the
                    // agent.
                    await served;
                    var clientRpc = JsonRpc.Attach(clientStream, new DSMUpdateClientAdapter.UpdateClient(dsmPath));
                    var service = clientRpc.Attach<IDSMUpdateService>();

                    Assert.Equal("test-agent", await service.GetVersionAsync());
                    // The paths are real folders, because the callback runs the batch in dsmPath.
                    // BatchContext carries one pair to show that a dictionary survives
                    // serialization.
                    int result = await service.DeployPatchAsync(new PatchDefinition(PathToZipFile: "patch.zip", AppName: null, AppLaunchPath: null,
                        ApplicationDirectory: dsmPath, TestFile: "", DsmPath: dsmPath, BatchFile: "patch.bat",
                        BatchContext: new Dictionary<string, string> { { "USER_NAME", "tech" } }));
                    clientRpc.Dispose();

                    Assert.Equal(3, result);
                }
            }

            // Received holds what the agent deserialized, so these lines check the JSON round trip
            // of the patch definition.
            Assert.Equal("patch.zip", agent.Received.PathToZipFile);
            Assert.Equal(dsmPath, agent.Received.DsmPath);
            Assert.Equal("tech", agent.Received.BatchContext["USER_NAME"]);
            Assert.Equal("patched", File.ReadAllText(Path.Combine(dsmPath, "agent.txt")).Trim());
        }
    }
}
