using System.Windows.Controls;

namespace DSMSync
{
	/// <summary>
	/// Interaction logic for SyncMonitorView.xaml
	/// </summary>
	public partial class SyncMonitorView : UserControl
	{
		/// <summary>
		/// Builds the visual tree defined in SyncMonitorView.xaml.
		/// </summary>
		public SyncMonitorView()
		{
			InitializeComponent();
		}
	}
}
