/*
 * Builds the package runner from an in-memory settings table and counting packages, then invokes
 * the runner's private sync-completed handler by reflection, as the sync monitor's event would.
 * The test waits on the private task that this handler starts and checks each package's run count,
 * which records which packages the settings let through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DSMApplication.Custom;
using DSMApplication.Service.V1.DataAccess;
using DSMApplication.Service.V1.DataAccess.Entities;
using Xunit;

namespace DsmApp.Tests
{
    /// <summary>
    /// The custom packages that DSM runs after each sync (014 Custom/CustomPackageRunner): a package runs only
    /// when its "Custom.&lt;Key&gt;"/"Enabled" application settings exist and all say true.
    /// </summary>
    public class CustomPackageRunnerTests
    {
        /// <summary>
        /// Keeps settings as a list of rows.
        /// </summary>
        private sealed class Settings : IApplicationSettingDataAccessService
        {
            public readonly List<ApplicationSetting> Rows = new List<ApplicationSetting>();

            /// <summary>
            /// Every row belongs to the DSMApplication application with "Enabled" as its second
            /// key; a global row is stored with IsTechnicianSpecific false.
            /// </summary>
            public void Add(string key1, string value, bool global) =>
                Rows.Add(new ApplicationSetting { Application = "DSMApplication", Key1 = key1, Key2 = "Enabled", Value = value, IsTechnicianSpecific = !global });

            /// <summary>
            /// isGlobal selects rows by the inverted flag, so Get(…, true) returns only the rows
            /// added with global: true.
            /// </summary>
            public IEnumerable<ApplicationSetting> Get(string appName, string key1, string key2, bool isGlobal) =>
                Rows.Where(r => r.Application == appName && r.Key1 == key1 && r.Key2 == key2 && r.IsTechnicianSpecific == !isGlobal).ToList();

            public bool Exists(string appName, string key1, string key2, bool isGlobal) => Get(appName, key1, key2, isGlobal).Any();
            public void Insert(ApplicationSetting setting) => Rows.Add(setting);
            public void Update(ApplicationSetting setting) { }
            public void Delete(ApplicationSetting setting) => Rows.Remove(setting);
        }

        private sealed class Package : ICustomPackage
        {
            public Package(string key, bool deprecated = false)
            {
                Key = key;
                Deprecated = deprecated;
            }

            /// <summary>
            /// Incremented with Interlocked because the runner may run packages on other threads.
            /// </summary>
            public int Runs;
            public bool Deprecated { get; }
            public int Order => 1;
            public string Key { get; }
            public bool CanKill => true;
            public TimeSpan TimeToKill => TimeSpan.FromSeconds(10);

            public Task RunAsync(bool direct, CancellationToken cancellationToken)
            {
                Interlocked.Increment(ref Runs);
                return Task.CompletedTask;
            }

            public Task OnClose(CancellationToken cancellationToken) => Task.CompletedTask;
        }

        [Fact]
        public void AfterASyncOnlyThePackagesWhoseSettingsEnableThemRun()
        {
            var settings = new Settings();
            // Enabled has a technician row and a global row, both true apart from case, and is the
            // only package expected to run.
            settings.Add("Custom.Enabled", "True", global: false);
            settings.Add("Custom.Enabled", "true", global: true);
            settings.Add("Custom.Disabled", "false", global: false);
            // Mixed is technician-true but global "no", so one setting that isn't true keeps it
            // from running.
            settings.Add("Custom.Mixed", "true", global: false);
            settings.Add("Custom.Mixed", "no", global: true);
            settings.Add("Custom.Deprecated", "true", global: false);
            var enabled = new Package("Enabled");
            var disabled = new Package("Disabled");
            var mixed = new Package("Mixed");
            // Unset has no rows at all, and missing settings count as not enabled.
            var unset = new Package("Unset");
            // Deprecated is enabled by its setting, but its Deprecated flag is expected to keep it
            // from running.
            var deprecated = new Package("Deprecated", deprecated: true);

            var runner = new CustomPackageRunner(settings, NullLogger.Instance, new ICustomPackage[] { enabled, disabled, mixed, unset, deprecated });

            // What the sync monitor's SyncCompletedEvent calls (Attach subscribes it).
            typeof(CustomPackageRunner).GetMethod("SynchronizationCompleted", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(runner, new object[] { null, EventArgs.Empty });
            // The private field holds the task of the pass that the handler started.
            var pass = (Task)typeof(CustomPackageRunner).GetField("_packagesTask", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(runner);
            // Waiting for the task, with a bound, makes the run counts below final; the bound
            // turns a hang into a failure.
            Assert.True(pass.Wait(TimeSpan.FromSeconds(30)));

            Assert.Equal(1, enabled.Runs);
            Assert.Equal(0, disabled.Runs);
            Assert.Equal(0, mixed.Runs);
            Assert.Equal(0, unset.Runs);
            Assert.Equal(0, deprecated.Runs);
        }
    }
}
