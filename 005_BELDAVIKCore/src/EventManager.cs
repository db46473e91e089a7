using System;

namespace BELDAVIK.Core
{
    /// <summary>
    /// The application-wide events that parts without a reference to each other use to ask the main window
    /// for work: start a sync, download a file, show a customer's devices, re-check patches. Raising an event
    /// nobody handles does nothing.
    /// </summary>
    public class EventManager
    {
        private static readonly Lazy<EventManager> _current = new Lazy<EventManager>(() => new EventManager());

        public static EventManager Current => _current.Value;

        public event Action StartSync;

        /// <summary>Tool name, local folder, server path.</summary>
        public event Action<string, string, string> DownloadFile;

        /// <summary>The customer's location number.</summary>
        public event Action<string> ShowCustomerDevices;

        public event Action PatchFileProcessComplete;

        public void RaiseStartSync()
        {
            StartSync?.Invoke();
        }

        public void RaiseDownloadFile(string serviceToolName, string localDirectory, string serverPath)
        {
            DownloadFile?.Invoke(serviceToolName, localDirectory, serverPath);
        }

        public void RaiseShowCustomerDevices(string customerLocationNumber)
        {
            ShowCustomerDevices?.Invoke(customerLocationNumber);
        }

        public void RaisePatchFileProcessComplete()
        {
            PatchFileProcessComplete?.Invoke();
        }
    }
}
