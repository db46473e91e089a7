/*
 * Represents one page of a document: it holds sections, derives its own validity from them and
 * passes changes up to its parent. When the parent is a DocGeneratorDocumentViewModel, PageIndex
 * is the page's position in DocPages. Print preview and content locking are allowed only when this
 * page is valid, the matching Allow flag is set and every earlier page is valid. Selecting the
 * page navigates to its first section. Deselecting it stops every playing video in its visible
 * subsections.
 */
using DocGenerator.Core.Common;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;

namespace DocGenerator.Core.ViewModels.DocGeneratorDocLevels
{
    [Serializable]
    public class DocGeneratorPageViewModel : ContentPlaceHolderViewModel
    {
        private string _expandCollapseLabel;
        private DocGeneratorSectionViewModel _selectedSection;

        public DocGeneratorDocumentViewModel DocumentVM { get; set; }

        public int SectionsCount
        {
            get
            {
                return SectionsViewModel.Count;
            }
        }

        public List<DocGeneratorSectionViewModel> SectionsViewModel { get; set; }

        public DocGeneratorPageViewModel()
        {
            SectionsViewModel = new List<DocGeneratorSectionViewModel>();
        }
        public string ExpandCollapseLabel
        {
            get
            {
                return _expandCollapseLabel;
            }
            set
            {
                _expandCollapseLabel = value;
                RaisePropertyChanged(() => ExpandCollapseLabel);
            }
        }

        public bool AllowPrintPreview { get; set; }
        public bool AllowLockContent { get; set; }

        public ICommand ExpandCollapseSections
        {
            get
            {
                return new DelegateCommand(x =>
                {
                    ExpandCollapsePageSections();
                });
            }
        }

        public DocGeneratorSectionViewModel SelectedSection
        {
            get
            {
                return _selectedSection;
            }
            set
            {
                // Null and the current value are ignored, and no change is raised here.
                // NavigateToSelection raises it after setting the value.
                if (value != null && _selectedSection != value)
                {
                    _selectedSection = value;
                }
            }
        }

        private void ExpandCollapsePageSections()
        {
            // The first section decides the toggle for all sections. If it is expanded, every
            // section collapses; if not, every section expands. With sections in the states
            // expanded and collapsed, both end collapsed. First throws on an empty list.
            bool firstSection = SectionsViewModel.First().IsExpanded;
            SectionsViewModel.ForEach(x => x.IsExpanded = !firstSection);
        }

        private string _printPreviewLabel;

        public string PrintPreviewLabel
        {
            get
            {
                return _printPreviewLabel;
            }
            set
            {
                _printPreviewLabel = value;
                RaisePropertyChanged(() => PrintPreviewLabel);
            }
        }

        public ICommand PrintPreviewCommand
        {
            get
            {
                return new DelegateCommand(x => PrintPreviewPage(),
                                         y => CanPrintPreview);
            }
        }
        public void PrintPreviewPage()
        {
            // Works only under a document parent. The document is saved to the database first,
            // then the preview is built for this page's index.
            if (ParentVM is DocGeneratorDocumentViewModel)
            {
                DocGeneratorDocumentViewModel docVM = ParentVM as DocGeneratorDocumentViewModel;
                docVM.MainVM.SaveDocToDB();
                docVM.MainVM.Doc.PrintPreview(docVM, PageIndex);
            }
        }

        public override bool IsValid
        {
            get
            {
                return base.IsValid;
            }

            // CanPrintPreview and CanLockContent are both derived from IsValid, so their changes
            // are raised on each set.
            set
            {
                base.IsValid = value;
                RaisePropertyChanged(() => CanPrintPreview);
                RaisePropertyChanged(() => CanLockContent);
            }
        }
        public bool CanPrintPreview
        {
            get
            {
                // Needs this page valid, preview allowed and all earlier pages valid. Later pages
                // are not checked.
                return IsValid && AllowPrintPreview && PreviousPagesValid();
            }
        }

