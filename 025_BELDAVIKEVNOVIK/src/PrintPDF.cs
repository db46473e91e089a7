using System.Diagnostics;

namespace BELDAVIK.EVNOVIK
{
    /// <summary>
    /// Prints a PDF attachment on the default printer through the program the system registers for
    /// printing PDF files (the shell's "print" verb); the completion step awaits it on a worker thread.
    /// </summary>
    public static class PrintPDF
    {
        public static void Print(string filePath)
        {
            using (var process = Process.Start(new ProcessStartInfo(filePath) { Verb = "print", UseShellExecute = true, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden }))
            {
                process?.WaitForExit(60000);
            }
        }
    }
}
