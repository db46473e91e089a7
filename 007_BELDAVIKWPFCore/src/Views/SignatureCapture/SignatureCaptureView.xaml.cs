/*
 * Code-behind for the signature capture window; it only loads its XAML and inherits everything
 * else from DSMWPFWindowBase.
 */
using System.Windows;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.WPF.Core.Views.SignatureCapture
{
    /// <summary>
    /// Interaction logic for SignatureCaptureView.xaml
    /// </summary>
    public partial class SignatureCaptureView : DSMWPFWindowBase
    {
        public SignatureCaptureView()
        {
            InitializeComponent();
        }
    }
}
