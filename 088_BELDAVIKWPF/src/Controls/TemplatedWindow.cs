using System.Windows;
using System.Windows.Data;

namespace BELDAVIK.WPF.Controls
{
    /// <summary>
    /// A window whose content is its data context, so the view model is drawn by its data template.
    /// </summary>
    public class TemplatedWindow : Window
    {
        public TemplatedWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SetBinding(ContentProperty, new Binding());
        }
    }
}
