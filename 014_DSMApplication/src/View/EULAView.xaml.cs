using System.Windows;

namespace DSMApplication.View
{

    /// <summary>
    /// Interaction logic for EULAView.xaml
    /// </summary>
    public partial class EULAView
    {
        /// <summary>
        /// Dialog shown at startup until the licence is accepted.
        /// </summary>
        public EULAView()
        {
            InitializeComponent();
        }
    }
}
