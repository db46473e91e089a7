/*
 * Code-behind for the text option control; it only loads the control's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    /// <summary>
    /// Interaction logic for ucLegalVerificationActionOptionTypeString.xaml
    /// </summary>
    public partial class ucLegalVerificationActionOptionTypeString : UserControl
    {
        public ucLegalVerificationActionOptionTypeString()
        {
            InitializeComponent();
        }
    }
}
