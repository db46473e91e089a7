/*
 * Code-behind for a window built on DSMWPFWindowBase; its constructor only loads the content
 * defined in its XAML.
 */
namespace BELDAVIK.Customers.Legacy.Features.Edit
{
    using BELDAVIK.WPF.Core.Common;

    /// <summary>
    /// Interaction logic for CustomerSAPView.xaml
    /// </summary>
    public partial class CustomerSAPView : DSMWPFWindowBase
    {
        public CustomerSAPView()
        {
            InitializeComponent();
        }
    }
}
