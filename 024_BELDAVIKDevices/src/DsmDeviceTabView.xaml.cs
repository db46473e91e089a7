using System.Windows.Controls;

namespace BELDAVIK.Devices;

/// <summary>
/// Interaction logic for DsmDeviceTabView.xaml
/// </summary>
public partial class DsmDeviceTabView : UserControl
{
    public DsmDeviceTabView()
    {
        // Loads the XAML-defined content; the control has no children until this runs.
        InitializeComponent();
    }
}
