/*
 * Groups subsections under a page and starts out expanded and printable. Notify recomputes
 * validity from the visible subsections, refreshes the pass/fail indication and passes the
 * notification to the parent. ScrollCommand asks the parent page to navigate to this section,
 * which makes it the page's SelectedSection.
 */
using DocGenerator.Core.Common;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.WPF.Core;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace DocGenerator.Core.ViewModels.DocGeneratorDocLevels
{
    public class DocGeneratorSectionViewModel : ContentPlaceHolderViewModel
    {
        public DocGeneratorSectionViewModel()
        {
            DocSubSectionViewModel = new List<DocGeneratorSubSectionViewModel>();
            IsExpanded = true;
            IsPrintable = true;
        }

        public List<DocGeneratorSubSectionViewModel> DocSubSectionViewModel { get; set; }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }
        public bool LabelShouldNotBePrinted { get; set; }

        public ICommand ScrollCommand
        {
            get
            {
                return new DelegateCommand(z =>
                {
                    ScrollToContent();
                });
            }
        }

        public override void Notify()
        {
            // Subsections whose ControlVisibility is not Visible are left out. Hidden invalid
            // content therefore does not fail the section.
            IsValid = DocSubSectionViewModel.Where(y => y.ControlVisibility == Visibility.Visible).All(x => x.IsValid);
            RaisePropertyChanged(() => PageIndicationResult);
            RaisePropertyChanged(() => IndicitationTranslation);
            ParentVM.Notify();
        }

        private void ScrollToContent()
        {
            // The cast assumes the parent is a page and throws InvalidCastException otherwise.
            DocGeneratorPageViewModel parent = (DocGeneratorPageViewModel)ParentVM;
            parent.NavigateToSelection(this);
        }

        public string IndicitationTranslation
        {
            get
            {
                // The key is "IndicicationResult" plus "Pass" or "Fail", following
                // PageIndicationResult.
                return Translations["IndicicationResult" + PageIndicationResult];
            }
        }

        public IndicationResult PageIndicationResult
        {
            get
            {
                if (!IsValid)
                {
                    return IndicationResult.Fail;
                }
                return IndicationResult.Pass;
            }
        }
    }
}
