// Stand-ins for the WPF types (PresentationFramework) that DSM's main window view model and the sync monitor reach,
// for the window test's app domain under Mono, next to tests/Shared/WpfTypesForMono.cs: the types of the window's
// tray icon (a FrameworkElement) and of the device list's sorted column, and Application, which DSMSync's
// EventUtilities asks for the UI dispatcher (with no application running, events are raised on the caller's
// thread). On .NET Framework the real ones are used.
namespace System.Windows
{
    public class Application : System.Windows.Threading.DispatcherObject
    {
        public static Application Current => null;
    }

    public class FrameworkElement
    {
    }
}

namespace System.Windows.Controls
{
    public class DataGridColumn
    {
    }
}
