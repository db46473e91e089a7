/*
 * Code-behind for a customer window derived from DSMWPFWindowBase, adding nothing but markup
 * loading.
 */
namespace BELDAVIK.WPF.Core.Views.Customer
{
    #region ..Using..

    using BELDAVIK.WPF.Core.Common;

    #endregion

    /// <summary>
    /// Interaction logic for CustomerView.xaml
    /// </summary>
    public partial class CustomerView : DSMWPFWindowBase
    {
        #region ..Constructor..

        public CustomerView()
        {
            // Builds the XAML-defined content, so named elements exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
