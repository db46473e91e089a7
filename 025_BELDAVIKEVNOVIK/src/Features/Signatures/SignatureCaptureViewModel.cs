/*
 * Captures a signature either by drawing on an in-memory InkCanvas or through a pad control passed
 * in as the command parameter, and exposes the result as bytes. UseTouchscreen picks the mode.
 * Accept and Clear branch on it, and their can-execute checks look at the stroke count in ink mode
 * or at the byte array length in pad mode. Accept stores the image, sets IsSaved and closes the
 * window. Cancel empties the bytes and closes without touching IsSaved.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.CommandWpf;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Controls;

namespace BELDAVIK.EVNOVIK.Features.Signatures
{
	public class SignatureCaptureViewModel : ViewModel
	{
	    /// <summary>
	    /// Drawing surface built in the constructor; in touchscreen mode Accept renders this
	    /// control itself to produce the PNG.
	    /// </summary>
	    private InkCanvas _signature;
		private byte[] _signatureImageBytes;
		private string _warningMessage;
		private bool _isConfirmed;
		private bool _useTouchscreen;
		private ICommand _acceptCommand;
		private ICommand _clearCommand;
		private ICommand _cancelCommand;
	    private bool _isSaved;
        public bool TouchScreenEnabled { get; }

        public InkCanvas Signature
		{
			get
			{
				return _signature;
			}
			set
			{
				if (_signature == value)
				{
					return;
				}

				_signature = value;
				// The command properties are notified along with the canvas so bound controls
				// re-read them after the canvas is replaced.
				RaisePropertyChanged(() => AcceptCommand);
				RaisePropertyChanged(() => ClearCommand);
				RaisePropertyChanged(() => CancelCommand);
				RaisePropertyChanged(nameof(Signature));
			}
		}

		public byte[] SignatureImageBytes
		{
			get
			{
				return _signatureImageBytes;
			}
			set
			{
				// Equals on arrays compares references, so assigning a new empty array always
				// counts as a change and raises notifications.
				if (Equals(_signatureImageBytes, value))
				{
					return;
				}

				_signatureImageBytes = value;
				RaisePropertyChanged(() => AcceptCommand);
				RaisePropertyChanged(() => ClearCommand);
				RaisePropertyChanged(nameof(SignatureImageBytes));
			}
		}

		public string WarningMessage
		{
			get
			{
				return _warningMessage;
			}
			set
			{
				if (String.Equals(_warningMessage, value, StringComparison.Ordinal))
				{
					return;
				}

				_warningMessage = value;
				RaisePropertyChanged(nameof(WarningMessage));
			}
		}

		public bool IsConfirmed
		{
			get
			{
				return _isConfirmed;
			}
			set
			{
				if (Equals(_isConfirmed, value))
				{
					return;
				}

				_isConfirmed = value;
				RaisePropertyChanged(nameof(IsConfirmed));
			}
		}

		public SignatureCaptureViewModel()
		{
			// Starts with an empty, non-null array so the pad-mode length check in the commands
			// has a value to read.
			SignatureImageBytes = new byte[0];
		    Title = "Signature Capture";
            // The canvas must exist before UseTouchscreen is set below, because that setter clears
            // its strokes; its 780 x 300 size is also the pixel size Accept renders at.
            Signature = new InkCanvas
			{
				Height = 300,
				Width = 780,
				Background = Brushes.White,
				DefaultDrawingAttributes = new DrawingAttributes
				{
					Color = Colors.Black,
					Height = 5,
					Width = 5
				}
			};
		    // The field defaults to false, so this assignment passes the equality check and runs
		    // the full setter, resetting bytes and strokes.
		    UseTouchscreen = true;
        }

		public bool UseTouchscreen
		{
			get
			{
				return _useTouchscreen;
			}
			set
			{
				if (Equals(_useTouchscreen, value))
				{
					return;
				}

				_useTouchscreen = value;
				RaisePropertyChanged(() => AcceptCommand);
				RaisePropertyChanged(() => ClearCommand);
				RaisePropertyChanged(nameof(UseTouchscreen));

				// Switching modes discards anything captured in the previous mode.
				SignatureImageBytes = new byte[0];
				Signature.Strokes.Clear();
			}
		}

		public ICommand AcceptCommand
		{
			get
			{
				// Enabled in ink mode once at least one stroke exists; in pad mode only when the
				// byte array is longer than 1907 bytes, so the empty array set on reset keeps it
				// disabled.
				return _acceptCommand ?? (_acceptCommand = new RelayCommand<SigPlusControl>(sigControl =>
				{
                    if (!_useTouchscreen)
                    {
                        // In pad mode saving is left to the control's own command; this branch
                        // does not assign SignatureImageBytes.
                        sigControl.SaveImageCommand.Execute(null);
                    }
                    else
                    {
                        // Renders at 96 DPI, so one device-independent unit maps to one pixel: the
                        // 780 x 300 canvas yields a 780 x 300 PNG.
                        var rtb = new RenderTargetBitmap((int)Signature.Width, (int)Signature.Height, 96d, 96d, PixelFormats.Pbgra32);
                        rtb.Render(Signature);
                        using (var imageStream = new MemoryStream())
                        {
                            var e = new PngBitmapEncoder();
                            e.Frames.Add(BitmapFrame.Create(rtb));
                            e.Save(imageStream);
                            SignatureImageBytes = imageStream.ToArray();
                        }
                    }
                    IsSaved = true;
				    // Strokes are cleared only after the bytes are taken, so the saved image is
				    // unaffected.
				    Signature.Strokes.Clear();
				    WPFWindowManager.Instance.CloseWindow(this);
                }, sigControl => _useTouchscreen ? Signature.Strokes.Count > 0 : SignatureImageBytes != null && SignatureImageBytes.Length > 1907));
			}
		}

		public ICommand ClearCommand
		{
			get
			{
				// Uses the same can-execute rule as Accept.
				return _clearCommand ?? (_clearCommand = new RelayCommand<SigPlusControl>(sigControl =>
				{
                    if (!_useTouchscreen)
                    {
                        sigControl.ClearCommand.Execute(null);
                    }
                    else
                    {
					    Signature.Strokes.Clear();
                    }
				}, sigControl => _useTouchscreen ? Signature.Strokes.Count > 0 : SignatureImageBytes != null && SignatureImageBytes.Length > 1907));
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				// IsSaved is left as it was, which separates this path from Accept.
				return _cancelCommand ?? (_cancelCommand = new RelayCommand(() =>
				{
					SignatureImageBytes = new byte[0];
					Signature.Strokes.Clear();
					WPFWindowManager.Instance.CloseWindow(this);
				}));
			}
		}

	    public bool IsSaved
	    {
	        get
	        {
	            return _isSaved;
	        }
            set
            {
                if (Equals(_isSaved, value))
                {
                    return;
                }

                _isSaved = value;
                RaisePropertyChanged(nameof(IsSaved));
            }
        }
    }
}
