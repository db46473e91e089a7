using System;
using System.Threading;
using DSMSync.Utilities;
using Xunit;

namespace System.Windows
{
    /// <summary>
    /// Stand-in for WPF's Application (Mono has no PresentationFramework), built on the thread whose
    /// dispatcher it keeps, as the real one is. Used only in the app domain of EventUtilitiesTests.
    /// </summary>
    public class Application : System.Windows.Threading.DispatcherObject
    {
        public Application()
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.GetHashCode();
        }

        public static Application Current { get; set; }
    }
}

namespace DsmSync.Tests
{
    /// <summary>
    /// EventUtilities with a running application, in an app domain of its own where this assembly
    /// answers for PresentationFramework. Mono's WindowsBase leaves Dispatcher.BeginInvoke(Delegate,
    /// object[]) unimplemented, so only an event raised on the UI thread can run here.
    /// </summary>
    public class EventUtilitiesTests
    {
        [Fact]
        public void An_event_raised_on_the_UI_thread_reaches_its_handler_at_once()
        {
            var domain = AppDomain.CreateDomain("DSM sync events", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(RaiseOnUiThread);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void RaiseOnUiThread()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                e.Name.StartsWith("PresentationFramework,", StringComparison.Ordinal) ? typeof(EventUtilitiesTests).Assembly : null;
            System.Windows.Application.Current = new System.Windows.Application();
            int? handledOn = null;
            EventHandler<EventArgs> handler = (sender, args) => handledOn = Thread.CurrentThread.ManagedThreadId;

            EventUtilities.ProcessDelegate(handler, null, EventArgs.Empty);

            Assert.Equal(Thread.CurrentThread.ManagedThreadId, handledOn);
        }
    }
}