        public ICommand LockContentCommand
        {
            get
            {
                return new DelegateCommand(x => LockContentPage(),
                                         y => CanLockContent);
            }
        }
        public void LockContentPage()
        {
            DocGeneratorDocumentViewModel docVM = ParentVM is DocGeneratorDocumentViewModel ? ParentVM as DocGeneratorDocumentViewModel : null;
            if (docVM != null)
            {
                // Locks this page and every earlier one. For PageIndex 2, pages 0, 1 and 2 are
                // locked. The document is then saved and a translated message is shown.
                foreach (DocGeneratorPageViewModel pageVM in docVM.DocPages.Where(x => docVM.DocPages.IndexOf(x) <= PageIndex).ToList())
                {
                    LockAllControlsOnPage(pageVM);
                }
                docVM.MainVM.SaveDocToDB();

                MessageBox.Show(Translations["ContentLockedSystemMessage"], Translations["ContentLockedCaption"], MessageBoxButtons.OK);
            }
        }

        private void LockAllControlsOnPage(DocGeneratorPageViewModel vm)
        {
            foreach (DocGeneratorSectionViewModel sectionVM in vm.SectionsViewModel)
            {
                foreach (DocGeneratorSubSectionViewModel subSectionVM in sectionVM.DocSubSectionViewModel)
                {
                    subSectionVM.ControlViewModel.ForEach(x =>
                    {
                        // Each control on the page is both disabled and marked as locked.
                        x.Enabled = false;
                        x.IsLocked = true;
                    });
                }
            }
        }

        public bool CanLockContent
        {
            get
            {
                return IsValid && AllowLockContent && PreviousPagesValid();
            }
        }

        private bool PreviousPagesValid()
        {
            DocGeneratorDocumentViewModel parent = ParentVM as DocGeneratorDocumentViewModel;
            if (parent != null)
            {
                // All pages before this one must be valid. For page 0 there are none, so All
                // returns true. Without a document parent the check also passes.
                return parent.DocPages.Where(x => parent.DocPages.IndexOf(x) < PageIndex)
                                      .All(y => y.IsValid);
            }
            return true;
        }

        public int PageIndex
        {
            get
            {
                // Gives -1 when the parent is not a document. IndexOf also gives -1 when the page
                // is not in DocPages.
                if (ParentVM as DocGeneratorDocumentViewModel != null)
                {
                    DocGeneratorDocumentViewModel parent = ParentVM as DocGeneratorDocumentViewModel;
                    return parent.DocPages.IndexOf(this);
                }
                return -1;
            }
        }

        public override void Notify()
        {
            // Only visible sections count. The parent is then notified, so the change in validity
            // moves up the hierarchy.
            IsValid = SectionsViewModel.Where(z => z.IsVisible).All(x => x.IsValid);
            RaisePropertyChanged(() => PageIndicationResult);
            RaisePropertyChanged(() => IndicitationTranslation);
            ParentVM.Notify();
        }

        internal void NavigateToSelection(DocGeneratorSectionViewModel docGeneratorSectionViewModel)
        {
            SelectedSection = docGeneratorSectionViewModel;
            RaisePropertyChanged(() => SelectedSection);
        }

        public string IndicitationTranslation
        {
            get
            {
                // The key is "IndicicationResult" followed by the enum name, for example
                // "IndicicationResultFail".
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

        private bool _isSelected;
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Selecting navigates to the first section, which requires at least one.
                // Deselecting runs StopCommand on each playing video control in the visible
                // subsections of visible sections.
                if (IsSelected)
                {
                    NavigateToSelection(SectionsViewModel.First());
                }
                else
                {
                    SectionsViewModel.Where(x => x.IsVisible).ForEach(y => y.DocSubSectionViewModel.Where(w => w.IsVisible).ForEach(z => z.ControlViewModel.Where(x => x is DocGeneratorVideoControlViewModel && ((DocGeneratorVideoControlViewModel)x).IsPlaying).Cast<DocGeneratorVideoControlViewModel>().ForEach(u => u.StopCommand.Execute(null))));
                }
            }
        }

        internal void CheckChildren(IEnumerable<string> _deviceTypes)
        {
            // Unlike Notify, this counts hidden sections too and also runs CheckSubSection on
            // every subsection with the given device types. It does not notify the parent.
            IsValid = SectionsViewModel.All(x => x.IsValid) && SectionsViewModel.All(x => x.DocSubSectionViewModel.All(y => y.CheckSubSection(_deviceTypes)));

            RaisePropertyChanged(() => PageIndicationResult);
            RaisePropertyChanged(() => IndicitationTranslation);
        }
    }
}
