/*
 * Drives a page-by-page document wizard. InitMainViewModel builds the document view model from
 * DocPath and DataDocument, chooses a language, loads translations and opens the page at the
 * document's last page index. Next and Previous move to the nearest enabled, visible page, and
 * each page change works out again whether Previous, Next and Finish are offered. Saving stops any
 * playing video, copies the template name and service provider onto Doc, and stores the document
 * with the current page index, completion flag and counter. Finishing asks for confirmation,
 * saves, saves the specification and closes the application, while exiting first offers to save
 * unsaved changes.
 */
namespace DocGenerator.Core.ViewModels
{
    #region Using Statements

    using DocGenerator.Core.Common;
    using DocGenerator.Core.Model;
    using DocGenerator.Core.Service.ArmService;
    using DocGenerator.Core.ViewModels.DocGeneratorControls;
    using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
    using DocGenerator.Core.ViewModels.Templates;
    using VALTEMEX.Core;
    using BELDAVIK.Core.Extensions;
    using VALTEMEX.Data.Core;
    using VALTEMEX.WPF.Core;
    using VALTEMEX.WPF.Core.Common;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Media;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    #endregion


    public class MainViewModel : DocGeneratorBaseViewModel
    {
        private DocGeneratorPageViewModel _currentPage;
        private bool _isPreviousCommandEnabled;
        private bool _isNextCommandEnabled = true;
        /// <summary>
        /// Both visibility fields start as Visibility.Visible, the enum's default, until
        /// CheckNavigationButtons sets them on the first page change.
        /// </summary>
        private Visibility isFinishVisible;
        private Visibility isNextVisible;

        /// <summary>
        /// SaveDocument sets this from its finish parameter and passes it to Doc.SaveDocument, and
        /// a declined finish confirmation resets it to false.
        /// </summary>
        public bool IsCompleted { get; set; }

        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the MainViewModel class (Default Constructor)
        /// </summary>
        public MainViewModel()
        {
            
            Language = LanguageInstance.Current;
            Languages = new ObservableCollection<TranslationLanguage>();
            TranslManager = new TranslationManager(Language);

            // Doc is created only here, and InitMainViewModel later writes the document id and
            // template name onto it.
            Doc = new DocGeneratorDocument();
        }

        /// <summary>
        /// Initializes a new instance of the MainViewModel class (With string parameters)
        /// </summary>
        /// <param name="docTranslationPath"></param>
        /// <param name="uiTranslationPath"></param>
        public MainViewModel(string docTranslationPath, string uiTranslationPath)
        {
            // This constructor only builds a translation manager and fills Translations from both
            // files, so Doc, Language and Languages keep their defaults.
            TranslManager = new TranslationManager();
            Translations = TranslManager.LoadLanguageTranslation(new List<string> {docTranslationPath,uiTranslationPath});
        }

        #endregion

        #region "Properties"

        public Visibility IsFinishVisible
        {
            get { return this.isFinishVisible; }
            set
            {
                this.isFinishVisible = value;
                this.RaisePropertyChanged(() => this.IsFinishVisible);
            }
        }

        public Visibility IsNextVisible
        {
            get { return this.isNextVisible; }
            set
            {
                this.isNextVisible = value;
                this.RaisePropertyChanged(() => this.IsNextVisible);
            }
        }
        /// <summary>
        /// Document instance 
        /// </summary>
        public DocGeneratorDocument Doc { get; set; }

        public string DocName { get; set; }

        public string DocPath { get; set; }

        public FooterViewModel FooterVM { get; set; }

        public TranslationManager TranslManager { get; set; }

        public DocGeneratorDocumentViewModel CurrentDoc { get; set; }

        public ObservableDictionary<string, string> Translations { get; set; }

        public ObservableCollection<TranslationLanguage> Languages { get; set; }

        public ILanguageInstance Language { get; set; }

