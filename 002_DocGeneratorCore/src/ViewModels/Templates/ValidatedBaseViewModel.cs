/*
 * Base view model for one field on a generated document form: it holds layout, visibility, print
 * flags and translation state, and runs validation through an overridable InternalValidation hook.
 * SelfValidate is the single validation path: the indexer, Error and the focus properties all call
 * into it, and it updates IsValid and notifies ParentVM. Translations arrive through
 * UpdateTranslation, which resolves "TRANSLATE[code]" labels into LabelText, while
 * UpdateFieldsBindedToDevice pushes device values into AssignValue and reveals fields whose
 * visibility is tied to the device type.
 */
using System;
using System.Linq;
using System.Windows;
using DocGenerator.Core.Common;
using DocGenerator.Core.Model;
using DocGenerator.Core.Service;
using DocGenerator.Core.Validation;
using DocGenerator.Core.ViewModels.Templates;
using FluentValidation.Results;
using VALTEMEX.Common.PatternConverter;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using System.Text.RegularExpressions;
using VALTEMEX.WPF.Core.Common;

namespace DocGenerator.Core.ViewModels.Templates
{
    public abstract class ValidatedBaseViewModel : DocGeneratorBaseViewModel
    {
        private Visibility _controlVisibility;
        private bool _enabled;
        private int _gridCol;
        private int _gridRow;
        private bool _isSpecData;
        private bool _isValid;
        private bool _isVisible;
        private string _label;
        private string _labelText;
        private string _requiredFieldMessage;
        private bool _visibilityBindedToType;
        private int _width;
        /// <summary>
        /// Static cache shared by every instance and filled on first access to ServiceClient.
        /// </summary>
        private static IServiceClientFactory _serviceClient;
        private string _focusRequiredFieldMessage;
        private bool _isFocusRequired;
        private bool _wasFocused;

        /// <summary>
        /// Lazily resolves the factory from Proxy.Current once, then returns the cached instance on
        /// every later call.
        /// </summary>
        public static IServiceClientFactory ServiceClient =>
            _serviceClient ?? (_serviceClient = Proxy.Current.Get<IServiceClientFactory>());

