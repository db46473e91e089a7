/*
 * Ties the customer or device selector to a download. Selection events store the chosen location
 * number, name and serial number. DownloadCustomerCommand asks the factory to start a download and
 * then waits for the model's DownloadCompleted. While a download runs, DownloadInProgress locks
 * the selector and disables the command. When the download finishes, the device service is
 * refreshed, and in device mode the window is closed.
 */
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Prop;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Windows;
using System.Windows.Input;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public class IBaseSearchViewModel : BELDAVIK.Core.MVVM.ViewModel
    {
        private readonly IBaseSearchDownloadModelFactory _downloadModelFactory;

        private string _selectedCustomerLo;
        private string _selectedCustomerName;

        private RelayCommand _downloadAssignmentCommand;
        private RelayCommand<Window> _closeCommand;
        private string _selectedSerialNumber;
        public IIBaseSearchCustomerSelector CustomerSelector { get; }

        /// <summary>
        /// The translation key depends on the filter's IsCustomerSearch flag, and so does
        /// WindowTitle's key below.
        /// </summary>
        public string DownloadLabel => WPF.Core.Common.TranslationDictionary.GetText(CustomerSelector.Filter.IsCustomerSearch ? "IBASESEARCH_DownloadCustomer" : "IBASESEARCH_DownloadDevice");

        public RelayCommand DownloadCustomerCommand
        {
            get
            {
                // Created on first use. The button is enabled only while CanDownload holds.
                return _downloadAssignmentCommand ?? (_downloadAssignmentCommand = new RelayCommand(Download, CanDownload));
            }
        }

        public string WindowTitle => WPF.Core.Common.TranslationDictionary.GetText(CustomerSelector.Filter.IsCustomerSearch ? "IBASESEARCH_WindowTitle" : "IBASESEARCH_DeviceWindowTitle");

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand<Window>(wnd =>
                                        {
                                            wnd.Close();
                                        }));

        public ViewModelProperty<IBaseSearchDownload> DownloadModel { get; } = new ViewModelProperty<IBaseSearchDownload>();

        public ViewModelProperty<bool> DownloadInProgress { get; } = new ViewModelProperty<bool>(false);

        /// <summary>
        /// The selector's AssignEvents reads IsCustomerSearch once when it wires its selection
        /// handler. A mode set after that call changes the labels and the search, but not which
        /// selection event fires.
        /// </summary>
        public void SetCustomerFilter(bool isCustomerFilter) => CustomerSelector.Filter.IsCustomerSearch = isCustomerFilter;

        public IBaseSearchViewModel(Impl.IIBaseQueryCustomerAssignment queryClient, IBaseSearchDownloadModelFactory downloadModelFactory, IIBaseSearchCustomerSelector customerSelector)
        {
            if (queryClient == null)
            {
                throw new ArgumentNullException(nameof(queryClient));
            }

            if (downloadModelFactory == null)
            {
                throw new ArgumentNullException(nameof(downloadModelFactory));
            }

            _downloadModelFactory = downloadModelFactory;
            CustomerSelector = customerSelector;

            // Both selection events feed the same handler. Only one of them is wired by the
            // selector, depending on its mode.
            CustomerSelector.CustomerSelected += (object sender, CustomerSelectedEventArgs args) => 
            {
                GetSelectedEventValues(args);
            };

            CustomerSelector.DeviceCustomerSelected += (object sender, CustomerSelectedEventArgs args) =>
            {
                GetSelectedEventValues(args);
            };

            // Any change of DownloadInProgress is mirrored to the selector, which in turn makes
            // the filter fields read-only.
            DownloadInProgress.AfterChange += (object sender, EventArgs args) => 
            {
                CustomerSelector.IsReadonly = DownloadInProgress;
            };
        }

        private void GetSelectedEventValues(CustomerSelectedEventArgs args)
        {
            _selectedCustomerLo = args.CustomerLocationNumber;
            _selectedCustomerName = args.CustomerName;
            _selectedSerialNumber = args.SerialNumber;

            // The stored location number decides whether the download command is enabled, so the
            // command is re-evaluated after each selection.
            DownloadCustomerCommand.RaiseCanExecuteChanged();
        }

        private void Download()
        {
            // A cleared selection leaves the location number null, so nothing is started.
            if (_selectedCustomerLo == null)
            {
                return;
            }

            // Order matters here. The flag is raised first, so the command is disabled and the
            // selector is locked. The old model is then disposed, so it stops listening to the
            // shared service. Last, the new model is stored and subscribed.
            DownloadInProgress.Value = true;
            DownloadModel.Value?.Dispose();
            DownloadModel.Value = _downloadModelFactory.BeginDownload(_selectedCustomerLo, _selectedCustomerName, _selectedSerialNumber);
            DownloadModel.Value.DownloadCompleted += DownloadCompleted;
        }

        private bool CanDownload()
        {
            return !DownloadInProgress && _selectedCustomerLo != null;
        }

        /// <summary>
        /// Runs on both success and error, because the download model raises DownloadCompleted in
        /// both cases.
        /// </summary>
        private void DownloadCompleted(object sender, EventArgs eventArgs)
        {
            DownloadInProgress.Value = false;

            var deviceService = ServiceLocator.Current.GetInstance<BELDAVIK.Devices.Service.IDeviceService>();
            // The device refresh is started but not awaited, so the handler goes on at once.
            deviceService.Refresh().ConfigureAwait(false);

            // In device search the window closes after the download. In customer search it stays
            // open for another selection.
            if (!CustomerSelector.Filter.IsCustomerSearch)
            {
                WPFWindowManager.Instance.CloseWindow(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }
            // Detaches the current download model from the service before the base disposal.
            DownloadModel.Value?.Dispose();

            base.Dispose(disposing);
        }
    }
}
