using System;
using System.Collections.Generic;
using System.ServiceModel;
using DSMApplication.Service;
using DSMApplication.ViewModel;
using Tests.Shared;
using Xunit;

namespace DsmApp.Tests
{
    /// <summary>
    /// DSM's main window view model turning the connection on and off, set up in an app domain of its own as
    /// SyncRefreshTests sets it up, with an ARM service that can't write the activity log.
    /// </summary>
    public class ConnectionSwitchTests
    {
        [Fact]
        public void TurningTheConnectionOffWhenTheActivityLogCantBeWrittenStillTurnsItOff()
        {
            SyncRefreshTests.RunInWindowDomain(InWindowDomain);
        }

        // The window's types load only once the WPF stand-in is installed, so they are met in a method of their own.
        private static void InWindowDomain()
        {
            WpfTypesForMono.Install();
            TurnOffWhileTheLogFails();
        }

        private static void TurnOffWhileTheLogFails()
        {
            var arm = new Dictionary<string, Func<object[], object>>
            {
                { "WriteActivityLog", args => throw new EndpointNotFoundException("DSM server unreachable") }
            };
#pragma warning disable 618
            SyncRefreshTests.SetUpDsm().Add(typeof(ICurrentArmService), new Lazy<object>(() => DataFakes.Fake<ICurrentArmService>(arm)));
#pragma warning restore 618
            var window = new MainWindowViewModel { ConnectionEnabled = true, Connected = true };

            window.StartStopConnection(false);

            Assert.False(window.ConnectionEnabled);
            Assert.False(window.Connected);
        }
    }
}
