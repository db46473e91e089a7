/*
 * Launches an external Printly executable as a child process to produce a printout. It relays the
 * process's output lines to caller-supplied callbacks and turns a nonzero exit code into a
 * PrintlyExecutionException. The constructor fixes the executable path, the optional settings and
 * the working folder. PreviewArguments builds the command line from the settings and the request,
 * and GeneratePrintout reuses that string, starts the process, reads stdout and stderr
 * asynchronously, and blocks until the process exits.
 */
#region

using System;
using System.Diagnostics;
using System.IO;
using Printly.Client.Internals;

#endregion

namespace Printly.Client
{
    public class PrintlyClient : IPrintlyClient
    {
        public PrintlyClient(string printlyPath) : this(printlyPath, null)
        {
        }

        public PrintlyClient(string printlyPath, PrintlySettings printlySettings)
        {
            if (string.IsNullOrEmpty(printlyPath))
            {
                throw new ArgumentNullException(nameof(printlyPath));
            }

            _printlyPath = printlyPath;
            _printlySettings = printlySettings;
            // When settings are null or WorkingFolder is blank, the executable's own directory is
            // used, so C:\tools\printly.exe gives C:\tools. A bare name such as printly.exe gives
            // an empty string, which GeneratePrintout treats as no working folder.
            var printlyWorkingFolder = printlySettings?.WorkingFolder;
            _workingFolder = string.IsNullOrWhiteSpace(printlyWorkingFolder)
                ? Path.GetDirectoryName(printlyPath)
                : printlyWorkingFolder;
        }

        /// <summary>
        /// Returns the exact command line that GeneratePrintout would pass, so callers can inspect
        /// it without starting a process. Null settings are handed to the builder as they are.
        /// </summary>
        public string PreviewArguments(GeneratePrintlyPrintoutRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return PrintlyArgumentsBuilder.BuildArguments(_printlySettings, request);
        }

        /// <summary>
        ///     Runs a Printly instance with arguments necessary to generate a Printout
        /// </summary>
        public void GeneratePrintout(GeneratePrintlyPrintoutRequest request)
        {
            var args = PreviewArguments(request);

            Serilog.Log.Debug(
                "Running in working folder {printlyWorkingFolder} {printlyPath} {printlyArguments}",
                _workingFolder,
                _printlyPath,
                args);

            // Redirecting output and error requires UseShellExecute to be false, and lets each
            // line reach the callbacks instead of a console.
            var printlyProcess = new Process
            {
                StartInfo =
                {
                    FileName = _printlyPath,
                    Arguments = args,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                }
            };

            // With no settings, CreateNoWindow stays false, so a window may appear for the child
            // process.
            printlyProcess.StartInfo.CreateNoWindow = _printlySettings?.CreateNoWindow ?? false;

            using (printlyProcess)
            {
                if (!string.IsNullOrEmpty(_workingFolder))
                {
                    printlyProcess.StartInfo.WorkingDirectory = _workingFolder;
                }

                if (!printlyProcess.Start())
                {
                    throw new InvalidOperationException(Errors.ErrorStartingProcess);
                }

                // Event handlers must be declared before .BeginOutputReadLine and .BeginErrorReadLine
                printlyProcess.OutputDataReceived += (sender, eventArgs) =>
                {
                    // Each line goes first to the shared settings callback, then to the
                    // per-request callback. Data is null once the stream closes, so both callbacks
                    // must accept null.
                    _printlySettings?.OutputWriteAction?.Invoke(eventArgs.Data);
                    request.OutputWriteAction?.Invoke(eventArgs.Data);
                };

                printlyProcess.ErrorDataReceived += (sender, eventArgs) =>
                {
                    _printlySettings?.ErrorWriteAction?.Invoke(eventArgs.Data);
                    request.ErrorWriteAction?.Invoke(eventArgs.Data);
                };

                // Begins asynchronous read operations after process has started
                printlyProcess.BeginOutputReadLine();
                printlyProcess.BeginErrorReadLine();

                // There is no timeout, so this call returns only after the process exits.
                printlyProcess.WaitForExit();
                // Any nonzero exit code throws; only zero returns normally.
                if (printlyProcess.ExitCode != 0)
                {
                    PrintlyExecutionException.Throw(printlyProcess.ExitCode);
                }
            }
        }

        private readonly string _printlyPath;
        /// <summary>
        /// Set once in the constructor and possibly empty, in which case the process inherits the
        /// caller's current directory.
        /// </summary>
        private readonly string _workingFolder;
        private readonly PrintlySettings _printlySettings;
    }
}
