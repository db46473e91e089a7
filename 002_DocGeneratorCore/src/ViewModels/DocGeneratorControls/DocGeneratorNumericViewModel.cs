/*
 * Backs a numeric (decimal) document control. Its Value setter stores the number and, when the
 * control is bound to a variable that has a dependent variable, pushes the value into both
 * document variables. It then recalculates the dependent one and writes the result into the
 * dependent control, flagging IsValidOperation false when the calculation throws
 * InvalidOperationException. After every assignment, controls compared with this one by Name
 * receive the new value as a border. ApplyProperties registers a Variable in the document,
 * UpdateTranslation builds the localized messages the validator shows, and output uses
 * Precision-based "N" formatting for text and XmlConvert for XML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using DocGenerator.Core.AutoMapperUtils;
using DocGenerator.Core.Common;
using DocGenerator.Core.ViewModels.Factory;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core.Common;
using DocGenerator.Core.Validation;
using DocGenerator.Core.Utils;
using FluentValidation;
using FluentValidation.Results;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class DocGeneratorNumericViewModel : DocGeneratorControlViewModel<decimal?>
    {
        #region Fields

        private string _invalidMathOperation;
        private bool _isValidOperation;
        private string _valueGreaterThanMinMessage;
        private string _valueLessEqualThanMaxMessage;

        #endregion

        public DocGeneratorNumericViewModel()
        {
            // A step of 1 by default, and IsValidOperation starts true so a fresh control does not
            // fail the math-operation rule before any calculation has run.
            Increment = 1;
            IsValidOperation = true;
            CanAffectOn = new List<Type> { typeof(DocGeneratorNumericViewModel) };
        }

        #region Properties

        public override ControlType CurrentType
        {
            get { return ControlType.Numeric; }
        }

        public override DataType DataType
        {
            get { return Common.DataType.Decimal; }
        }

        public bool AutoCalculate { get; set; }

        /// <summary>
        /// Chooses the propagation branch in the Value setter: true only when Variable is non-empty
        /// and VariableDependent is also set.
        /// </summary>
        public bool DependetsOnVariable
        {
            get { return IsVariable && !string.IsNullOrEmpty(VariableDependent); }
        }

        /// <summary>
        /// A Precision of int.MaxValue means no fixed precision, so Format is empty and general
        /// formatting is used; Precision 2 gives "N2", so 1234.5 renders as "1,234.50" in the
        /// invariant culture.
        /// </summary>
        public string Format
        {
            get
            {
                return Precision != int.MaxValue ? "N" + Precision : string.Empty;
            }
        }

        public decimal Increment { get; set; }
        public string InvalidMathOperation
        {
            get { return _invalidMathOperation; }
            set
            {
                _invalidMathOperation = value;
                RaisePropertyChanged(() => InvalidMathOperation);
            }
        }

        public bool IsValidOperation
        {
            get { return _isValidOperation; }
            // Value is revalidated because the validator's last rule on Value reads
            // IsValidOperation; without this the math-operation error would not appear or clear.
            set
            {
                _isValidOperation = value;
                RaisePropertyChanged(() => IsValidOperation);
                RaisePropertyChanged(() => Value);
                ValidateProperty(() => Value);
            }
        }

        public override string GetControlSpecificationData()
        {
            // An empty nullable's ToString returns an empty string, so a null Value yields "".
            if (!Value.HasValue)
            {
                return Value.ToString();
            }
            return Value.Value.ToUSFormatString();
        }

        public decimal? MaxValue { get; set; }
        public decimal? MinValue { get; set; }
        public int Precision { get; set; }

        public override decimal? Value
        {
            get { return base.Value; }
            set
            {
                if (DependetsOnVariable)
                {
                    // The new value is stored first so the reads of Value further down already see
                    // it.
                    base.Value = value;
                    IsValidOperation = true;
                    var firstVar = DocVM.FindVariable(Variable);
                    if (firstVar != null)
                    {
                        firstVar.Value = Value;
                    }
                    var secondVar = DocVM.FindVariable(VariableDependent);
                    if (secondVar != null)
                    {

                        // Hands this variable's name and new value to the dependent variable; its
                        // AutoCalculation flag then decides whether the dependent control is
                        // recalculated.
                        secondVar.AssignDependentValue(Variable, Value, AutoCalculate);
                        if (secondVar.AutoCalculation)
                        {
                            var dependentControl =
                                DocVM.FindControlByVariable(VariableDependent);
                            try
                            {
                                // When CalculateEquation throws InvalidOperationException, this
                                // control is flagged invalid, which surfaces InvalidMathOperation,
                                // and the dependent control is cleared through its own Value
                                // setter.
                                secondVar.CalculateEquation();
                                IsValidOperation = true;
                                // The result is sent as an invariant string, which AssignValue
                                // parses back with the invariant culture; a null result leaves the
                                // dependent control unchanged.
                                if (secondVar.Value.HasValue)
                                    ((DocGeneratorNumericViewModel) dependentControl).AssignValue(
                                        secondVar.Value.Value.ToString(CultureInfo.InvariantCulture));
                            }
                            catch (InvalidOperationException)
                            {
                                IsValidOperation = false;
                                ((DocGeneratorNumericViewModel) dependentControl).AssignEmptyValue();
                            }
                        }
                    }
                }
                else
                {
                    base.Value = value;
                    IsValidOperation = true;
                }

                // Runs after both branches, so related comparable controls see every new value,
                // including null; an unnamed control skips this.
                if (!string.IsNullOrWhiteSpace(Name))
                {
                    var comparables = DocVM.FindRelatedComparableControls(Name);
                    if (comparables != null && comparables.Any())
                        comparables.ForEach(y => y.AssignBorderValue(Name, Value));
                }
            }
        }

        public string ValueGreaterThanMinMessage
        {
            get { return _valueGreaterThanMinMessage; }
            set
            {
                _valueGreaterThanMinMessage = value;
                RaisePropertyChanged(() => ValueGreaterThanMinMessage);
            }
        }

        public string ValueLessEqualThanMaxMessage
        {
            get { return _valueLessEqualThanMaxMessage; }
            set
            {
                _valueLessEqualThanMaxMessage = value;
                RaisePropertyChanged(() => ValueLessEqualThanMaxMessage);
            }
        }

        public override string ValueString
        {
            get
            {
                // Uses the invariant culture, so the output does not depend on the machine's
                // regional settings.
                return Value == null ? Value.ToString() : Value.Value.ToString(Format, CultureInfo.InvariantCulture);
            }
        }

        private bool IsVariable
        {
            get { return !string.IsNullOrEmpty(Variable); }
        }

        #endregion
        #region Methods

        public override void ApplyProperties(BindedDataType bindedType)
        {
            // Builds a snapshot Variable from the current Value, Action and AutoCalculate, and
            // adds it to the document's variable list.
            if (IsVariable)
            {
                var actualVariable = new Variable
                {
                    Name = Variable,
                    Value = Value,
                    MathAction = Action,
                    AutoCalculation = AutoCalculate
                };
                DocVM.DocumentVariables.Add(actualVariable);
                if (actualVariable.DependentVariables.Count > 0)
                {
                    // Each dependent entry takes the current value of the document variable with
                    // the same name, or null when none is found.
                    actualVariable.DependentVariables.ForEach(x => { x.Value = DocVM.FindVariable(x.Name)?.Value; });
                }
            }
        }

        public override void AssignValue(string valToAssign)
        {
            decimal decimalValue;
            // NumberStyles.Any with the invariant culture accepts input like "1,234.5" as 1234.5;
            // text that fails to parse leaves Value unchanged.
            if (decimal.TryParse(valToAssign, NumberStyles.Any, CultureInfo.InvariantCulture, out decimalValue))
                Value = decimalValue;
        }

        public void AssignEmptyValue()
        {
            // Goes through the Value setter, so variable propagation and border updates also run
            // for the empty value.
            Value = null;
        }

        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            RequiredFieldMessage = Translations["NumericFieldRequired"];
            // Min and max are formatted into the text at this point, so a later change to MinValue
            // or MaxValue is only reflected after UpdateTranslation runs again.
            ValueGreaterThanMinMessage = string.Format(Translations["NumericFieldGreaterThanMin"],
                MinValue);
            ValueLessEqualThanMaxMessage = String.Format(Translations["NumericFieldLessOrEqualThanMax"],
                MaxValue);
            InvalidMathOperation = Translations["InvalidOperationMessage"];
            // Raised so bound views re-read the error text with the new messages.
            RaisePropertyChanged(() => Error);
        }

        public override void InitXmlAttributes(ref OutputControl elem)
        {
            base.InitXmlAttributes(ref elem);
            elem.DataType = DataType.ToString();
            // XmlConvert gives a culture-independent form, e.g. 1234.5 becomes "1234.5"; a null
            // Value leaves IsoValue null.
            elem.IsoValue = !Value.HasValue
                ? null
                : XmlConvert.ToString(Value.Value);
        }
        public override ValidationResult InternalValidation()
        {
            return ValidationHelper.Validate<DocGeneratorNumericViewModelValidator, DocGeneratorNumericViewModel>
            (this);
        }
        #endregion
    }
}
