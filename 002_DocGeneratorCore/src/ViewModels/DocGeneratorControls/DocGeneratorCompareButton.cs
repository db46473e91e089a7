/*
 * Runs when its button's command fires. It finds the control named by CompareField and, if that
 * control is a DocGeneratorComparableViewModel, asks it to make its assessment. For any other
 * control, or no control, nothing happens.
 */
using VALTEMEX.WPF.Core;
using System.Windows.Input;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class DocGeneratorCompareButton : DocGenatorButtonViewModel
    {
        public override string ValueString { get; }

        public string CompareField { get; set; }

        public override void UpdateTranslation(VALTEMEX.WPF.Core.Common.ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            // The change for Translations is raised after the base update so that bindings to it
            // refresh.
            RaisePropertyChanged(() => Translations);
        }

        public override ICommand MainCommand
        {
            get
            {
                return new DelegateCommand(x =>
                {
                    MakeComparison();
                });
            }
        }

        private void MakeComparison()
        {
            (DocVM.FindControl(CompareField) as DocGeneratorComparableViewModel)?.MakeAssesment();
        }
    }
}
