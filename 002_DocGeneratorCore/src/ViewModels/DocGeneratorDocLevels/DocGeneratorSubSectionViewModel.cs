/*
 * Holds the controls of one subsection together with its grid and print settings. Notify takes
 * validity from visible controls and passes it up to the parent. CheckValidation makes every
 * control validate itself. CheckSubSection decides whether the subsection passes for a given set
 * of device types.
 */
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.Templates;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DocGenerator.Core.ViewModels.DocGeneratorDocLevels
{
    public class DocGeneratorSubSectionViewModel : ContentPlaceHolderViewModel
    {
        public DocGeneratorSubSectionViewModel()
        {
            ControlViewModel = new List<DocGeneratorControlViewModel>();
            IsPrintable = true;
        }

        public bool LabelShouldNotBePrinted { get; set; }

        public bool IsEmptyLabel
        {
            get
            {
                return string.IsNullOrEmpty(LabelText);
            }
        }

        public List<DocGeneratorControlViewModel> ControlViewModel { get; set; }
        public int GridRowsCount { get; set; }
        public int GridColumnsCount { get; set; }
        public bool PrintAsRangeTable { get; set; }

        public override void Notify()
        {
            // Only visible controls count, then the parent section is notified.
            IsValid = ControlViewModel.Where(y => y.ControlVisibility == Visibility.Visible)
                                      .All(x => x.IsValid);

            ParentVM.Notify();
        }

        public void CheckValidation()
        {
            // Every control validates itself here, hidden ones included, and the parent is not
            // notified.
            ControlViewModel.ForEach(x => x.SelfValidate(false));
            IsValid = ControlViewModel.All(x => x.IsValid);
        }

        public bool CheckSubSection(IEnumerable<string> _deviceTypes)
        {
            // Returns true without checking controls when visibility is bound to a Type not in the
            // given device types, or when AffectedBy is set to non-blank text.
            if ((VisibilityBindedToType && (!_deviceTypes.Contains(Type)) || (!string.IsNullOrWhiteSpace(AffectedBy))))
                return true;

            // All stops at the first visible control whose SelfValidate(false) reports invalid, so
            // later controls are not validated in that call.
            return ControlViewModel.Where(y => y.ControlVisibility == Visibility.Visible)
                                   .All(x => x.SelfValidate(false).IsValid);
        }
    }
}
