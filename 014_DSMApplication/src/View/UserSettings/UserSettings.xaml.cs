using System.Windows.Controls;

namespace DSMApplication.View.UserSettings
{

    /// <summary>
    /// Interaction logic for UserSettings.xaml
    /// </summary>
    public partial class UserSettings
    {
        /// <summary>
        /// User settings view; behaviour comes from its bound view model.
        /// </summary>
        public UserSettings()
        {
            InitializeComponent();
        }
    }
}
