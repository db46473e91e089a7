using System;

namespace DSMApplication.Utility.BrowserControl
{
    /// <summary>
    /// Methods that the browser control can call on its parent
    /// </summary>
    public interface IBrowserControl
    {
        /// <summary>
        /// Provides a callback for the browser control to pass a file URL.
        /// </summary>
        /// <param name="uri">An URI containing the file path.</param>
        /// <param name="handleFileNavigation">Whether to do something special if the URI is requesting a file.</param>
        /// <returns>Returns true if the host is opening the file, otherwise the web browser
        /// will attempt to display the file.</returns>
        bool HandleNavigation(Uri uri, bool handleFileNavigation = false);
    }
}
