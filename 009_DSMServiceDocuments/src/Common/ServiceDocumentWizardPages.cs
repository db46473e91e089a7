/*
 * Holds the wizard page titles and a customer and device pair, and opens or prints a PDF by
 * starting the program found for its extension. The async methods start the process and return,
 * and their callback is hooked to the process Exited event. The blocking methods start it without
 * that hook. They wait for the viewer to go idle and exit, then close or kill it, and only then
 * call the callback directly. InternalOpen is the single place that resolves the program and
 * builds the command line for both paths.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace DSMServiceDocuments.Common
{
   

    public static class ServiceDocumentWizardPageTitle
    {
        public static readonly string SELECT_REPORT_TYPE = "Select Report Type";
        public static readonly string SELECT_INPUT_FILE = "Select Input File";
        public static readonly string MANAGE_CUSTOMER = "Manage Customer Details";
        public static readonly string SELECT_DEVICES = "Select Devices for Report";
        public static readonly string SERVICE_DETAIL = "Enter Service Detail for the device";
        public static readonly string REPORT_MASTER_DETAIL = "Enter Report Master data";
        public static readonly string REPORT_SETTINGS = "Chose Report Settings";
        
    }

    public static class ServiceDocumentsAuxiliaryScreenTitles
    {
        public static readonly string LOOKUP_CUSTOMER = "Select Customer";
    }

    public struct DeviceInputModeData
    {
        public string CustomerID { get; set; }
        public string DeviceSerialNumber { get; set; }
    }


    /// <summary>
    /// Opens or prints PDFs through the program registered for the file extension. "/p" is passed
    /// as the print switch, or "/t" followed by the printer when a printer is named.
    /// </summary>
    public static class DefaultPrintPDF
    {
        /// <summary>
        /// Upper bound, in milliseconds, that Open waits for the viewer to exit; the extra sleep
        /// after a short wait uses the same number as a literal.
        /// </summary>
        private const int MSECS_WAIT_FOR_ENOUGH_TIME_TO_PRINT = 15000;

        /// <summary>
        /// Returns as soon as the viewer starts; the callback, if any, runs when the process exits,
        /// which is when the viewer closes, not when printing finishes.
        /// </summary>
        public static void PrintAsync(string pdfFileLocation, EventHandler callback = null)
        {
            OpenAsync(pdfFileLocation, callback, "/p ");
        }

        public static void ShowAsync(string pdfFileLocation, EventHandler callback = null)
        {
            OpenAsync(pdfFileLocation, callback);
        }

        private static void OpenAsync(string pdfFileLocation, EventHandler callback, string parameters = null)
        {
            InternalOpen(pdfFileLocation, callback, parameters);
        }

        /// <summary>
        /// Blocks the calling thread for up to roughly 15 seconds or more. For example, printer
        /// "P1" gives arguments /t  "C:\r.pdf" "P1", while no printer gives /p  "C:\r.pdf".
        /// </summary>
        public static void Print(string pdfFileLocation, EventHandler callback = null, string printerName = null)
        {
            Open(pdfFileLocation, callback, string.IsNullOrEmpty(printerName) ? "/p " : "/t ", printerName);
        }

        public static void Show(string pdfFileLocation, EventHandler callback = null)
        {
            Open(pdfFileLocation, callback);
        }

        /// <summary>
        /// The callback is passed to InternalOpen as null so it is not attached to Exited; it is
        /// invoked once at the end instead. An empty path returns before that, so the callback is
        /// not called at all.
        /// </summary>
        private static void Open(string pdfFileLocation, EventHandler callback, string parameters = null, string printerName = null)
        {
            var openProcess = InternalOpen(pdfFileLocation, null, parameters, printerName);
            if (openProcess == null)
                return;

            // Wait until input idle for windows to start... and wait for some more time to be sure process will terminate
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                // WaitForInputIdle throws InvalidOperationException when the process has no
                // message loop or has already exited; that case just falls through to the exit
                // wait.
                openProcess.WaitForInputIdle();
            }
            catch (InvalidOperationException)
            {
            }
            openProcess.WaitForExit(MSECS_WAIT_FOR_ENOUGH_TIME_TO_PRINT);
            // Example: if both waits return after 500 ms, elapsed is under 2000, so the thread
            // sleeps a further 15 s to give the print job time before the viewer is closed.
            stopWatch.Stop();

            // well, sometimes process doesn't start and WaitForInputIdle exits immediately.... then we have to give some additional time
            // for the print job
            if (stopWatch.ElapsedMilliseconds < 2000)
                System.Threading.Thread.Sleep(15000);

            // CloseMainWindow asks the viewer to close; if it reports false, for instance with no
            // main window, the process is killed. An exception because the process already exited
            // is ignored.
            try
            {
                if (!openProcess.CloseMainWindow())
                    openProcess.Kill();
            }
            catch (InvalidOperationException)
            {
            }
            // The callback gets the process object as sender and null event arguments.
            if (callback != null)
                callback(openProcess, null);
        }


        /// <summary>
        /// Returns null for an empty path; otherwise a started process. It looks up
        /// HKEY_CLASSES_ROOT under the file extension, then its OpenWithList subkey, and uses the
        /// first subkey name found there as the program to run. If any step finds nothing, it falls
        /// back to starting the PDF path itself.
        /// </summary>
        private static System.Diagnostics.Process InternalOpen(string pdfFileLocation, EventHandler callback, string parameters = null, string printerName = null)
        {
            if (string.IsNullOrEmpty(pdfFileLocation))
                return null;

            var openProcess = new System.Diagnostics.Process();
            // Exited is raised only when EnableRaisingEvents is true, so it is turned on just when
            // a callback exists.
            openProcess.EnableRaisingEvents = (callback != null);
            var openProcessInfo = openProcess.StartInfo = new System.Diagnostics.ProcessStartInfo();

           

            // Adding a null handler leaves the event unchanged, so this is harmless when no
            // callback is given.
            openProcess.Exited += callback;

            var ext = System.IO.Path.GetExtension(pdfFileLocation);

            var hkcr = Microsoft.Win32.Registry.ClassesRoot;
            if (ext != null)
            {
                var reader = hkcr.OpenSubKey(ext);
                if (reader != null)
                {
                    var readerOpen = reader.OpenSubKey("OpenWithList");
                    if ((readerOpen != null) && (readerOpen.GetSubKeyNames().Count() > 0))
                    {
                        // The subkey name itself becomes the executable name, and Process.Start
                        // must be able to resolve it.
                        openProcessInfo.FileName = readerOpen.GetSubKeyNames()[0];
                        openProcessInfo.Arguments = parameters + " \"" + pdfFileLocation + "\"" + (string.IsNullOrEmpty(printerName) ? string.Empty : " \"" + printerName + "\"");
                        openProcess.Start();
                        return openProcess;
                    }
                }
            }
            // Starting the document path rather than an executable depends on UseShellExecute,
            // left at its default here; the file path is still passed again in Arguments.
            openProcessInfo.FileName = pdfFileLocation;
            openProcessInfo.Arguments = parameters + " \"" + pdfFileLocation + "\"" + (string.IsNullOrEmpty(printerName) ? string.Empty : " \"" + printerName + "\"");
            openProcess.Start();
            return openProcess;
        }
    }
}
