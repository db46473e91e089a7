/*
 * Code-behind for a customer SAP window derived from DSMWPFWindowBase, adding nothing but markup
 * loading.
 */
namespace BELDAVIK.WPF.Core.Views.Customer
{
    #region ..Using..

    using BELDAVIK.WPF.Core.Common;

    #endregion

    /// <summary>
    /// Interaction logic for CustomerSAPView.xaml
    /// </summary>
    public partial class CustomerSAPView : DSMWPFWindowBase
    {
        #region ..Constructor..

        public CustomerSAPView()
        {
            // Builds the XAML-defined content, so named elements exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
