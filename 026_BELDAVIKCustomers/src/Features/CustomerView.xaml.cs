/*
 * Code-behind for a MahApps Metro window that only loads its XAML markup.
 */
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace BELDAVIK.Customers.Features
{
    public partial class CustomerView : MetroWindow
    {

        public CustomerView()
        {
            this.InitializeComponent();
        }

    }
}