        /// <summary>
        /// Resolves a "TRANSLATE[code]" token against the current Translations, returning an empty
        /// string when there are no translations, the text does not match, or the code is unknown.
        /// </summary>
        public string FindTranslation(string valToFind)
        {
            if (Translations == null || Translations.Count == 0)
            {
                return string.Empty;
            }
            var m = regex.Match(valToFind);
            if (m.Success)
            {
                string translationcode = m.Groups[1].Value;
                if (Translations.ContainsKey(translationcode))
                {
                    // Group 2 holds only the last numeric suffix and keeps its leading space, so
                    // "TRANSLATE[Temp] 2" yields Translations["Temp"] + " " + " 2".
                    return m.Groups.Count >= 2 && !string.IsNullOrEmpty(m.Groups[2].Value) ? Translations[translationcode] + " " + m.Groups[2].Value : Translations[translationcode];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Matches "TRANSLATE[" plus an alphanumeric code and "]", optionally followed by repeated
        /// " " plus 1–3 digit groups. Because of the "*", "TRANSLATE[A] 1 22" also matches, with
        /// group 2 capturing " 22".
        /// </summary>
        protected Regex regex = new Regex("^TRANSLATE\\[([a-zA-Z0-9]+)\\]( [0-9]{1,3})*$");

        /// <summary>
        /// Construktor
        /// </summary>
        public ValidatedBaseViewModel()
        {
            ShowLabel = true;
            // This runs while _isVisible is still false, so the setter leaves ControlVisibility at
            // its default, Visible.
            VisibilityBindedToType = false;
            IsVisible = true;
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                // Setting true does not restore ControlVisibility; only ChangeControlVisibility
                // sets both together.
                if (!_isVisible)
                {
                    ControlVisibility = Visibility.Collapsed;
                } 
                RaisePropertyChanged(() => ControlVisibility);
            }
        }

        public bool IsFocusRequired
        {
            get => _isFocusRequired;
            set { _isFocusRequired = value;
                RaisePropertyChanged(() => IsFocusRequired);
                RaisePropertyChanged(()=> WasFocused);
                // The WasFocused validation depends on this flag, so it is re-run whenever the
                // flag changes.
                ValidateProperty(() => WasFocused);
            }
        }

        public bool IsLocked { get; set; }

        public bool PrintAsTextbox { get; set; }

        public bool UseIndent { get; set; }

        public bool IsPrintable { get; set; }

        public ContentPlaceHolderViewModel ParentVM { get; set; }

        public bool Required { get; set; }

        public string Name { get; set; }

        public string AffectsOnName { get; set; }

        public bool PrintWhenEmpty { get; set; }

        public ValidatedBaseViewModel AffectsOn { get; set; }

        public System.Collections.Generic.List<Type> CanAffectOn { get; set; }

        public bool ShowLabel { get; set; }

        public int TabIndex { get; set; }

        public bool Table { get; set; }
        public string Type { get; set; }
        public string Field { get; set; }

        public string AffectedBy { get; set; }

        public string AffectedByGroup { get; set; }

        public int VisibibleIfLessThen { get; set; }

        public bool OnlyVisibleOnPrintout { get; set; }

        public string DefaultValueString { get; set; }

        public bool NeverPrint { get; set; }

        public bool AlwaysLeftBlank { get; set; }

        public string Variable { get; set; }

        public string Action { get; set; }
       
        public string VariableDependent { get; set; }
        
        public bool VisibilityBindedToType
        {
            get => _visibilityBindedToType;
            set
            { _visibilityBindedToType = value;
                // Only applies to visible fields: true collapses the control until
                // UpdateFieldsBindedToDevice reveals it, false shows it.
                if (IsVisible) {
                    ControlVisibility = _visibilityBindedToType ? Visibility.Collapsed : Visibility.Visible;
                    RaisePropertyChanged(() => ControlVisibility);
                }
            }
        }

        public bool WasFocused {
            get => _wasFocused;
            // Every assignment re-runs validation for WasFocused.
            set { _wasFocused = value; RaisePropertyChanged("WasFocused"); ValidateProperty(()=>WasFocused);  } }

        public Visibility ControlVisibility
        {
            get => _controlVisibility;
            set { _controlVisibility = value; RaisePropertyChanged(() => ControlVisibility); }
        }

        public int GridRow
        {
            get => _gridRow;
            set { _gridRow = value; RaisePropertyChanged(() => GridRow); }
        }

        public int GridCol
        {
            get => _gridCol;
            set { _gridCol = value; RaisePropertyChanged(() => GridCol); }
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                RaisePropertyChanged(() => Enabled);
            }
        }

        public string Label
        {
            get => _label;
            set
            {
                _label = value;
                RaisePropertyChanged(() => Label);
            }
        }

        public string LabelText
        {
            get { return _labelText;}
            set { _labelText = value; RaisePropertyChanged(()=> LabelText);}
        }

        public virtual bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }


        public int Width
        {
            get => _width;
            set
            {
                _width = value;
                RaisePropertyChanged(() => Width);
            }
        }

        public bool IsSpecData
        {
            get => _isSpecData;
            set
            {
                _isSpecData = value;
                RaisePropertyChanged(() => IsSpecData);
            }
        }



        public string Error
        {
            // Each read runs a full validation, including the parent notification. The setter
            // ignores its value and only raises a change so that bindings read the error again.
            get => ValidationHelper.GetError(SelfValidate());
            set { RaisePropertyChanged(() => Error); }
        }
        public string RequiredFieldMessage{
            get { return _requiredFieldMessage; }
            set { _requiredFieldMessage = value; RaisePropertyChanged(()=> RequiredFieldMessage);}
        }

        public string FocusRequiredFieldMessage
        {
            get => _focusRequiredFieldMessage;
            set { _focusRequiredFieldMessage = value; RaisePropertyChanged(() => FocusRequiredFieldMessage); }
        }

        public ObservableDictionary<string,string> Translations { get; set; }

        public string ValueAffectedBy { get; set; }