        /// <summary>
        /// Static, so every instance shares it, and InitMainViewModel sets it to true once a
        /// document has been loaded.
        /// </summary>
        public static bool HasSavedXMLDataBeenLoaded { get; set; }

        public TranslationLanguage SelectedLanguage
        {
            get { return Language.CurrentLanguage; }
            set
            {
                Language.CurrentLanguage = value;

                // Reads CurrentDoc.TemplateName, so the setter works only after InitMainViewModel
                // has created CurrentDoc. The setter raises no change notification itself, so
                // InitMainViewModel raises one after assigning it.
                TranslManager.UpdateTranslations(CurrentDoc.TemplateName, SelectedLanguage.Code, false);

                UpdateTranslations();
            }
        }

        public DocGeneratorPageViewModel CurrentPage
        {
            get { return this._currentPage; }

            set
            {
                // The field is stored before the check because CheckNavigationButtons reads
                // _currentPage rather than the property.
                this._currentPage = value;

                CheckNavigationButtons();

                this.RaisePropertyChanged(() => this.CurrentPage);
            }
        }

        public bool IsNextCommandEnabled
        {
            get { return this._isNextCommandEnabled; }
            set
            {
                this._isNextCommandEnabled = value;
                this.RaisePropertyChanged(() => this.IsNextCommandEnabled);
            }
        }

        public bool IsPreviousCommandEnabled
        {
            get { return this._isPreviousCommandEnabled; }
            set
            {
                this._isPreviousCommandEnabled = value;
                this.RaisePropertyChanged(() => this.IsPreviousCommandEnabled);
            }
        }

        #endregion

        #region "Commands"

        /// <summary>
        /// Next action
        /// </summary>
        public ICommand NextCommand
        {
            // Each command getter returns a new DelegateCommand on every read, and the navigation
            // and exit commands ignore their parameter.
            get { return new DelegateCommand(x => MoveNext()); }
        }

        public ICommand PreviousCommand
        {
            get { return new DelegateCommand(x => MovePrevious()); }
        }

        public ICommand FinishCommand
        {
            // The command parameter becomes SaveDocument's finish flag: a bool true or the string
            // "True" finishes the document, and anything else only saves.
            get { return new DelegateCommand(SaveDocument); }
        }

        public ICommand ExitCommand
        {
            get { return new DelegateCommand(x => ExitApplication()); }
        }

        public string DataDocument { get; set; }

        #endregion

        #region "Methods"

        private void CheckNavigationButtons()
        {

            // Previous is offered unless the page is first in the full page list, hidden pages
            // included.
            this.IsPreviousCommandEnabled = CurrentDoc.DocPages.IndexOf(this._currentPage) != 0;

            // The Next test counts only visible pages. With A (visible), B (hidden), C (visible)
            // and C current, C sits at index 1 of two visible pages, and 1 equals 2 - 1, so Finish
            // replaces Next.
            if (this.CurrentDoc.DocPages.Where(x => x.IsVisible).ToList().IndexOf(this._currentPage) == this.CurrentDoc.DocPages.Count(x => x.IsVisible) - 1)
            {
                this.IsNextCommandEnabled = false;
                this.IsFinishVisible = Visibility.Visible;
                IsNextVisible = Visibility.Collapsed;
            }

            else
            {
                this.IsNextCommandEnabled = true;
                this.IsFinishVisible = Visibility.Collapsed;
                this.IsNextVisible = Visibility.Visible;
            }
        }

        public int CurrentPageIndex
        {
            // Returns -1 when CurrentPage is null or not in DocPages.
            get { return CurrentDoc.DocPages.IndexOf(CurrentPage); }
        }

