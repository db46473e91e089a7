/*
 * Follows one download from the customer download service and turns its events into a status, a
 * progress value and a single DownloadCompleted event for the view model. The download is started
 * as soon as the model is built. The service instance is shared by every model the factory
 * creates, so Dispose detaches this model's handlers. After that, events from a later download no
 * longer change a model that has been replaced.
 */
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;
using BELDAVIK.WPF.Core.Prop;
using BELDAVIK.WPF.Core.Thread;
using System;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public class IBaseSearchDownloadModel : IBaseSearchDownload, IDisposable
    {
        public ViewModelProperty<AssignmentDownloadStatus> Status { get; } = new ViewModelProperty<AssignmentDownloadStatus>();

        public string ErrorMessage { get; private set; }

        public event EventHandler DownloadCompleted;

        private readonly IThreadSyncHelper _threadSyncHelper;

        private readonly ICustomerDownloadService _downloadService;

        public ViewModelProperty<double> Progress { get; } = new ViewModelProperty<double>();

        public IBaseSearchDownloadModel(ICustomerDownloadService downloadService, string customerLo, string serialNumber, IThreadSyncHelper threadSyncHelper)
        {
            if (downloadService == null)
            {
                throw new ArgumentNullException(nameof(downloadService));
            }

            _downloadService = downloadService;
            _threadSyncHelper = threadSyncHelper;

            _downloadService.DownloadError += OnDownloadError;
            _downloadService.DownloadSucceded += OnDownloadSucceded;
            _downloadService.DownloadProgressChanged += OnDownloadProgressChanged;

            // Status is set to Downloading only after BeginDownload has returned.
            _downloadService.BeginDownload(customerLo, serialNumber);
            Status.Value = AssignmentDownloadStatus.Downloading;
        }

        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs args)
        {
            // The property update is handed to the thread sync helper instead of being set on the
            // thread that raised the service event.
            _threadSyncHelper.RunAsync(() =>
            {
                Progress.Value = args.Progress;
            });
        }

        private void OnDownloadSucceded(object sender, DownloadEventArgs downloadEventArgs)
        {
            _threadSyncHelper.RunAsync(() =>
            {
                Status.Value = AssignmentDownloadStatus.Success;
                // On success the service's own event args are passed on. The error path below
                // passes EventArgs.Empty, and it sets ErrorMessage first so that listeners can
                // read it.
                DownloadCompleted?.Invoke(this, downloadEventArgs);
            });
        }
        private void OnDownloadError(object sender, DownloadErrorEventArgs e)
        {
            _threadSyncHelper.RunAsync(() =>
            {
                Status.Value = AssignmentDownloadStatus.Error;
                ErrorMessage = e.ErrorMessage;
                DownloadCompleted?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only removes the three service subscriptions and does not dispose the shared service.
        /// The view model disposes the previous model before it starts a new download.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _downloadService.DownloadError -= OnDownloadError;
            _downloadService.DownloadSucceded -= OnDownloadSucceded;
            _downloadService.DownloadProgressChanged -= OnDownloadProgressChanged;
        }
    }
}
