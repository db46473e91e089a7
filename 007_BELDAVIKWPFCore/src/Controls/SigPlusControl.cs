// Stand-in for the signature pad control (a tablet attached to the machine; the touch screen is
// the other way to sign): no pad is attached here, so saving and clearing have nothing to act on.
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;

namespace BELDAVIK.WPF.Core.Controls
{
    /// <summary>
    /// The signature pad on a form: SaveImageCommand takes the signature from the pad, ClearCommand
    /// wipes the pad.
    /// </summary>
    public class SigPlusControl : Control
    {
        public ICommand SaveImageCommand { get; } = new RelayCommand(() => { });

        public ICommand ClearCommand { get; } = new RelayCommand(() => { });
    }
}
