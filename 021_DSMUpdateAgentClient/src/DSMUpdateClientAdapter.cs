/*
 * Drives the local "DSMUpdateAgent" Windows service through the same sequence for each operation.
 * It writes an ETW event, waits up to 30 s for the service to be Running, and sends it a custom
 * control command. It then connects over the local named pipe "DSMUpdateAgentService" and uses
 * JSON-RPC to read the agent version and submit a patch or tool definition. Finally it waits up to
 * 30 s for the service to stop and returns the integer the service reported. In the three deploy
 * operations an UpdateClient is registered as the local RPC target, so during the call the service
 * can make this process run batch commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.IO;
using System.IO.Pipes;
using System.ServiceProcess;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DSMUpdateAgent.Contracts;
using Microsoft.Practices.ServiceLocation;
using Microsoft.VisualStudio.Threading;
using StreamJsonRpc;
using TimeoutException = System.ServiceProcess.TimeoutException;
using System.Security.Principal;

namespace DSMUpdateAgent.Client
{
    /// <summary>
    /// Thrown when WaitForStatus raises InvalidOperationException, which is how ServiceController
    /// reports that no service named "DSMUpdateAgent" exists.
    /// </summary>
    public class ServiceNotFoundException : Exception
    {
        public ServiceNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when the service does not reach Running within ServiceStatusTimeout; the operation is
    /// aborted before any command is sent.
    /// </summary>
    public class ServiceNotRunningException : Exception
    {
        public ServiceNotRunningException(string message) : base(message)
        {
        }
    }

    public class DSMUpdateClientAdapter : IDSMUpdateClientAdapter
    {
        /// <summary>
        /// Callback target handed to JsonRpc.Attach, so its public methods can be invoked by the
        /// service over the same pipe while a deploy call is in progress.
        /// </summary>
        public class UpdateClient : IDSMUpdateClient
        {
            private readonly string _applicationDirectory;
            /// <summary>
            /// Resolved once when the type is first initialised, so ServiceLocator.Current must
            /// already be configured before the first UpdateClient is created.
            /// </summary>
            private static readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();

            private static void LogInfo(string msg)
            {
                _logger.Info(msg);
            }

            public UpdateClient(string applicationDirectory)
            {
                _applicationDirectory = applicationDirectory;
            }

            /// <summary>
            /// Writes the received commands to a temporary .bat file, runs it with cmd.exe in the
            /// application directory given at construction, and logs each non-empty stdout and
            /// stderr line. It returns the process exit code once the process has exited.
            /// </summary>
            public async Task<int> ExecuteBatchStatementsAsync(ClientBatchCommand batchCommand)
            {
                LogInfo("BatchExecution: " + batchCommand.commands);

                // GetTempFileName creates a file and returns its path; appending ".bat" yields a
                // second, distinct path so that cmd treats the written file as a batch script.
                var scriptPath = Path.GetTempFileName() + ".bat";
                File.WriteAllText(scriptPath, batchCommand.commands);
                // UseShellExecute must be false for the stdout/stderr redirection to be allowed;
                // CreateNoWindow and ErrorDialog keep the run silent.
                var batchExecute = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = @"cmd.exe",
                        Arguments = $"/C \"{scriptPath}\"",
                        UseShellExecute = false,
                        WorkingDirectory = _applicationDirectory,
                        RedirectStandardError = true,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true,
                        ErrorDialog = false
                    }
                };
                // Handlers are attached before Start, and the asynchronous reads begin right after
                // it, so no redirected line is missed; the final null Data at end of stream is
                // skipped by the empty check.
                batchExecute.OutputDataReceived += (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.Data)) return;
                    LogInfo($"STDOUT: {e.Data}");
                };
                batchExecute.ErrorDataReceived += (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.Data)) return;
                    LogInfo($"STDERR: {e.Data}");
                };
                batchExecute.Start();
                batchExecute.BeginOutputReadLine();
                batchExecute.BeginErrorReadLine();
                // WaitForExitAsync is the Microsoft.VisualStudio.Threading extension, so the RPC
                // call completes without blocking a thread while the script runs.
                await batchExecute.WaitForExitAsync();

                // Also if something goes wt the DSMUpdateAgent will restart the
                // agent service and the pipe the returncode would be handled by
                // the agent service. The caller then is broken after the connection
                // is closed. DO NOT EXPECT AN ANSWER ANYMORE!
                return batchExecute.ExitCode;
            }
        }

        /// <summary>
        /// Milliseconds allowed for ConnectAsync on the named pipe after the control command is
        /// sent.
        /// </summary>
        public const int ServiceConnectionTimeout = 10000;
        /// <summary>
        /// Milliseconds allowed for each WaitForStatus call: once for Running before the command
        /// and once for Stopped afterwards.
        /// </summary>
        public const int ServiceStatusTimeout = 30000;

        private static readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();

        public DSMUpdateClientAdapter()
        { }

        private static void LogInfo(string msg)
        {
            _logger.Info(msg);
        }

        private static void LogError(string msg)
        {
            _logger.Error(msg);
        }

        /// <summary>
        /// Passes the exception through only when one is given, so callers can log a warning with
        /// or without a cause.
        /// </summary>
        private static void LogWarn(string msg, Exception e = null)
        {
            if (e != null)
                _logger.Warn(msg, e);
            else
                _logger.Warn(msg);
        }


        /// <summary>
        /// One shared event source instance for the whole process; each operation writes event 1
        /// through it before waiting on the service.
        /// </summary>
        private static readonly UpdateAgentStartupEventSource eventSource = new UpdateAgentStartupEventSource();

        private static UpdateClient CreateUpdateClient(string dir)
        {
            return new UpdateClient(dir);
        }

        /// <summary>
        /// Deploys a patch where dsmPath serves as both the batch working directory and the DsmPath
        /// field. Returns the value from the service's DeployPatchAsync, or throws if the service
        /// is missing, not running, or the pipe or RPC call fails.
        /// </summary>
        public async Task<int> DeployPatchAsync(string pathToZipFile, string dsmPath, string batchFile, string testFile)
        {
            using (var serviceController = new ServiceController("DSMUpdateAgent"))
            {
                eventSource.SendStartupTriggerEvent();

                // 30000 ms becomes a 30 s TimeSpan, used for both status waits.
                var statusTimeout = TimeSpan.FromMilliseconds(ServiceStatusTimeout);
                try
                {
                    // TimeoutException here is the System.ServiceProcess type aliased in the
                    // usings, which is what WaitForStatus throws on timeout.
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, statusTimeout);
                }
                catch (TimeoutException)
                {
                    LogError("DSMUpdateAgent service did not start in time, aborting patch.");
                    throw new ServiceNotRunningException("DSMUpdateAgent service did not start in time.");
                }
                catch (InvalidOperationException)
                {
                    LogError("DSMUpdateAgent service not found, aborting patch.");
                    throw new ServiceNotFoundException("DSMUpdateAgent service not found.");
                }

                // Custom control command that tells the running service which operation to
                // prepare; the pipe connection below comes only after it is sent.
                serviceController.ExecuteCommand(UpdateAgentConfig.Commands.CommandRunManagerPatcher);

                int retVal;
                using (var clientStream = new NamedPipeClientStream(".",
                    "DSMUpdateAgentService",
                    PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    // A connect timeout is not caught here and propagates to the caller, with the
                    // service left in whatever state the command put it.
                    await clientStream.ConnectAsync(ServiceConnectionTimeout);
                    // Registers an UpdateClient rooted at dsmPath as the local target, so batch
                    // commands the service sends back run in that directory.
                    var clientRPC = JsonRpc.Attach(clientStream, CreateUpdateClient(dsmPath));
                    var service = clientRPC.Attach<IDSMUpdateService>();

                    // First RPC round trip; its result is only logged.
                    string currentVersion = await service.GetVersionAsync();
                    LogInfo($"Connected to DSM Update Agent {currentVersion}.");

                    var properties = new Dictionary<string, string>
                    {
                        {"USER_NAME", WindowsIdentity.GetCurrent().Name}
                    };

                    LogInfo($"Deploying patch {pathToZipFile} to {dsmPath} with batch file {batchFile}");
                    var patch = new PatchDefinition(PathToZipFile: pathToZipFile, AppName: null, AppLaunchPath: null,
                        ApplicationDirectory: dsmPath, TestFile: testFile, DsmPath: dsmPath, BatchFile: batchFile,
                        BatchContext: properties);
                    // The deploy result is taken straight from the service; the JsonRpc instance
                    // is disposed before the stream leaves its using block.
                    retVal = await service.DeployPatchAsync(patch);
                    clientRPC.Dispose();
                }

                // Wait for service to stop before destroying DJ using ControllerController
                try
                {
                    // Waiting for Stopped is best effort: any exception, including a timeout after
                    // 30 s, is logged as a warning and the deploy result is still returned.
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, statusTimeout);
                }
                catch (Exception e)
                {
                    LogWarn("DSMUpdateAgent service did not stop in time.", e);
                    // don't care all we want to say to the user is I'm done
                }

                return retVal;
            }
        }

        /// <summary>
        /// Same flow as DeployPatchAsync, but the batch working directory is applicationDirectory,
        /// the app name and launch path are sent, DsmPath is null, and DeployServiceToolPatchAsync
        /// is called on the service.
        /// </summary>
        public async Task<int> DeployServiceToolPatchAsync(string pathToZipFile, string appName,
            string appLaunchPath, string applicationDirectory, string batchFile, string testFile)
        {
            using (var serviceController = new ServiceController("DSMUpdateAgent"))
            {
                eventSource.SendStartupTriggerEvent();

                var statusTimeout = TimeSpan.FromMilliseconds(ServiceStatusTimeout);
                try
                {
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, statusTimeout);
                }
                catch (TimeoutException)
                {
                    LogError("DSMUpdateAgent service did not start in time, aborting patch.");
                    throw new ServiceNotRunningException("DSMUpdateAgent service did not start in time.");
                }
                catch (InvalidOperationException)
                {
                    LogError("DSMUpdateAgent service not found, aborting patch.");
                    throw new ServiceNotFoundException("DSMUpdateAgent service not found.");
                }

                // Sends the same control command as DeployPatchAsync.
                serviceController.ExecuteCommand(UpdateAgentConfig.Commands.CommandRunManagerPatcher);

                int retVal;
                using (var clientStream = new NamedPipeClientStream(".",
                    "DSMUpdateAgentService",
                    PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    await clientStream.ConnectAsync(ServiceConnectionTimeout);
                    var clientRPC = JsonRpc.Attach(clientStream, CreateUpdateClient(applicationDirectory));
                    var service = clientRPC.Attach<IDSMUpdateService>();

                    string currentVersion = await service.GetVersionAsync();
                    LogInfo($"Connected to DSM Update Agent {currentVersion}.");

                    var properties = new Dictionary<string, string>
                    {
                        {"USER_NAME", WindowsIdentity.GetCurrent().Name}
                    };

                    LogInfo($"Deploying patch {pathToZipFile} to {applicationDirectory} with batch file {batchFile}");
                    // Named arguments, so the order differs from the constructor without changing
                    // meaning.
                    var patch = new PatchDefinition(PathToZipFile: pathToZipFile, ApplicationDirectory: applicationDirectory, TestFile: testFile, BatchFile: batchFile,
                        BatchContext: properties, AppName: appName, AppLaunchPath: appLaunchPath, DsmPath: null );
                    retVal = await service.DeployServiceToolPatchAsync(patch);
                    clientRPC.Dispose();
                }

                // Wait for service to stop before destroying DJ using ControllerController
                try
                {
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, statusTimeout);
                }
                catch (Exception e)
                {
                    LogWarn("DSMUpdateAgent service did not stop in time.", e);
                    // don't care all we want to say to the user is I'm done
                }


                return retVal;
            }
        }

        /// <summary>
        /// Runs an installer through the service instead of a patch: the control command is
        /// CommandRunInstaller, and the context also carries the caller's SID and the installer
        /// arguments. installArguments defaults to "", so INSTALL_ARGS is always present in the
        /// dictionary.
        /// </summary>
        public async Task<int> DeployServiceToolAsync(string dsmPath, string appName, string appLaunchPath, string applicationDirectory, string installPath,
            string installArguments = "")
        {
            using (var serviceController = new ServiceController("DSMUpdateAgent"))
            {
                eventSource.SendStartupTriggerEvent();

                var statusTimeout = TimeSpan.FromMilliseconds(ServiceStatusTimeout);
                try
                {
                    serviceController.WaitForStatus(ServiceControllerStatus.Running,
                        statusTimeout);
                }
                catch (TimeoutException)
                {
                    LogError("DSMUpdateAgent service did not start in time, aborting patch.");
                    throw new ServiceNotRunningException("DSMUpdateAgent service did not start in time.");
                }
                catch (InvalidOperationException)
                {
                    LogError("DSMUpdateAgent service not found, aborting patch.");
                    throw new ServiceNotFoundException("DSMUpdateAgent service not found.");
                }

                serviceController.ExecuteCommand(UpdateAgentConfig.Commands.CommandRunInstaller);
                
                int retVal;
                using (var clientStream = new NamedPipeClientStream(".",
                    "DSMUpdateAgentService",
                    PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    await clientStream.ConnectAsync(ServiceConnectionTimeout);
                    var clientRPC = JsonRpc.Attach(clientStream, CreateUpdateClient(applicationDirectory));
                    var service = clientRPC.Attach<IDSMUpdateService>();

                    string currentVersion = await service.GetVersionAsync();
                    LogInfo($"Connected to DSM Update Agent {currentVersion}.");

                    LogInfo("Deploying service tool " + installPath);
                    // User.Value is the string form of the current account's SID; USER_NAME and
                    // USER_SID describe the caller, not the service account.
                    var properties = new Dictionary<string, string>
                    {
                        {"USER_NAME", WindowsIdentity.GetCurrent().Name},
                        {"USER_SID", WindowsIdentity.GetCurrent().User.Value},
                        {"INSTALL_ARGS", installArguments}
                    };
                    var tool = new ServiceToolDefinition(InstallerFilePath: installPath, DsmPath: dsmPath, AppName:appName, AppLaunchPath:appLaunchPath, 
                        Args: properties, ApplicationDirectory: applicationDirectory
                        );
                    // Returns the installer result reported by the service; the connection is
                    // ended by closing the stream rather than disposing the JsonRpc instance.
                    retVal = await service.DeployServiceToolAsync(tool);
                    
                    clientStream.Close();
                }


                // Wait for service to stop before destroying DJ using ControllerController
                try
                {
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, statusTimeout);
                }
                catch (Exception e)
                {
                    LogWarn("DSMUpdateAgent service did not stop in time.", e);
                    // don't care all we want to say to the user is I'm done
                }


                return retVal;
            }
        }

        /// <summary>
        /// Uninstalls a service tool through CommandRunUninstaller and RemoveServiceToolAsync, with
        /// step-by-step info logging. Unlike the deploy methods, it registers no local RPC target,
        /// so the service cannot make batch callbacks to this process on this connection.
        /// </summary>
        public async Task<int> RemoveServiceToolAsync(string dsmPath, string appName, string appLaunchPath, string applicationDirectory)
        {
            using (var serviceController = new ServiceController("DSMUpdateAgent"))
            {
                eventSource.SendStartupTriggerEvent();

                // Amounts of time we will allow ourselves to wait for DSMUpdateAgent
                var statusTimeout = TimeSpan.FromMilliseconds(ServiceStatusTimeout);
                try
                {
                    serviceController.WaitForStatus(ServiceControllerStatus.Running,
                        statusTimeout);
                }
                catch (TimeoutException)
                {
                    LogError("DSMUpdateAgent service did not start in time, aborting uninstall.");
                    throw new ServiceNotRunningException("DSMUpdateAgent service did not start in time.");
                }
                catch (InvalidOperationException)
                {
                    LogError("DSMUpdateAgent service not found, aborting uninstall.");
                    throw new ServiceNotFoundException("DSMUpdateAgent service not found.");
                }

                LogInfo("Waiting finished.");

                serviceController.ExecuteCommand(UpdateAgentConfig.Commands.CommandRunUninstaller);

                LogInfo("Execution of command finished.");

                int retVal;
                
                using (var clientStream = new NamedPipeClientStream(".",
                    "DSMUpdateAgentService",
                    PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    LogInfo("Start connecting.");

                    await clientStream.ConnectAsync(
                        ServiceConnectionTimeout);
                LogInfo("Connected to pipe.");
                // Attach<T> on the stream alone creates only a proxy for calls to the service.
                var serviceProxy = JsonRpc.Attach<IDSMUpdateService>(clientStream);

                LogInfo("Attached to DSMUpdateAgent service.");

                    string currentVersion = await serviceProxy.GetVersionAsync();
                    LogInfo($"Connected to DSM Update Agent {currentVersion}.");

                    LogInfo("Uninstalling service tool " + appName);
                    var properties = new Dictionary<string, string>
                    {
                        {"USER_NAME", WindowsIdentity.GetCurrent().Name},
                        {"USER_SID", WindowsIdentity.GetCurrent().User.Value}
                    };
                    // InstallerFilePath is null because removal only identifies the tool by name,
                    // launch path and directories.
                    var tool = new ServiceToolDefinition(AppName: appName, AppLaunchPath: appLaunchPath, Args: properties,
                        ApplicationDirectory: applicationDirectory, DsmPath: dsmPath, InstallerFilePath: null);
                    retVal = await serviceProxy.RemoveServiceToolAsync(tool);
                    LogInfo($"Uninstall command executed with exit code {retVal}");
                    clientStream.Close();
                }

                // Wait for service to stop before destroying DJ using ControllerController
                try
                {
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, statusTimeout);
                }
                catch (Exception e)
                {
                    LogWarn("DSMUpdateAgent service did not stop in time.", e);
                    // don't care all we want to say to the user is I'm done
                }


                return retVal;
            }
        }

        /// <summary>
        /// Returns true when the service exists. ServiceController's constructor does not contact
        /// the service manager, so DisplayName is read to force the lookup, which throws
        /// InvalidOperationException for an unknown service. Only that exception yields false; any
        /// other propagates.
        /// </summary>
        public bool IsServiceInstalled()
        {
            try
            {
                using (var _ = new ServiceController("DSMUpdateAgent"))
                {   // test a property to ensure the service exists
                    string displayName = _.DisplayName;
                    return true;
                }
            }
            catch (InvalidOperationException)
            {
                LogInfo("DSMUpdateAgent check: service not found");
            }

            return false;
        }
    }

    /// <summary>
    /// ETW provider with a fixed name and GUID, so listeners can subscribe by either one.
    /// </summary>
    [EventSource(Name = "TechnicianDashboard", Guid = "91c2fa07-af56-5cad-d7ec-5f2594b2bf23")]
    public class UpdateAgentStartupEventSource : EventSource
    {
        public UpdateAgentStartupEventSource() : base(EventSourceSettings.Default)
        {
            
        }

        /// <summary>
        /// The id in the Event attribute must equal the id passed to WriteEvent; here both are 1,
        /// and the event carries no payload.
        /// </summary>
        [Event(1)]
        public void SendStartupTriggerEvent()
        {
            WriteEvent(1);
        }

    }
}
