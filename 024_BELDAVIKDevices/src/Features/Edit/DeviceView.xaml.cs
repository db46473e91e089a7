using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace BELDAVIK.Devices.Features.Edit
{
	public partial class DeviceView : MetroWindow
	{
		public DeviceView()
		{
			// Loads the XAML that defines the flyout host and the DeviceEditRoot grid with the form.
			InitializeComponent();
		}
	}
}
