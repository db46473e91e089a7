/*
 * Runs a set of optional packages each time the attached sync monitor reports a completed
 * synchronization. Attach subscribes to the view model's completion event. Each event first
 * cancels any pass still in progress, then starts a background pass over the non-deprecated
 * packages in ascending Order. Errors from a package are logged so the pass continues with the
 * next one. The event handler and the background pass share the running flag, the token source and
 * the current task.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DSMApplication.Service.V1.DataAccess;
using DSMSync;

namespace DSMApplication.Custom
{
    internal class CustomPackageRunner : ICustomPackageRunner
    {
        private const string AppName = "DSMApplication";
        /// <summary>
        /// Combined with the package key to form the settings lookup name, e.g.
        /// "Custom.SqlCheck2022", which is read together with EnabledKey.
        /// </summary>
        private const string CustomKeyPrefix = "Custom.";
        private const string EnabledKey = "Enabled";

        private readonly IApplicationSettingDataAccessService _applicationSettingDataAccessService;
        private readonly ILogger _logger;
        private readonly ICustomPackage[] _packages;

        /// <summary>
        /// Set for the duration of a pass and read by the completion handler to decide whether to
        /// cancel one first.
        /// </summary>
        private volatile bool _isRunning;
        private volatile CancellationTokenSource _tokenSource;
        private Task _packagesTask;
        private SyncMonitorViewModel _parentVM;

        public CustomPackageRunner(IApplicationSettingDataAccessService applicationSettingDataAccessService,
            ILogger logger,
            ICustomPackage[] packages)
        {
            _applicationSettingDataAccessService = applicationSettingDataAccessService ??
                                                   throw new ArgumentNullException(
                                                       nameof(applicationSettingDataAccessService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _packages = packages ?? throw new ArgumentNullException(nameof(packages));
        }

        public void Attach(SyncMonitorViewModel vm)
        {
            if (vm == null)
            {
                throw new ArgumentNullException(nameof(vm));
            }

            // Unhooks any previously attached view model first, so attaching the same instance
            // twice still leaves one subscription.
            Detach();

            _parentVM = vm;
            _parentVM.SyncCompletedEvent += SynchronizationCompleted;
        }

        public void Detach()
        {
            if (_parentVM == null)
            {
                return;
            }

            _parentVM.SyncCompletedEvent -= SynchronizationCompleted;
        }

        private async void SynchronizationCompleted(object sender, EventArgs e)
        {
            // A pass is still running: signal its token, wait up to five seconds for it, then
            // dispose its token source before a new one replaces it.
            if (_isRunning)
            {
                try
                {
                    _tokenSource?.Cancel();
                    _packagesTask?.Wait(TimeSpan.FromSeconds(5));
                    _isRunning = false;
                    _tokenSource?.Dispose();
                }
                catch (Exception ex)
                {
                    _logger.Error("Error while cancelling the running packages", ex);
                }
            }

            // Each pass gets a fresh token source; its token goes both to Task.Run and to the pass
            // itself.
            _tokenSource = new CancellationTokenSource();
            var token = _tokenSource.Token;
            _packagesTask = Task.Run(() => RunPackagesAsync(token), token);
            await _packagesTask;
        }

        private async Task RunPackagesAsync(CancellationToken cancellationToken)
        {
            _isRunning = true;

            foreach (var package in _packages.Where(p => !p.Deprecated).OrderBy(P => P.Order))
            {
                try
                {
                    // Cancellation is checked only between packages; a package that is already
                    // running sees the token through its own calls.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    var settings = _applicationSettingDataAccessService
                        .Get(AppName, CustomKeyPrefix + package.Key, EnabledKey, isGlobal: false)
                        .Concat(_applicationSettingDataAccessService.Get(AppName, CustomKeyPrefix + package.Key,
                            EnabledKey, isGlobal: true)).ToArray();

                    // Both the non-global and the global setting are read. A package runs only if
                    // at least one exists and every value is "true", ignoring case. Non-global
                    // "TRUE" with global "false" skips it, and so does having no setting.
                    if (settings.Length == 0 ||
                        !settings.All(s =>
                            string.Equals(s.Value, "true", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        continue;
                    }

                    await Task.Run(async () => { await RunPackageAsync(package, cancellationToken); },
                        cancellationToken);
                }
                catch (Exception e)
                {
                    _logger.Error($"Error while running package {package.Key}", e);
                }
            }

            _isRunning = false;
        }

        /// <summary>
        /// Awaits OnClose, then RunAsync, then OnClose again; any exception is logged here and does
        /// not reach the pass loop.
        /// </summary>
        private async Task RunPackageAsync(ICustomPackage package, CancellationToken cancellationToken)
        {
            try
            {
                await package.OnClose(cancellationToken);

                if (package.CanKill)
                {
                    // Killable packages run with direct set to true on their own task, and this
                    // call blocks for at most TimeToKill before continuing; others run with direct
                    // false and are awaited in full.
                    Task.Run(async () => { await package.RunAsync(true, cancellationToken); }).Wait(package.TimeToKill);
                }
                else
                {
                    await package.RunAsync(false, cancellationToken);
                }

                await package.OnClose(cancellationToken);
            }
            catch (Exception e)
            {
                _logger.Error($"Error while running package {package.Key}", e);
            }
        }
    }
}
