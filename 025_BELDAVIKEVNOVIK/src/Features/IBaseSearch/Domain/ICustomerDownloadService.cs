/*
 * Contract for starting a download keyed by customerLo and serialNumber. DownloadInProgress shows
 * whether one is running, and separate events report start, progress, success and error.
 * ClearDownloadSuccessEventHandlers detaches the success subscribers.
 */
using System;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain
{
    public interface ICustomerDownloadService
    {
        bool DownloadInProgress { get; }
        
        void BeginDownload(string customerLo, string serialNumber);

        event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
        event EventHandler<DownloadEventArgs> DownloadSucceded;
        event EventHandler<DownloadEventArgs> DownloadStarted;
        event EventHandler<DownloadErrorEventArgs> DownloadError;

        void ClearDownloadSuccessEventHandlers();
	}   
}
