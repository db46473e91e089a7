// Stand-in for SHDocVw's IWebBrowserApp: declared as a dispatch interface, so the runtime calls a browser COM
// object's Visible and Navigate by name through IDispatch (the IID below is IDispatch's own).
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [ComImport]
    [Guid("00020400-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebBrowserApp
    {
        bool Visible { get; set; }

        void Navigate(string URL, [In, Optional] ref object Flags, [In, Optional] ref object TargetFrameName,
            [In, Optional] ref object PostData, [In, Optional] ref object Headers);
    }
}
