/*
 * Decides when the IBase search dialog may open, and opens it. It listens to the customer download
 * service, so each download start, error or success re-evaluates the command's CanExecute and
 * raises CanCreateModelChanged. A model can be created only when the user is SAP-enabled and no
 * download is running. The command additionally requires either a non-distributor or a distributor
 * who is allowed to search IBase.
 */
using System;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;
using DSMUtilities;
using BELDAVIK.WPF.Core;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public class IBaseSearchModelService : IIBaseSearchModelService
    {
        private UserInformation _userInfo;
        private UserInformation UserInfo
        {
            // Loaded on first read and then cached; RefreshIBaseSearchAvailability replaces the
            // cached value.
            get { return _userInfo ?? (_userInfo = Utilities.GetUserInformation()); }
        }
        public void RefreshIBaseSearchAvailability()
        {
            _userInfo = Utilities.GetUserInformation();
        }
        
        
        private readonly ICustomerDownloadService _customerDownloadService;
        private RelayCommand _showIBaseSearchCommand;

        public bool IsCustomerSearch { get; set; } = true;

        public IBaseSearchModelService(ICustomerDownloadService customerDownloadService)
        {
            _customerDownloadService = customerDownloadService;
            // Download state changes what the command allows, so every lifecycle event triggers
            // RefreshCommand.
            _customerDownloadService.DownloadStarted += (s, e) => RefreshCommand();
            _customerDownloadService.DownloadError += (s, e) => RefreshCommand();
            _customerDownloadService.DownloadSucceded += (s, e) => RefreshCommand();
            IsCustomerSearch = true;
        }

        private void RefreshCommand()
        {
            // The command field stays null until ShowIBaseSearchCommand is first read, hence the
            // null-conditional call.
            _showIBaseSearchCommand?.RaiseCanExecuteChanged();
            CanCreateModelChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Properties

        public ICommand ShowIBaseSearchCommand => _showIBaseSearchCommand
                                            ?? (_showIBaseSearchCommand = new RelayCommand(ShowModel, CanSearchIBase));

        #endregion

        

        private void ShowModel()
        {
            if (!CanCreateModel())
            {
                return;
            }
            // The view model is disposed once ShowDialogWindow returns.
            using (var ibaseSearch = CreateModel())
            {
                WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.IBaseSearch, ibaseSearch, null);
            }
        }

        public BELDAVIK.Core.MVVM.ViewModel CreateModel()
        {
            if (!CanCreateModel())
            {
                throw new InvalidOperationException("Unable to create model at the moment");
            }
            var myvm = ServiceLocator.Current.GetInstance<IBaseSearchViewModel>();
            // The filter mode and selector events are set before the model is returned, so callers
            // receive a configured instance.
            myvm.SetCustomerFilter(IsCustomerSearch);
            myvm.CustomerSelector.AssignEvents();
            return myvm;
        }

        public bool CanSearchIBase()
        {
            if (!CanCreateModel())
            {
                return false;
            }
            if (UserInfo != null)
            {
                if (UserInfo.IsDistributor && UserInfo.AllowIBaseSearch)
                {
                    return true;
                }

                if (!UserInfo.IsDistributor)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CanCreateModel()
        {
            // Fetches user information directly rather than through the cached UserInfo, and a
            // null result counts as not enabled.
            return Utilities.GetUserInformation()?.IsSapEnabled == true &&
                   !_customerDownloadService.DownloadInProgress;
        }

        public event EventHandler CanCreateModelChanged;
    }
}
