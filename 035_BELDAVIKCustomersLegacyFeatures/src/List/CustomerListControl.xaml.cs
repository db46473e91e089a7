/*
 * Code-behind for a WPF user control; its constructor only loads the content defined in its XAML,
 * so it adds no behavior of its own.
 */
namespace BELDAVIK.Customers.Legacy.Features.List
{
    using System.Windows;
    using System.Windows.Controls;

    using BELDAVIK.WPF.Core.Common;

    /// <summary>
    /// Interaction logic for CustomerListControl.xaml
    /// </summary>
    public partial class CustomerListControl : UserControl
    {
        public CustomerListControl()
        {
            InitializeComponent();
        }
    }
}
