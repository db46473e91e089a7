using System;
using System.Diagnostics;

namespace DSMApplication.Utility.BrowserControl
{
    /// <summary>
    /// Handles the dashboard browser's navigation: a file link is opened with its program when the caller
    /// asks for it; everything else is left to the browser.
    /// </summary>
    public class BrowserControl : IBrowserControl
    {
        public bool HandleNavigation(Uri uri, bool handleFileNavigation = false)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            if (!handleFileNavigation || !uri.IsFile)
            {
                return false;
            }

            if (string.IsNullOrEmpty(uri.LocalPath))
            {
                throw new ArgumentException("The file link names no file.", nameof(uri));
            }

            Process.Start(uri.LocalPath);
            return true;
        }
    }
}
