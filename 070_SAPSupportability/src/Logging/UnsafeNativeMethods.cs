/*
 * Binds the Windows OutputDebugString function, which sends text to an attached debugger; Unicode
 * marshalling selects its wide-character entry point.
 */
using System.Runtime.InteropServices;


namespace SAP.Supportability.Logging
{
    internal static class UnsafeNativeMethods
    {
        //https://msdn.microsoft.com/en-us/library/windows/desktop/aa363362%28v=vs.85%29.aspx
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern void OutputDebugString(string lpOutputString);
    }
}
