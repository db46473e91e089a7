/*
 * Code-behind for a customer list window derived from DSMWPFWindowBase; construction loads its
 * XAML-defined content.
 */
namespace BELDAVIK.WPF.Core.Views.Customer
{
    #region ..Using..

    using BELDAVIK.WPF.Core.Common;
    using System.Windows;
    using System.Windows.Controls;

    #endregion

    /// <summary>
    /// Interaction logic for CustomerListView.xaml
    /// </summary>
    public partial class CustomerListView : DSMWPFWindowBase
    {
        #region ..Constructor..

        public CustomerListView()
        {
            InitializeComponent();
        }

        #endregion

        #region ..Events..

        /// <summary>
        /// Handles grid selection changes by taking the event's original source, the element that
        /// first raised the event.
        /// </summary>
        private void workGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var x = e.OriginalSource;
        }

        #endregion
    }
}
