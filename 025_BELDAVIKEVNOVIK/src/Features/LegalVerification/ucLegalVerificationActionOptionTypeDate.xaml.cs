/*
 * Code-behind for the date option control; it only loads the control's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    /// <summary>
    /// Interaction logic for ucLegalVerificationActionOptionTypeDate.xaml
    /// </summary>
    public partial class ucLegalVerificationActionOptionTypeDate : UserControl
    {
        public ucLegalVerificationActionOptionTypeDate()
        {
            InitializeComponent();
        }
    }
}
