/*
 * Prints raw text through the Windows spooler in the order it requires: open the printer, start a
 * document, start a page, write, end the page, end the document, close the printer. Each spooler
 * function is imported with SetLastError, so the code of a failing call is read right after it and
 * thrown as a Win32Exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DSMApplication.Service.Utilities
{
    /// <summary>
    /// Sends printer commands to a Windows print queue as they are (a RAW document), through the
    /// spooler API. A spooler failure becomes a Win32Exception.
    /// </summary>
    public static class RawPrinterHelper
    {
        /// <summary>
        /// This sequential Unicode layout of three wide-string pointers matches DOC_INFO_1, which
        /// StartDocPrinter reads at level 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DocInfo
        {
            [MarshalAs(UnmanagedType.LPWStr)] public string DocName;
            /// <summary>
            /// Left null, so the document goes to the printer and not to a file.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)] public string OutputFile;
            [MarshalAs(UnmanagedType.LPWStr)] public string DataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool OpenPrinter(string printerName, out IntPtr printer, IntPtr defaults);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr printer);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int StartDocPrinter(IntPtr printer, int level, [In] DocInfo docInfo);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr printer, IntPtr bytes, int count, out int written);

        /// <summary>
        /// Writes the text, as ANSI bytes, to the named printer as one raw document.
        /// </summary>
        public static void SendStringToPrinter(string printerName, string content, string documentName)
        {
            IntPtr printer;
            if (!OpenPrinter(printerName, out printer, IntPtr.Zero))
            {
                // Thrown before any memory is taken, so nothing needs freeing here.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // Makes an unmanaged ANSI copy of the text; null content prints as an empty document.
            var bytes = Marshal.StringToCoTaskMemAnsi(content ?? string.Empty);
            try
            {
                // The "RAW" data type makes the spooler pass the bytes on without driver
                // rendering; a return of zero means failure.
                if (StartDocPrinter(printer, 1, new DocInfo { DocName = documentName, DataType = "RAW" }) == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                try
                {
                    int written;
                    // Stops at the first failing call, so the thrown code belongs to that call.
                    // The count is the text's length in characters; for example, "ABC" writes 3.
                    if (!StartPagePrinter(printer)
                        || !WritePrinter(printer, bytes, (content ?? string.Empty).Length, out written)
                        || !EndPagePrinter(printer))
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                finally
                {
                    // Ends the document even when writing the page failed.
                    EndDocPrinter(printer);
                }
            }
            finally
            {
                // Runs on every path after the printer opened, freeing the copy and closing the
                // handle.
                Marshal.FreeCoTaskMem(bytes);
                ClosePrinter(printer);
            }
        }
    }
}
