// Stand-in for the WPF Toolkit's Microsoft.Windows.Controls.MessageBox: shows the message through WPF's own
// System.Windows.MessageBox (the toolkit only restyles it).
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls.Primitives
{
    /// <summary>Base of the toolkit's window-like controls.</summary>
    public abstract class WindowControl : ContentControl
    {
    }
}

namespace Microsoft.Windows.Controls
{
    public class MessageBox : Primitives.WindowControl
    {
        public static MessageBoxResult Show(string messageText)
            => System.Windows.MessageBox.Show(messageText);

        public static MessageBoxResult Show(string messageText, string caption)
            => System.Windows.MessageBox.Show(messageText, caption);

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
            => System.Windows.MessageBox.Show(messageText, caption, button);

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
            => System.Windows.MessageBox.Show(messageText, caption, button, icon);
    }
}
