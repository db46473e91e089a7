/*
 * Loads every file-distribution record through a proxy call, then builds the filter option lists
 * and a tree of division, SBU, model and service type from that one list. Selecting a tree node,
 * running the standard search or asking for the newest files each replace VisibleFiles with a
 * filtered subset of AllFiles. Each assignment to VisibleFiles sets up grouping and sorting on the
 * list's default collection view. Opening a file first records an access entry on the server, then
 * navigates a browser to the file's web URL, starts the local copy, or shows a translated message.
 * AllFiles and the lists must be loaded before any filter or tree method runs, and
 * _loadingDataAsync keeps a second load from starting while one is in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using AsyncAwaitBestPractices.MVVM;
using BELDAVIK.Core.Extensions;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Model;
using DSMApplication.Service.Utilities;
using DSMApplication.ViewModel;
using DSMSync;
using DSMSync.Contracts;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using Microsoft.Expression.Interactivity.Core;
using Microsoft.Practices.ServiceLocation;
using PRIRONOR.CastleWindsor.Extensions;
using SHDocVw;

namespace DSMApplication.ViewModel.FileDistribution
{
    public class FileDistributionViewModel : SyncMonitorViewModel
    {
        /// <summary>
        /// Lower-cased values equal to this are left out of the division, SBU, service type and
        /// language option lists, so a record whose division reads "ALL" does not become its own
        /// choice beside allOption.
        /// </summary>
        private const string allLabel = "all";
        private DateTime? _modifiedOnBeginDate;
        private DateTime? _modifiedOnEndDate;
        private bool _filterIsLocal;
        private string _fileTypeSelected;
        private string _divSelected;
        private string _SBUSelected;
        private string _languageSelected;
        private string _serviceTypeSelected;
        private string _searchPhrase;
        IList<FileViewModel> _visibleFiles;
        private SOWTreeElement _selectedSowElement;
        /// <summary>
        /// Set to true when a load starts and back to false only at the end of the completion
        /// method, so it spans the whole background call plus the list building.
        /// </summary>
        private bool _loadingDataAsync;
        private FileViewModel _selectedFile;
        private string _syncStatusMessage;

        /// <summary>
        /// The full, unfiltered list filled by LoadFileDistributionDataSync; every filter starts
        /// again from it, so results never narrow cumulatively across searches.
        /// </summary>
        public IList<FileViewModel> AllFiles { get; set; }
        public ObservableCollection<SOWTreeElement> SOWTreeElements { get; set; }
        /// <summary>
        /// Holds property names used both for group descriptions and for sort descriptions on the
        /// view; it must exist before VisibleFiles is first assigned, because the VisibleFiles
        /// setter reads it.
        /// </summary>
        public ObservableCollection<string> GroupingCollection { get; set; }

        public DateTime? ModifiedOnBeginDate
        {
            get { return (_modifiedOnBeginDate); }
            set
            {
                _modifiedOnBeginDate = value;
                RaisePropertyChanged(() => ModifiedOnBeginDate);
            }
        }

        public DateTime? ModifiedOnEndDate
        {
            get { return (_modifiedOnEndDate); }
            set
            {
                _modifiedOnEndDate = value;
                RaisePropertyChanged(() => ModifiedOnEndDate);
            }
        }
        public ObservableCollection<string> FileTypeList { get; set; }
        public ObservableCollection<string> DivList { get; set; }
        public ObservableCollection<string> SBUList { get; set; }
        public ObservableCollection<string> ServiceTypeList { get; set; }
        public ObservableCollection<string> LanguageList { get; set; }

        public bool FilterIsLocal
        {
            get { return (_filterIsLocal); }
            set
            {
                _filterIsLocal = value;
                RaisePropertyChanged(() => FilterIsLocal);
            }
        }

        public string FileTypeSelected
        {
            get { return (_fileTypeSelected); }
            set
            {
                _fileTypeSelected = value;
                RaisePropertyChanged(() => FileTypeSelected);
            }
        }

        public string DivSelected
        {
            get { return (_divSelected); }
            set
            {
                _divSelected = value;
                RaisePropertyChanged(() => DivSelected);
            }
        }

        public string SBUSelected
        {
            get { return (_SBUSelected); }
            set
            {
                _SBUSelected = value;
                RaisePropertyChanged(() => SBUSelected);
            }
        }

        public string LanguageSelected
        {
            get { return (_languageSelected); }
            set
            {
                _languageSelected = value;
                RaisePropertyChanged(() => LanguageSelected);
            }
        }

        public string ServiceTypeSelected
        {
            get { return (_serviceTypeSelected); }
            set
            {
                _serviceTypeSelected = value;
                RaisePropertyChanged(() => ServiceTypeSelected);
            }
        }

        /// <summary>
        /// Translated label seeded as the first entry of each option list; filters and the search
        /// log treat a selection equal to this string as "no restriction".
        /// </summary>
        private readonly string allOption = TranslationDictionary.GetText("FD_FILTER_ALL_OPTION");

        public IList<FileViewModel> VisibleFiles
        {
            get { return (_visibleFiles); }
            set
            {
                _visibleFiles = value;
                // The default view belongs to the newly assigned list, so grouping and sorting are
                // attached to the view that bindings to VisibleFiles will show.
                var view = CollectionViewSource.GetDefaultView(VisibleFiles);
                GroupByFileTypeCommand =
                    new GroupByCommand(GroupingCollection, "FileType");
                // The handler closes over this view and, on any change to GroupingCollection,
                // replaces the view's groups with one PropertyGroupDescription per entry, in
                // collection order.
                GroupingCollection.CollectionChanged += (s, e) =>
                {
                    view.GroupDescriptions.Clear();
                    view.GroupDescriptions.AddRange(
                        GroupingCollection.Select(gr => new PropertyGroupDescription(gr)));
                };
                // The new command is run right away, before the property change is raised.
                GroupByFileTypeCommand.Execute(null);
                RaisePropertyChanged(() => VisibleFiles);
                // Sort descriptions mirror the grouping property names, all ascending, so items
                // come out in group order; they are applied after the change notification.
                view.SortDescriptions.Clear();
                view.SortDescriptions.AddRange(GroupingCollection.Select(gr =>
                    new SortDescription(gr, ListSortDirection.Ascending)));
            }
        }

        public string SearchPhrase
        {
            get { return (_searchPhrase); }
            set
            {
                _searchPhrase = value;
                RaisePropertyChanged(() => SearchPhrase);
            }
        }

        /// <summary>
        /// Used by the OpenExplorerCommand can-execute check.
        /// </summary>
        private bool FileSelected()
        {
            return (SelectedFile != null);
        }

        public FileViewModel SelectedFile
        {
            get { return (_selectedFile); }
            set
            {
                _selectedFile = value;
                RaisePropertyChanged(() => SelectedFile);
            }
        }

        public SOWTreeElement SelectedSOWElement
        {
            get { return (_selectedSowElement); }
            set
            {
                _selectedSowElement = value;
                // Example: a model node for division "D", SBU "A" and model "X1" keeps a file with
                // DivName "d", SBUName "B;a" and ModelName "X10;Y", since "x10;y" contains "x1";
                // the node's null service type lets every type through.
                if (_selectedSowElement != null)
                {
                    // Division and service type match case-insensitively and exactly, the
                    // business unit has to be one of the file's units, and the model name only has
                    // to be contained in the file's model list, because a file can list several
                    // units and models separated by ";". A null level
                    // on the tree node means that level does not restrict the list.
                    VisibleFiles = AllFiles.Where(z =>
                                (_selectedSowElement.DivName == null ||
                                z.DivName.ToLowerInvariant() ==
                                _selectedSowElement.DivName.ToLowerInvariant()) &&
                                (_selectedSowElement.SBUName == null ||
                                ListsSbu(z.SBUName, _selectedSowElement.SBUName)) &&
                                (_selectedSowElement.ModelName == null ||
                                (z.ModelName != null && z.ModelName.ToLowerInvariant().Contains(_selectedSowElement.ModelName.ToLowerInvariant()))) &&
                                (_selectedSowElement.ServiceType == null ||
                                (z.ServiceType != null &&
                                z.ServiceType.ToLowerInvariant() ==
                                _selectedSowElement.ServiceType.ToLowerInvariant())))
                        .ToList();
                }
                else
                {
                    // A cleared selection shows everything again; VisibleFiles then refers to the
                    // same list object as AllFiles rather than to a copy.
                    VisibleFiles = AllFiles;
                }
            }
        }

        /// <summary>
        /// Proxy over this instance; the constructor passes it LoadFileDistributionDataSync,
        /// LoadFileDistributionDataAsyncComplete and the application's dispatcher thread.
        /// </summary>
        private IProxy<FileDistributionViewModel> AsyncProxy { get; set; }

        public FileDistributionViewModel(IController controller) : base(
            controller)
        {
            _loadingDataAsync = false;
            AsyncProxy = Proxy.Current.Factory.CreateProxy(this);
            // Errors reported by the proxy are only logged; nothing is shown to the user and the
            // busy state is not cleared here.
            AsyncProxy.ExceptionOccurred += (sender, args) => { Logger.Error(args.Argument.ToString()); };
            // The load starts from the constructor, so the tree, option lists and VisibleFiles
            // stay unset until the completion method runs.
            LoadFileDistributionDataAsync();
        }

        /// <summary>
        /// Restores the busy indicator when the view reappears while a load is still running;
        /// otherwise it does nothing.
        /// </summary>
        public void BroughtIntoView()
        {
            if (_loadingDataAsync)
            {
                SetBusy();
            }
        }

        public void LoadFileDistributionDataAsync()
        {
            // A call made while a load is running returns at once instead of starting a second
            // load.
            if (_loadingDataAsync)
            {
                return;
            }

            _loadingDataAsync = true;
            SetBusy();
            // The lambda receives the proxied view model and runs the synchronous loader on it;
            // the completion method and the dispatcher thread are passed alongside.
            AsyncProxy.BeginCall(x =>
            {
                x.LoadFileDistributionDataSync();
            }, LoadFileDistributionDataAsyncComplete, Application.Current.Dispatcher.Thread);
        }

        /// <summary>
        /// Order matters here: GroupingCollection must exist before VisibleFiles is assigned, each
        /// list is seeded with allOption before the distinct values are appended, and the
        /// selections are reset only once the lists are full.
        /// </summary>
        private void LoadFileDistributionDataAsyncComplete()
        {
            GroupingCollection = new ObservableCollection<string>();
            VisibleFiles = AllFiles;
            GenerateDivSbuList();
            FileTypeList = new ObservableCollection<string>
            {
                allOption
            };
            DivList = new ObservableCollection<string>
            {
                allOption
            };
            SBUList = new ObservableCollection<string>
            {
                allOption
            };
            ServiceTypeList = new ObservableCollection<string>
            {
                allOption
            };
            LanguageList = new ObservableCollection<string>
            {
                allOption
            };

            // Distinct values come from sorting, then grouping on the exact string, so "Ops" and
            // "ops" both appear. The file type list keeps any value labelled "all" and skips only
            // nulls, while the other four lists also drop empty and "all" values.
            FileTypeList.AddRange(AllFiles.Where(x => x.FileType != null).OrderBy(x => x.FileType)
                .GroupBy(x => x.FileType).Select(y => y.Key));
            DivList.AddRange(
                AllFiles.Where(x => (!string.IsNullOrEmpty(x.DivName)) && x.DivName.ToLowerInvariant() != allLabel)
                    .OrderBy(x => x.DivName)
                    .GroupBy(x => x.DivName).Select(y => y.Key));
            SBUList.AddRange(
                AllFiles.Where(x => (!string.IsNullOrEmpty(x.SBUName)) && x.SBUName.ToLowerInvariant() != allLabel)
                    .OrderBy(x => x.SBUName).GroupBy(x => x.SBUName).Select(y => y.Key));
            ServiceTypeList.AddRange(
                AllFiles.Where(x => (!string.IsNullOrEmpty(x.ServiceType)) && x.ServiceType.ToLowerInvariant() != allLabel)
                    .OrderBy(y => y.ServiceType).GroupBy(y => y.ServiceType).Select(y => y.Key));
            LanguageList.AddRange(
                AllFiles.Where(x => (!string.IsNullOrEmpty(x.Language)) && x.Language.ToLowerInvariant() != allLabel)
                    .OrderBy(x => x.Language).GroupBy(x => x.Language).Select(x => x.Key));

            // Must follow the list filling, because it picks allOption out of each list.
            SetInitialValuesForLists();
            RaisePropertyChanged(() => FileTypeList);
            RaisePropertyChanged(() => DivList);
            RaisePropertyChanged(() => SBUList);
            RaisePropertyChanged(() => LanguageList);
            RaisePropertyChanged(() => ServiceTypeList);
            // The flag is cleared only after everything is built, so a reload request arriving
            // during list building is still refused.
            SetIdle();
            _loadingDataAsync = false;
        }

        /// <summary>
        /// Runs through AsyncProxy rather than on the caller's path; it fetches every record by
        /// passing null to GetAllFileDistributionFiles and wraps each one in a FileViewModel.
        /// </summary>
        private void LoadFileDistributionDataSync()
        {
            var fileDistributionProcess = DSMUtilities.Proxy.Current.Factory
                .CreateProxy<IFD_FileProcess>();
            AllFiles = fileDistributionProcess
                .Call(x => x.GetAllFileDistributionFiles(null))
                .Select(y => new FileViewModel(y)).ToList();
        }

        /// <summary>
        /// Divisions are matched ignoring case, and the first spelling met becomes the node's
        /// label. An SBU node and its whole subtree are built from all of AllFiles the first time
        /// that SBU is seen under a division, so later files with the same SBU add nothing. A file
        /// with a null SBUName still creates its division node.
        /// </summary>
        private void GenerateDivSbuList()
        {
            SOWTreeElements = new ObservableCollection<SOWTreeElement>();

            foreach (FileViewModel file in AllFiles)
            {
                var divElement = SOWTreeElements.FirstOrDefault(ds =>
                                                                String.Equals(ds.DivName, file.DivName,
                                                            StringComparison.InvariantCultureIgnoreCase));
                if (divElement == null)
                {
                    divElement = new SOWTreeElement() { DivName = file.DivName, DisplayName = file.DivName };
                    SOWTreeElements.Add(divElement);
                }

                if (file.SBUName != null)
                {
                    // we must split sbu names to recreate the SOW tree structure.The splitted name will be the display text.
                    foreach (var singleSbu in file.SBUName.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var currentSbu = divElement.ChildrenItems.FirstOrDefault(sbu =>
                                                                String.Equals(sbu.SBUName, singleSbu,
                                                            StringComparison.InvariantCultureIgnoreCase));
                        if (currentSbu == null)
                        {
                            currentSbu = new SOWTreeElement() { SBUName = singleSbu, DivName = divElement.DivName, DisplayName = singleSbu };

                            // A file supplies models to every business unit it lists, so a file
                            // listing "A;B" supplies models to both A and B. Model
                            // names are sorted and made distinct before they are trimmed, so " X"
                            // and "X" can both appear as separate entries.
                            var listModelNames = (from x in AllFiles
                                                  where (ListsSbu(x.SBUName, currentSbu.SBUName) &&
                                                    x.DivName.ToLowerInvariant() == currentSbu.DivName.ToLowerInvariant())
                                                    && (x.ModelName != null)
                                                  select x.ModelName.Split(';')).SelectMany(y => y).OrderBy(y => y).Distinct();
                            // Each model node inherits the division and SBU of its parent, so
                            // selecting it filters on all three levels at once.
                            currentSbu.ChildrenItems.AddRange(listModelNames.Select(x => new SOWTreeElement()
                                {
                                    DivName = currentSbu.DivName,
                                    SBUName = currentSbu.SBUName,
                                    ModelName = x.Trim(),
                                    DisplayName = x.Trim()
                                }));

                            // For each model node, the files listing this SBU in this division
                            // whose raw ModelName contains the model name (case-sensitive, here)
                            // are grouped by service type. Files without a service type form one
                            // group with a null key, giving a node whose ServiceType and label are
                            // null.
                            currentSbu.ChildrenItems.ForEach(y =>
                            {
                                var serviceTypeElements =
                                    from x in AllFiles
                                    where (ListsSbu(x.SBUName, y.SBUName) &&
                                           x.DivName.ToLowerInvariant() == y.DivName.ToLowerInvariant() &&
                                           x.ModelName != null && x.ModelName.Contains(y.ModelName))
                                    group x by (x.ServiceType)
                                    into serviceTypeGroup
                                    select new SOWTreeElement()
                                    {
                                        DivName = y.DivName,
                                        SBUName = y.SBUName,
                                        ModelName = y.ModelName,
                                        ServiceType = serviceTypeGroup.Key,
                                        DisplayName = serviceTypeGroup.Key
                                    };

                                y.ChildrenItems.AddRange(serviceTypeElements);
                            });
                            // The SBU node is attached only after its model and service-type
                            // children are filled in.
                            divElement.ChildrenItems.Add(currentSbu);
                        }
                    }
                }
            }

            // One notification is raised after the whole tree is built, because SOWTreeElements
            // was replaced by a new collection.
            RaisePropertyChanged(() => SOWTreeElements);
        }

        /// <summary>
        /// True when the semicolon-separated list has sbuName as a whole entry, ignoring case; a
        /// null list gives false. Entries are not trimmed, so ListsSbu("A;b", "B") is true but
        /// ListsSbu("A; B", "B") is false.
        /// </summary>
        private static bool ListsSbu(string sbuNames, string sbuName)
        {
            return sbuNames != null &&
                   sbuNames.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)
                       .Any(s => String.Equals(s, sbuName, StringComparison.InvariantCultureIgnoreCase));
        }

        public ICommand OpenHyperlinkCommand
        {
            // Each read creates a new command with no can-execute check, so OpenHyperlink runs
            // against whatever SelectedFile holds.
            get { return new DelegateCommand(OpenHyperlink); }
        }

        private void NavigateToPage(object o)
        {
            OpenFileInWebbrowser();
        }

        /// <summary>
        /// Lower-cases the phrase and splits it on spaces; every term must match (logical AND), and
        /// the loop stops at the first term that fails. A phrase made only of spaces yields no
        /// terms and returns false for every file. SearchPhrase and FileName must be non-null.
        /// </summary>
        private bool VerifySearchConditions(FileViewModel x)
        {
            bool conditionsVerified = false;
            string[] candidateStringsToSearch = SearchPhrase.ToLowerInvariant().Split(
                new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string candidateString in candidateStringsToSearch)
            {
                string searchPhraseToLower = candidateString;
                // A leading "*" is simply dropped; the dash test below reads the unstripped term,
                // so "*-x" searches for the text "-x".
                if (candidateString.StartsWith("*"))
                {
                    searchPhraseToLower = candidateString.Substring(1);
                }

                // Example: "pump -draft" against file "Pump_manual.pdf" with description "Draft
                // copy": "pump" passes on the file name, then "-draft" fails on the description,
                // so the file is hidden.
                if (candidateString.StartsWith("-"))  // here we must exclude the given phrase from the search results.
                {
                    searchPhraseToLower = candidateString.Substring(1);
                    // An excluded term rejects the file if it appears in the file name or
                    // description, if any trimmed model entry starts with it, or if any trimmed
                    // tag equals it exactly.
                    conditionsVerified = !x.FileName.ToLowerInvariant().Contains(searchPhraseToLower) &&
                        !(x.Description != null && x.Description.ToLowerInvariant().Contains(searchPhraseToLower)) &&
                        (x.ModelName == null ||
                         x.ModelName.ToLowerInvariant().Split(new string[] { ";" },
                             StringSplitOptions.RemoveEmptyEntries).Count(z => z.Trim().StartsWith(searchPhraseToLower)) == 0) &&
                        (x.Tags != null ? x.Tags.ToLowerInvariant().Split(new string[] { ";" },
                             StringSplitOptions.RemoveEmptyEntries).Count(y => y.Trim().Equals(searchPhraseToLower)) == 0 : true);
                }
                else
                {
                    // A plain term passes if it is a substring of the file name, the description,
                    // any model entry or any tag.
                    conditionsVerified = x.FileName.ToLowerInvariant().Contains(searchPhraseToLower) ||
                        (x.Description != null && x.Description.ToLowerInvariant().Contains(searchPhraseToLower)) ||
                        (x.ModelName != null &&
                         x.ModelName.ToLowerInvariant().Split(new string[] { ";" },
                             StringSplitOptions.RemoveEmptyEntries).Count(y => y.Contains(searchPhraseToLower)) > 0) ||
                        (x.Tags != null ? x.Tags.ToLowerInvariant().Split(new string[] { ";" },
                            StringSplitOptions.RemoveEmptyEntries).Count(y => y.Contains(searchPhraseToLower)) > 0 : false);
                }

                if (!conditionsVerified)
                {
                    break;
                }
            }

            return (conditionsVerified);
        }

        public ICommand GroupByFileTypeCommand { get; set; }

        public ICommand ShowDownloadFile
        {
            // The command is enabled only while a file is selected.
            get { return new DelegateCommand(ShowDownloadFileAction, () => CanSelectFile); }
        }

        public bool CanSelectFile
        {
            get { return (SelectedFile != null); }
        }

        private void ShowDownloadFileAction()
        {
            var fileDistributionProcess = Proxy.Current.Factory.CreateProxy<IFD_FileProcess>();
            // The access is recorded on the server before any opening is tried, so it is logged
            // even when the file then cannot be opened.
            IFD_FileAccessed fileAccessed =
                fileDistributionProcess.Call(x => x.InitializeFDFilesAccessed());
            fileAccessed.FileName = SelectedFile.FileName;
            fileAccessed.FileServerId = SelectedFile.ServerId;
            fileDistributionProcess.Call(x => x.AddUpdateFileAccessed(fileAccessed));
            // Online-only files go to the web view; otherwise the local copy is started only if
            // its path is set and exists on disk, and any other case shows the "not downloaded"
            // message.
            if (SelectedFile.IsOnlineOnly)
            {
                OpenHyperlink();
            }
            else if (!string.IsNullOrEmpty(SelectedFile.FileLocalPath) &&
                     new FileInfo(SelectedFile.FileLocalPath).Exists)
            {
                Process.Start(SelectedFile.FileLocalPath);
            }
            else
            {
                DisplayOffLineMessageBox("FD_NOT_DOWNLOADED");
            }
        }

        private void OpenHyperlink()
        {
            // The connection check for the current DSM user happens before any URL is requested,
            // so an offline user gets the translated message instead of a failing browser call.
            if (ServiceAccess.CheckConnectionStatus((DSMUtilities.Utilities.GetDsmUserName())))
            {
                OpenFileInWebbrowser();
            }
            else
            {
                DisplayOffLineMessageBox("FD_OFFLINE_MSGBOX");
            }
        }

        /// <summary>
        /// Asks IFileDistributionService for the URL of the selected file's ServerId, creates the
        /// COM browser object for the given CLSID, makes it visible and navigates with an extra
        /// header.
        /// </summary>
        private void OpenFileInWebbrowser()
        {
            try
            {
                var service = ServiceLocator.Current.GetInstance<IFileDistributionService>();
                string fileUrl = (service.GetFileDistributionWebURL(SelectedFile.ServerId));
                IWebBrowserApp webBrowserApplication =
                    (IWebBrowserApp)Activator.CreateInstance(
                        Marshal.GetTypeFromCLSID(new Guid("0002DF01-0000-0000-C000-000000000046")));
                string pagina = fileUrl;
                string usuario = DSMUtilities.Utilities.ConfigurationData.AuthenticationUser;
                string clave = DSMUtilities.Utilities.ConfigurationData.AuthenticationPassword;
                // Basic authorization is the Base64 form of "user:password" in the system default
                // encoding, followed by CRLF to end the header line; for user "u" and password "p"
                // the header value is "Basic dTpw".
                String headers = "Authorization: Basic " +
                                 Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(usuario + ":" + clave)) +
                                 "\r\n";
                webBrowserApplication.Visible = true;
                webBrowserApplication.Navigate(pagina, null, null, null, headers);
            }
            catch (COMException comException)
            {
                // Only this COM error code shows a message to the user; every failure is logged
                // and none is rethrown.
                if (comException.ErrorCode == -2147023706)
                {
                    WPFMessageManager.Instance.DisplayMessage(this, "Unable to process...Please try after some time", "");
                }

                Logger.Error($"Service Library - Opening the File in Browser Failed:{Environment.NewLine}{comException}");
            }
            catch (Exception ex)
            {
                Logger.Error($"Service Library - Opening the File in Browser Failed:{Environment.NewLine}{ex}");
            }
        }

        private void DisplayOffLineMessageBox(string messageText)
        {
            // The argument is a translation key, not display text.
            string text = TranslationFactory.Instance.TranslationSupport.GetText(
                messageText);
            WPFMessageManager.Instance.DisplayMessage(this, text, "");
        }

        public ICommand ShowNewestFiles
        {
            get { return new DelegateCommand(DisplayNewestFilesOnly); }
        }

        private void DisplayNewestFilesOnly()
        {
            // Passing false skips the reset to AllFiles, since this method assigns its own list
            // right after.
            ClearFilters(false);
            ModifiedOnBeginDate = DateTime.Now.AddDays(-7).Date;
            ModifiedOnEndDate = DateTime.Now.Date;
            // Example: on a Wednesday afternoon the lower bound is the previous Wednesday at
            // 00:00, and any file modified since then shows. The end date only fills the date
            // field, because this filter has no upper bound.
            VisibleFiles = AllFiles.Where(x => x.ModifiedOnDate >= DateTime.Now.Date.AddDays(-7)).ToList();
        }

        public ICommand StandardSearch
        {
            get { return new ActionCommand(StandardSearchAction); }
        }

        private void StandardSearchAction()
        {
            // Two passes: the free-text terms run over AllFiles (an empty phrase keeps
            // everything), then the field filters run over that result. VisibleFiles is assigned
            // twice, so its setter runs twice.
            VisibleFiles = string.IsNullOrEmpty(SearchPhrase) ? AllFiles : AllFiles.Where(VerifySearchConditions).ToList();
            // Field filters test a case-sensitive substring, so selecting SBU "A" also keeps "A;B"
            // and "AB". Date bounds compare dates only and include both ends, and an unchecked
            // local flag keeps files whatever their local state.
            VisibleFiles = VisibleFiles.Where(x =>
                            (FilterIsLocal == x.IsLocallyAvailable || !FilterIsLocal) &&
                            (FileTypeSelected == allOption || (x.FileType != null && x.FileType.Contains(FileTypeSelected))) &&
                            (DivSelected == allOption || (x.DivName != null && x.DivName.Contains(DivSelected))) &&
                            (SBUSelected == allOption || (x.SBUName != null && x.SBUName.Contains(SBUSelected))) &&
                            (LanguageSelected == allOption || (x.Language != null && x.Language.Contains(LanguageSelected))) &&
                            (ServiceTypeSelected == allOption || (x.ServiceType != null && x.ServiceType.Contains(ServiceTypeSelected))) &&
                            (!ModifiedOnBeginDate.HasValue || x.ModifiedOnDate.Date >= ModifiedOnBeginDate.Value.Date) &&
                            (!ModifiedOnEndDate.HasValue || x.ModifiedOnDate.Date <= ModifiedOnEndDate.Value.Date)).ToList();

            LogSearchConditions();
        }

        private void LogSearchConditions()
        {
            // Selections equal to allOption are stored as "All", and ResultsHit is the count after
            // both filter passes.
            var fileDistributionProcess = Proxy.Current.Factory.CreateProxy<IFD_FileProcess>();
            IFD_SearchConditions searchConditions = fileDistributionProcess.Call(x => x.InitializeFDSearchConditions());
            searchConditions.FreeTextPhrase = SearchPhrase;
            searchConditions.Division = DivSelected == allOption ? "All" : DivSelected;
            searchConditions.FileType = FileTypeSelected == allOption ? "All" : FileTypeSelected;
            searchConditions.ModifiedOnEnd = ModifiedOnEndDate;
            searchConditions.ModifiedOnStart = ModifiedOnBeginDate;
            searchConditions.SBU = SBUSelected == allOption ? "All" : SBUSelected;
            searchConditions.ServiceType = ServiceTypeSelected == allOption ? "All" : ServiceTypeSelected;
            searchConditions.ResultsHit = VisibleFiles.Count;
            fileDistributionProcess.Call(x => x.AddUpdateSearchConditions(searchConditions));
        }

        public bool CanAdvSearch
        {
            get { return (!string.IsNullOrEmpty(SearchPhrase)); }
        }

        public ICommand ClearFilterCommand
        {
            // Resets every filter and shows the whole list again.
            get { return new DelegateCommand(() => ClearFilters(true)); }
        }

        public ICommand OpenExplorerCommand
        {
            get
            {
                // Enabled only for a selected file that is not online-only and is available
                // locally, so a local path is expected.
                return new DelegateCommand(() => OpenFileInExplorer(),
                    () => FileSelected() && !SelectedFile.IsOnlineOnly && SelectedFile.IsLocallyAvailable);
            }
        }

        /// <summary>
        /// Needs the lists from a finished load: ServiceTypeList.First throws if the list is null
        /// or empty. SetInitialValuesForLists then sets every selection, including the service type
        /// again, back to allOption.
        /// </summary>
        private void ClearFilters(bool displayAllRecords)
        {
            ModifiedOnBeginDate = null;
            ModifiedOnEndDate = null;
            FilterIsLocal = false;
            SearchPhrase = string.Empty;
            ServiceTypeSelected = ServiceTypeList.First();
            if (displayAllRecords)
            {
                VisibleFiles = AllFiles;
            }

            SetInitialValuesForLists();
        }

        private void OpenFileInExplorer()
        {
            if (SelectedFile != null)
            {
                string filePath = SelectedFile.FileLocalPath;
                string folderPath = Directory.GetParent(filePath).FullName;
                string argument = "/select, \"" + filePath + "\"";
                // Explorer's "/select," switch opens the containing folder with the file
                // highlighted; the path is quoted so spaces in it survive.
                Process.Start("explorer.exe", argument);
            }
        }

        /// <summary>
        /// FirstOrDefault gives allOption when a list holds it and null otherwise; since the load
        /// seeds every list with allOption, each selection ends up as that label.
        /// </summary>
        private void SetInitialValuesForLists()
        {
            FileTypeSelected = FileTypeList.FirstOrDefault(x => x == allOption);
            DivSelected = DivList.FirstOrDefault(x => x == allOption);
            SBUSelected = SBUList.FirstOrDefault(x => x == allOption);
            ServiceTypeSelected = ServiceTypeList.FirstOrDefault(x => x == allOption);
            LanguageSelected = LanguageList.FirstOrDefault(x => x == allOption);
        }

        public string SyncStatusMessage
        {
            get { return (_syncStatusMessage); }
            set
            {
                _syncStatusMessage = value;
                RaisePropertyChanged(() => SyncStatusMessage);
            }
        }

        public override void OnCompletedEvent(object sender, DSMSync.Events.CompletedEventArgs eventArgs)
        {
            // The base handler runs first, then the status text changes only when the finished
            // process was a file-distribution download; the file list is not reloaded here.
            base.OnCompletedEvent(sender, eventArgs);

            if (eventArgs.ProcessType == ProcessTypes.FileDistributionFileDownload)
            {
                // The translated format string receives the current time in short form as its
                // single argument.
                SyncStatusMessage = String.Format(TranslationDictionary.GetText("SYNC_FD_SYNCCOMPLETEDAT"),
                    DateTime.Now.ToShortTimeString());
            }
        }
    }
}
