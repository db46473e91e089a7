/*
 * Runs when its button's command fires. It takes the name in CalculateField and looks up both a
 * variable and a control with that name through DocVM. It then recalculates the variable and
 * writes the result into that control as text. If the calculation throws
 * InvalidOperationException, each dependent variable whose value is 0 has its numeric control
 * flagged with IsValidOperation = false. The target control is then emptied.
 */
using DocGenerator.Core.Common;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.Common;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class DocGeneratorCalculateButton : DocGenatorButtonViewModel
    {
        public override string ValueString { get; }

        public string CalculateField { get; set; }

        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            RaisePropertyChanged(() => Translations);
        }

        public override ICommand MainCommand
        {
            get
            {
                // A new DelegateCommand is built on every read of the property, and each one runs
                // CalculateEquation with no can-execute check.
                return new DelegateCommand(x =>
                {
                    CalculateEquation();
                });
            }
        }

        /// <summary>
        /// CalculateField must name both a variable and a control, because the same string is
        /// passed to FindVariable and to FindControl.
        /// </summary>
        public void CalculateEquation()
        {
            Variable mainVar = DocVM.FindVariable(CalculateField);
            ValidatedBaseViewModel calculateControl = DocVM.FindControl(CalculateField);

            try
            {
                mainVar?.CalculateEquation();
                if (mainVar.Value.HasValue)
                {
                    // Invariant culture keeps '.' as the decimal separator whatever the UI
                    // culture, so 2.5 is written as "2.5".
                    calculateControl.AssignValue(mainVar.Value.Value.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (InvalidOperationException)
            {
                // ToList copies the matching dependents before the loop. The cast assumes each
                // such control is a DocGeneratorNumericViewModel.
                foreach (Variable var in mainVar.DependentVariables.Where(x => x.Value == 0).ToList())
                {
                    if (var.Value == 0)
                    {
                        ((DocGeneratorNumericViewModel)DocVM.FindControl(var.Name)).IsValidOperation = false;
                    }
                }
                ((DocGeneratorNumericViewModel)calculateControl).AssignEmptyValue();
            }
        }
    }
}