        private void MoveNext()
        {
            // Nothing happens on the last page of the full list.
            if (this.CurrentDoc.DocPages.IndexOf(CurrentPage) >= this.CurrentDoc.DocPages.Count - 1) return;

            // Pairs each page with its position and takes the first enabled, visible page after
            // the current index. With current index 1, page 2 disabled and page 3 enabled and
            // visible, it moves to 3. If no page qualifies, the page stays the same, and assigning
            // CurrentPage refreshes the buttons through its setter.
            var nextPage = this.CurrentDoc.DocPages.Select((n, i) => new { Value = n, Index = i})
                                            .OrderBy(n => n.Index)
                                            .FirstOrDefault(z => z.Value.Enabled && z.Value.IsVisible && z.Index > this.CurrentPageIndex);
            if (nextPage != null)
            {
                this.CurrentPage = this.CurrentDoc.DocPages[nextPage.Index];
            }

        }

        private void MovePrevious()
        {
            if (this.CurrentDoc.DocPages.IndexOf(CurrentPage) <= 0) return;

            // This is the same search in reverse: descending order makes the nearest enabled,
            // visible page before the current one win.
            var previousPage = this.CurrentDoc.DocPages.Select((n, i) => new { Value = n, Index = i })
                                            .OrderByDescending(n => n.Index)
                                            .FirstOrDefault(z => z.Value.Enabled && z.Value.IsVisible && z.Index < this.CurrentPageIndex);
            if (previousPage != null)
            {
                this.CurrentPage = this.CurrentDoc.DocPages[previousPage.Index];
            }

        }

        private void ExitApplication()
        {

            // Save anything if required.

            if (this.CurrentDoc.DocumentChanged)
            {
                // Show save document dialog if needed
                var messageDialogResult = MessageBox.Show(Translations["SaveAndQuit"], Translations["SaveAndQuitCaption"],
                    MessageBoxButton.YesNoCancel);
                // Cancel leaves the application running with its changes intact.
                if (messageDialogResult == MessageBoxResult.Cancel)
                {
                    return;
                }

                // Yes saves with false as the finish flag, so IsCompleted becomes false, and No
                // shuts down without saving.
                if (messageDialogResult == MessageBoxResult.Yes)
                {
                    this.SaveDocument(false);
                }

                this.CurrentDoc.DocumentChanged = false;

                Application.Current.Shutdown();
            }
            else
            {
                this.CurrentDoc.DocumentChanged = false;

                Application.Current.Shutdown();
            }
        }

        public ICommand SaveCommand
        {
            get { return new DelegateCommand(x => SaveDocToDB()); }
        }

        public void SaveDocToDB()
        {
            // Any video control still playing is stopped through its own StopCommand before the
            // document is saved.
            CurrentDoc.ControlsViewModel
                                        .Where(y => y is DocGeneratorVideoControlViewModel && ((DocGeneratorVideoControlViewModel)y).IsPlaying)
                                        .Cast<DocGeneratorVideoControlViewModel>()
                                        .ForEach(z => z.StopCommand.Execute(null));
            Doc.TemplateName = CurrentDoc.TemplateName;
            // The service provider is copied onto both the document view model and Doc in one
            // chained assignment.
            Doc.DefaultServiceProvider = CurrentDoc.DefaultServiceProvider = DefaultServiceProvider;
            // Stores the current page's index in the full page list together with the completion
            // flag and the counter read in InitMainViewModel.
            Doc.SaveDocument(CurrentDoc, CurrentDoc.DocPages.IndexOf(CurrentPage), IsCompleted, Counter);
        }

        public int Counter { get; set; }
        public string DefaultServiceProvider { get; set; }

