/*
 * Backs a signature control whose value is an image byte array, exposed as Base64.
 * SaveCapturedImage either copies TempSignatureImage in pad mode or renders the InkCanvas strokes
 * to a PNG. It can then copy the result to every other signature control of the same
 * SignatureType, and finally validates. ApplyProperties creates the canvas only when running from
 * DocGen and picks pad mode when no touch device is present. It then restores the image from
 * SignatureString or the technician default. BindLoadedValues restores the radio choices and the
 * image from a loaded element. InitXmlAttributes writes the Base64 image, or an empty value when
 * signing is deferred to the printout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DocGenerator.Core.AutoMapperUtils;
using DocGenerator.Core.Common;
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels.Factory;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.Common;
using DocGenerator.Core.Validation;
using DocGenerator.Core.Utils;
using FluentValidation;
using FluentValidation.Results;
using ValidationResult = FluentValidation.Results.ValidationResult;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class DocGeneratorSignatureCaptureViewModel : DocGeneratorControlViewModel
    {
        #region Fields
        private string _captureSignatureCaption;
        private byte[] _defaultTechnicianSignatureImage;
        private byte[] _signatureImage;
        private byte[] _tempSignatureImage;
        private bool _useDefaultSignature;
        private bool _useSignaturePad;
        private string _signLater;
        private string _useFSMSignature;
        private bool _captureSignatureRadio;
        private bool captureSignatureOnPrintout;
        #endregion

        public DocGeneratorSignatureCaptureViewModel() : base()
        {
            // Lists the control and container types this control is allowed to affect.
            CanAffectOn = new List<Type> { typeof(DocGeneratorTextBoxViewModel), typeof(DocGeneratorNumericViewModel), typeof(DocGeneratorCalendarViewModel), typeof(DocGeneratorComboboxListViewModel), typeof(DocGeneratorCheckBoxViewModel), typeof(DocGeneratorRadioButtonViewModel), typeof(DocGeneratorSignatureCaptureViewModel), typeof(DocGeneratorPhotoCaptureViewModel), typeof(DocGeneratorPageViewModel), typeof(DocGeneratorSectionViewModel), typeof(DocGeneratorSubSectionViewModel) };
        }

        #region Properties
        public override ControlType CurrentType
        {
            get { return ControlType.Signature; }
        }

        public override DataType DataType
        {
            get { return Common.DataType.Base64; }
        }
        public ICommand SaveCapturedImage
        {
            get
            {
                // A new command is created on every read; CanSaveSignature decides whether it is
                // enabled.
                return new DelegateCommand(SaveSignature, CanSaveSignature);
            }
        }
        private void SaveSignature()
        {
            if (UseSignaturePad)
            {
                SignatureImage = TempSignatureImage;
            }
            else
            {
                // The canvas size is truncated to int and rendered at 96 DPI, so one pixel
                // corresponds to one device-independent unit; the 780x300 canvas from
                // ApplyProperties gives a 780x300 PNG.
                var rtb = new RenderTargetBitmap((int)Signature.Width, (int)Signature.Height, 96, 96, PixelFormats.Pbgra32);
                rtb.Render(Signature);
                using (var stream = new MemoryStream())
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(rtb));
                    encoder.Save(stream);
                    // The encoded bytes are copied out before the stream is disposed.
                    SignatureImage = stream.ToArray();
                }
            }

            // Targets only other signature controls with the same SignatureType. Default use is
            // switched off before the image is assigned, because the UseDefaultSignature setter
            // sets SignatureImage to null when false and would otherwise wipe the copied image.
            // The radio is then set so ValueString exposes the image.
            if (ApplySignatureToAll == true)
            {
                DocVM.ControlsViewModel.Where(ctrl =>
                {
                    var sigCtrl = ctrl as DocGeneratorSignatureCaptureViewModel;
                    return (ctrl is DocGeneratorSignatureCaptureViewModel) && (ctrl != this) && (sigCtrl != null) && (sigCtrl.SignatureType == SignatureType);
                })
               .ToList()
               .ForEach(sign =>
               {
                   var captureSignature = sign as DocGeneratorSignatureCaptureViewModel;
                   if (captureSignature != null)
                   {
                       captureSignature.UseDefaultSignature = false;
                       captureSignature.SignatureImage = SignatureImage;
                       captureSignature.CaptureSignatureRadio = true;
                   }
               });
            }

            SelfValidate(true);
        }

        private bool CanSaveSignature()
        {
            // Pad mode can always save; in canvas mode at least one stroke must exist.
            return _useSignaturePad || Signature.Strokes.Count > 0;
        }

        public bool UseSignaturePad
        {
            get { return _useSignaturePad; }
            set
            {
                _useSignaturePad = value;
                // Switching mode clears any drawn strokes so they are not saved later; Signature
                // stays null when the canvas was never created.
                if (Signature != null)
                    Signature.Strokes.Clear();
                RaisePropertyChanged(() => UseSignaturePad);
            }
        }

        public bool TouchScreenEnabled { get; set; }

        public override string ValueString
        {
            get
            {
                // Output is empty unless "capture now" is selected and an image exists.
                if (!CaptureSignatureRadio || SignatureImage==null)
                    return string.Empty;
                return Convert.ToBase64String(SignatureImage);
            }
        }

        public string SignatureString { get; set; }

        public SignatureType SignatureType { get; set; }

        public InkCanvas Signature { get; set; }

        public byte[] DefaultTechnicianSignatureImage
        {
            get
            {
                // Loads DocGeneratorTechnician.DefaultSignature on first read and caches it; if
                // that returns null, the load is retried on every read.
                return _defaultTechnicianSignatureImage ??
                    (_defaultTechnicianSignatureImage = DocGeneratorTechnician.DefaultSignature);
            }
            set
            {
                _defaultTechnicianSignatureImage = value;
                RaisePropertyChanged(() => DefaultTechnicianSignatureImage);
            }
        }

        public byte[] TempSignatureImage
        {
            get { return _tempSignatureImage; }
            set
            {
                _tempSignatureImage = value;
                RaisePropertyChanged(() => TempSignatureImage);
            }
        }

        public byte[] SignatureImage
        {
            get { return _signatureImage; }
            set
            {
                _signatureImage = value;
                RaisePropertyChanged(() => SignatureImage);
                // Every image change revalidates, so the required-signature error follows the
                // current image.
                SelfValidate(true);
            }
        }

        public string CaptureSignatureCaption
        {
            get { return _captureSignatureCaption; }
            set
            {
                _captureSignatureCaption = value;
                RaisePropertyChanged(() => CaptureSignatureCaption);
            }
        }
        public string SigCaptureAccept { get; set; }
        public string PopUpActionBtnCancel { get; set; }
        public string SigCaptureRetake { get; set; }
        public string SigCaptureEmpty { get; set; }
        public string SigCaptureApplyToAll { get; set; }
        public string SignLater
        {
            get { return _signLater; }
            set
            {
                _signLater = value;
                RaisePropertyChanged(() => SignLater);
            }
        }
        public string UseFSMSignature
        {
            get { return _useFSMSignature; }
            set
            {
                _useFSMSignature = value;
                RaisePropertyChanged(() => UseFSMSignature);
            }
        }

        public bool CaptureSignatureRadio
        {
            get { return _captureSignatureRadio; }
            set
            {
                _captureSignatureRadio = value;
                RaisePropertyChanged(() => CaptureSignatureRadio);
                // Both radio setters also raise SignatureImage, so views bound to the image
                // refresh and validation is run again.
                RaisePropertyChanged(() => SignatureImage);
                SelfValidate(true);
            }
        }
        public bool CaptureSignatureOnPrintout
        {
            get { return captureSignatureOnPrintout; }
            set
            {
                captureSignatureOnPrintout = value;
                RaisePropertyChanged(() => CaptureSignatureOnPrintout);
                RaisePropertyChanged(() => SignatureImage);
                SelfValidate(true);
            }
        }

        public bool IsTechnicianSignature
        {
            get { return SignatureType == SignatureType.Technician; }
        }

        public bool IsCustomerSignature
        {
            get { return SignatureType == SignatureType.Customer; }
        }

        public bool ApplySignatureToAll { get; set; }

        public bool UseDefaultSignature
        {
            get
            {
                return _useDefaultSignature;
            }
            set
            {
                _useDefaultSignature = value;
                // Turning the default on loads the technician image; turning it off clears
                // SignatureImage, which discards any captured image.
                SignatureImage = _useDefaultSignature ? DefaultTechnicianSignatureImage : null;
                RaisePropertyChanged(() => UseDefaultSignature);
            }
        }

        public ICommand ClearCommand
        {
            get
            {
                // Clearing is enabled only while strokes exist; both lambdas assume Signature has
                // been created.
                return new DelegateCommand(() => Signature.Strokes.Clear(),
                    (() => Signature.Strokes.Count > 0));
            }
        }

        public string UseSignaturePadLabel { get; private set; }
        public override ValidationResult InternalValidation()
        {
            return ValidationHelper.Validate<DocGeneratorSignatureCaptureViewModelValidator,
                DocGeneratorSignatureCaptureViewModel>(this);
        }
        #endregion

        #region Methods
        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);

            // A missing key yields an empty caption instead of a lookup failure.
            CaptureSignatureCaption = translation.ContainsKey("CaptureSignatureButton") ? translation["CaptureSignatureButton"] : string.Empty;
            SigCaptureAccept = translation.ContainsKey("SigCaptureAccept") ? translation["SigCaptureAccept"] : string.Empty;
            PopUpActionBtnCancel = translation.ContainsKey("PopUpActionBtnCancel") ? translation["PopUpActionBtnCancel"] : string.Empty;
            SigCaptureRetake = translation.ContainsKey("SigCaptureRetake") ? translation["SigCaptureRetake"] : string.Empty;
            UseFSMSignature = translation.ContainsKey("UseFSMSignature") ? translation["UseFSMSignature"] : string.Empty;
            SigCaptureEmpty = translation.ContainsKey("SigCaptureEmpty") ? translation["SigCaptureEmpty"] : string.Empty;
            SigCaptureApplyToAll = translation.ContainsKey("SigCaptureApplyToAll") ? translation["SigCaptureApplyToAll"] : string.Empty;
            SignLater = translation.ContainsKey("SignLater") ? translation["SignLater"] : string.Empty;
            UseSignaturePadLabel = translation.ContainsKey("UseSignaturePadLabel") ? translation["UseSignaturePadLabel"] : string.Empty;
        }

        public override void ApplyProperties(BindedDataType bindedType)
        {
            base.ApplyProperties(bindedType);
            // Touch detection and the canvas happen only when running from DocGen; otherwise
            // TouchScreenEnabled keeps its current value, which leads to pad mode when it is
            // false.
            if (DocVM.RunFromDocGen)
            {
                TouchScreenEnabled = Tablet.TabletDevices.Cast<TabletDevice>().Any(tabletDevice => tabletDevice.Type == TabletDeviceType.Touch);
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
            }
            // Pad mode is used when no touch screen is detected; the setter also clears any
            // strokes.
            UseSignaturePad = !TouchScreenEnabled;
            
            // Restore order matters: the saved Base64 string is applied first, then the technician
            // default overrides it when UseDefaultSignature is already true.
            if (!string.IsNullOrEmpty(SignatureString))
            {
                SignatureImage = Convert.FromBase64String(SignatureString);
            }
            if (UseDefaultSignature)
            {
                SignatureImage = DocGeneratorTechnician.DefaultSignature;
                // Reassigning true reruns the setter, which reloads the image from
                // DefaultTechnicianSignatureImage and raises the change notification.
                UseDefaultSignature = true;
            }
            if (!string.IsNullOrEmpty(Type))
            {
                // The parse ignores case, and a name that matches no SignatureType member throws
                // ArgumentException.
                SignatureType = (SignatureType)Enum.Parse(typeof(SignatureType), Type, true);
            }
            
        }
        protected override void BindLoadedValues()
        {
            base.BindLoadedValues();
            if (LoadedElement != null)
            {
                CaptureSignatureRadio = LoadedElement.CaptureSignatureNow;
                CaptureSignatureOnPrintout = LoadedElement.CaptureSignatureLater;
                // Setting this false clears SignatureImage, so the saved Base64 value below must
                // be applied after it; a non-empty loaded value also replaces the default image.
                UseDefaultSignature = LoadedElement.UseFSMSignature;
                if (!string.IsNullOrWhiteSpace(LoadedElement.Value))
                {
                    SignatureImage = System.Convert.FromBase64String(LoadedElement.Value);
                }
            }
        }
        public override void InitXmlAttributes(ref OutputControl elem)
        {
            elem.Type = "signature";
            // When the signature is deferred to the printout, an empty value is written in place
            // of the Base64 image.
            elem.Value = CaptureSignatureOnPrintout ? string.Empty : ValueString;
            elem.DataType = DataType.ToString();
            elem.ControlType = CurrentType.ToString();
        }

        #endregion
    }
}
