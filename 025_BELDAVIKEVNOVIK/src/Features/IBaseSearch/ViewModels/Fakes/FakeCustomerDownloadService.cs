/*
 * Simulates a customer download. BeginDownload stores the customer and serial number, starts
 * Download on a pool task and sets DownloadInProgress. Download raises DownloadStarted, then 85
 * progress events half a second apart, then DownloadSucceded, and finally clears the flag. All of
 * these events are raised on the background task, not on the caller's thread.
 */
using System;
using System.Threading;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Fakes
{
    public class FakeCustomerDownloadService: ICustomerDownloadService
    {
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
        public event EventHandler<DownloadEventArgs> DownloadSucceded;
        public event EventHandler<DownloadEventArgs> DownloadStarted;
        public event EventHandler<DownloadErrorEventArgs> DownloadError;

        private string _customerLo;
        private string _serialNumber;
        public bool DownloadInProgress { get; private set; }

        public void BeginDownload(string customerLo, string serialNumber)
        {
            if(DownloadInProgress)
            {
                // Only one simulated download can run at a time, so a second call made before the
                // first one succeeds throws.
                throw new InvalidOperationException();
            }

            _customerLo = customerLo;
            _serialNumber = serialNumber;
            System.Threading.Tasks.Task.Factory.StartNew(Download);
            DownloadInProgress = true;
        }

        private void Download()
        {

            try
            {
                DownloadStarted?.Invoke(this, new DownloadEventArgs(_customerLo, string.Empty));
                // 85 steps of 500 ms take about 42.5 seconds, and progress grows by 1/85 per step
                // toward 1.0.
                const int totalIters = 85;

                double progress = 0;
                for (var i = 0; i < totalIters; i++)
                {
                    Thread.Sleep(500);
                    progress += (1.0 / totalIters);
                    DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(progress));
                }

                DownloadSucceded?.Invoke(this, new DownloadEventArgs(_customerLo, _serialNumber));
                DownloadInProgress = false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void RaiseDownloadError(string customerLo, string serialNo, string errorMessage)
        {
            DownloadError?.Invoke(this, new DownloadErrorEventArgs(customerLo, serialNo, errorMessage));
        }


        /// <summary>
        /// GetInvocationList returns a copy, so each subscribed handler can be removed while the
        /// loop walks over it.
        /// </summary>
        public void ClearDownloadSuccessEventHandlers()
        {
            if (DownloadSucceded != null)
            {
                foreach (Delegate d in DownloadSucceded.GetInvocationList())
                {
                    DownloadSucceded -= (EventHandler<DownloadEventArgs>)d;
                }
            }
        }
    }
}