        public override string this[string columnName]
        {
            get
            {
                var res = SelfValidate();
                // Takes the first error whose property name matches case-insensitively, or an
                // empty string when there is none or the result is null.
                return res?.Errors.FirstOrDefault(x => string.Compare(x.PropertyName, columnName, true) == 0)?.ErrorMessage ?? string.Empty;
            }
        }

        /// <summary>
        /// Runs InternalValidation, stores its outcome in IsValid and, unless bNotifyParent is
        /// false, calls ParentVM.Notify so the container can refresh its state.
        /// </summary>
        public FluentValidation.Results.ValidationResult SelfValidate(bool bNotifyParent=true)
        {
            var res = InternalValidation();
            IsValid = res.IsValid;
            RaisePropertyChanged(() => IsValid);

            if (bNotifyParent)
            {
                ParentVM?.Notify();
            }
            return res;
        }

        public virtual ValidationResult InternalValidation()
        {
            // An empty result counts as valid, so fields without an override always validate
            // successfully.
            return new ValidationResult();
        }

        /// <summary>
        /// Aktualisiert die Übersetzung
        /// </summary>
        public virtual void UpdateTranslation(ObservableDictionary<string,string> translation)
        {
            Translations = translation;
            // LabelText is translated only for shown, non-empty labels; if the code is missing
            // from the dictionary, the previous LabelText stays.
            if (ShowLabel && !string.IsNullOrEmpty(Label))
            {
                var m = regex.Match(Label);
                if (m.Success)
                {
                    string translationcode = m.Groups[1].Value;
                    if (translation.ContainsKey(translationcode))
                    {
                        LabelText = m.Groups.Count >= 2 && !string.IsNullOrEmpty(m.Groups[2].Value) ? translation[translationcode] + " " + m.Groups[2].Value :  translation[translationcode];
                    }
                }
            }
            // The focus-required message is taken from the fixed key "FocusRequiredMessage" and is
            // left unchanged when that key is absent.
            if (Translations.ContainsKey("FocusRequiredMessage"))
            {
                FocusRequiredFieldMessage = Translations["FocusRequiredMessage"];
            }
        }

        /// <summary>
        /// Does nothing in the base class; field types override it to parse and store a device
        /// value.
        /// </summary>
        public virtual void AssignValue(string valToAssign)
        {
        }

        /// <summary>
        /// Ändert die Sichtbarkeit der view auf <code>isVisible</code>
        /// </summary>
        /// <param name="isVisible">true, wenn sichtbar, sonst false</param>
        public void ChangeControlVisibility(bool isVisible)
        {
            IsVisible = isVisible;
            ControlVisibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            // Fields marked NeverPrint keep their IsPrintable value regardless of visibility.
            if (!NeverPrint)
            {
                IsPrintable = isVisible;
            }
        }

        /// <summary>
        /// Diese Methode aktualisiert alle Felder, die an das Gerät gebunden sind
        /// </summary>
        public virtual void UpdateFieldsBindedToDevice(int eventIdx, string updateParameter, string updateValue, DocGeneratorDevice docDev)
        {
            string val;
            // A positive eventIdx selects the value bound to that service event. Otherwise an
            // explicit updateValue wins, and an empty one falls back to reading the Field
            // attribute from docDev.
            if (eventIdx > 0)
            {
                val = docDev.GetServiceEventBindedValue(updateParameter, eventIdx);
            }
            else
            {
                val = string.IsNullOrEmpty(updateValue) ? DynamicConverter.ReadObjectAttribute(docDev, Field) : updateValue;
            }
            // Empty values leave the current field value untouched.
            if (!string.IsNullOrEmpty(val))
            {
                AssignValue(val);
            }
            // Type-bound fields start collapsed through VisibilityBindedToType; a device update
            // reveals them unless IsVisible was turned off.
            if (VisibilityBindedToType && IsVisible)
            {
                ChangeControlVisibility(true);
            }
        }

        public void MakeFocusRequired()
        {
            // Disabled fields are never made focus-required. The two assignments each re-validate
            // WasFocused, so the field reports the focus error until it is focused again.
            if (Enabled)
            {
                IsFocusRequired = true;
                WasFocused = false;
            }
        }
    }
}