        private void SaveDocument(object finish)
        {
            // Only a parameter whose text is exactly "True" counts. ExitApplication passes false,
            // whose text is "False", so that path only saves.
            IsCompleted = finish != null && finish.ToString() == bool.TrueString;
            if (IsCompleted)
            {
                // Show save document dialog if needed
                var messageDialogResult = MessageBox.Show(Translations["FinishAlertMessage"], Translations["FinishDocumentCaption"], MessageBoxButton.YesNo);
                // Declining resets IsCompleted and returns before anything is written.
                if (messageDialogResult == MessageBoxResult.No)
                {
                    IsCompleted = false;
                    return;
                }
            }

            SaveDocToDB();
            MessageBox.Show(Translations["SaveCompleted"], Translations["SaveCompletedCaption"]);

            // Clearing the changed flag makes the ExitApplication call below take its no-prompt
            // branch and shut down without asking to save again.
            CurrentDoc.DocumentChanged = false;

            if (IsCompleted)
            {
                CurrentDoc.SaveSpecification();
                ExitApplication();
            }
        }

        /// <summary>
        /// Initialise MainViewModel
        /// </summary>
        /// <param name="docStatus"></param>
        /// <param name="docId"></param>
        /// <param name="version"></param>
        /// /// <param name="inputDev"></param>
        public void InitMainViewModel(DocumentStatus docStatus, string docId, string version, Device inputDev = null)
        {
            DocGeneratorTechnician.InitAttributes(true);

            FooterVM = new FooterViewModel();
            FooterVM.InitializeViewModel(version);

            // Counter keeps the value read before the increment, so this instance saves with that
            // number while the stored counter moves on by one.
            Counter = DocumentCounterAccess.GetCounter();
            DocumentCounterAccess.IncrementCounter();
            // Initialise document
            CurrentDoc = new DocGeneratorDocumentViewModel(inputDev, this, true)
            {
                Status = docStatus,
            };
            // DocPath and DataDocument must be assigned before this call because the document is
            // built from them.
            CurrentDoc.InitDocGenerator(DocPath, DataDocument, true);

            // Set Id / TemplateName
            Doc.DocumentId = docId;
            Doc.TemplateName = DocName;

            // Notify current item
            this.RaisePropertyChanged(() => this.CurrentDoc);

            // Collects the language codes that the document configuration has translations for,
            // and the HashSet drops duplicates.
            var languages = new HashSet<string>(CurrentDoc.ServiceDocumentConfiguration.AvailableTranslations.Select(rt => rt.Language));

            var available = Language.AvailableLanguages.Where(l => languages.Contains(l.Code));

            var current = Language.CurrentLanguage;
            if (!languages.Contains(Language.CurrentLanguage.Code))
            {
                // When the current UI language has no document translation, the language with code
                // "enu" (compared case-insensitively) is preferred, otherwise the first available
                // one. First throws if no configured language is available.
                current = available.FirstOrDefault(l => String.Equals(l.Code, "enu", StringComparison.InvariantCultureIgnoreCase)) ?? available.First();
            }

            // Translations must be loaded before SelectedLanguage is set, because the setter
            // pushes the current Translations to the document.
            Translations = TranslManager.UpdateTranslations(CurrentDoc.TemplateName, current.Code, true);

            Languages = available.Where(l => languages.Contains(l.Code)).ToObservableCollection();
            SelectedLanguage = current;

            this.RaisePropertyChanged(() => this.Languages);
            // Raised explicitly because the SelectedLanguage setter does not notify.
            this.RaisePropertyChanged(() => this.SelectedLanguage);

            // Once the translations are applied, the page at CurrentDoc.LastPageIndex is opened,
            // which also sets the navigation buttons, and the busy indicator is hidden.
            UpdateTranslations();

            // Move to last page
            CurrentPage = CurrentDoc.DocPages[CurrentDoc.LastPageIndex];

            // Set Idle state
            SetIdle();

            // Document has been loaded from the database
            HasSavedXMLDataBeenLoaded = true;
        }

        /// <summary>
        /// Update Translations of Doc properties
        /// </summary>
        public void UpdateTranslations()
        {
            // Hands the current Translations dictionary to CurrentDoc, so it needs CurrentDoc to
            // exist.
            CurrentDoc.UpdateTranslation(Translations);
        }

        #endregion
    }
}
