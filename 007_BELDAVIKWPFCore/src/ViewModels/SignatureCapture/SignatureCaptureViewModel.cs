/*
 * View model for a signature capture window. It owns an InkCanvas that the view can host for
 * drawing. Accept renders the canvas to PNG bytes in SignatureImageBytes and closes the window
 * through WPFWindowManager. Cancel clears the strokes and closes it. The commands are created
 * lazily, and Accept and Clear are enabled through SignatureHasStrokes.
 */
using VALTEMEX.WPF.Core;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BELDAVIK.WPF.Core.ViewModels.SignatureCapture
{
    public class SignatureCaptureViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// The canvas control is built inside the view model itself, at 1000 by 300 with a 5-unit
        /// black pen.
        /// </summary>
        public InkCanvas Signature { get; set; }
        /// <summary>
        /// Set only by Accept; Cancel leaves any earlier value in place.
        /// </summary>
        public byte[] SignatureImageBytes { get; set; }
        #region Constructors

        public SignatureCaptureViewModel()
            : base()
        {
            Signature = new InkCanvas()
            {
                Height = 300,
                Width = 1000,
                Background = Brushes.White,
                DefaultDrawingAttributes = new DrawingAttributes()
                    {
                        Color = Colors.Black,
                        Height = 5,
                        Width = 5
                    }
            };
            // This must come after Signature is assigned, because the UseTouchscreen setter calls
            // Clear on the canvas strokes.
            UseTouchscreen = true;
        }
        private bool _useTouchscreen;
        /// <summary>
        /// When touchscreen input is off this is always true, so Accept and Clear are enabled even
        /// on an empty canvas.
        /// </summary>
        private bool SignatureHasStrokes()
        {
            return !_useTouchscreen || Signature.Strokes.Count > 0;
        }
        public bool UseTouchscreen
        {
            get { return _useTouchscreen; }
            set
            {
                // Every assignment clears the strokes, even when the value does not change.
                _useTouchscreen = value;
                this.Clear();
                this.RaisePropertyChanged(() => this.UseTouchscreen);
            }
        }
        #endregion
        #region "Command Properties"
        private ICommand _acceptCommand;
        public ICommand AcceptCommand
        {
            get
            {
                // The can-execute delegate ties Accept to SignatureHasStrokes; a value set through
                // the setter replaces the lazily built command.
                return _acceptCommand ?? (_acceptCommand = new DelegateCommand(
                                                      () => this.Accept(),
                                                      () => this.SignatureHasStrokes()));
            }
            set { _acceptCommand = value; }
        }
        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new DelegateCommand(
                                                   () => this.Clear(),
                                                   () => this.SignatureHasStrokes()));
            }
            set { _clearCommand = value; }
        }
        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // The parameter is ignored and there is no can-execute check, so Cancel is always
                // available.
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(param => Cancel()));
            }
            set { _cancelCommand = value; }
        }
        #endregion

        private void Accept()
        {
            // The bitmap size comes from the canvas Width and Height at 96 DPI, so the default
            // 1000 by 300 canvas gives a 1000 by 300 pixel image.
            var rtb = new RenderTargetBitmap((int)Signature.Width, (int)Signature.Height, 96d, 96d, PixelFormats.Pbgra32);
            rtb.Render(Signature);
            using (var stream = new MemoryStream())
            {
                var encoder = new PngBitmapEncoder { Frames = { BitmapFrame.Create(rtb) } };
                encoder.Save(stream);
                // The PNG is copied out before the stream is disposed.
                this.SignatureImageBytes = stream.ToArray();
            }
            // The window is found by this view model, which was the key it was registered under
            // when it was shown.
            WPFWindowManager.Instance.CloseWindow(this);
        }
        private void Clear()
        {
            Signature.Strokes.Clear();
        }
        private void Cancel()
        {
            // The strokes are cleared before closing, so a reused view model starts with an empty
            // canvas.
            this.Clear();
            WPFWindowManager.Instance.CloseWindow(this);
        }
    }
}
