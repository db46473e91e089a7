using System.Windows;

namespace DSMApplication.Utility
{
    /// <summary>
    /// A message box of which only one is open at a time: a call while it is open shows nothing and returns 0
    /// (MessageBoxResult.None); otherwise the result of the box (1 for OK).
    /// </summary>
    public class SingleMessageBox
    {
        private readonly object _lock = new object();
        private bool _isOpen;

        public int Show(string message, string caption)
        {
            lock (_lock)
            {
                if (_isOpen) return (int)MessageBoxResult.None;
                _isOpen = true;
            }

            try
            {
                return (int)MessageBox.Show(message, caption, MessageBoxButton.OK);
            }
            finally
            {
                lock (_lock)
                {
                    _isOpen = false;
                }
            }
        }
    }
}
