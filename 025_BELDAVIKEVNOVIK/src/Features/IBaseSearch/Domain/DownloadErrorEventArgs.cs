/*
 * Event data for a failed download: the base event's CustomerLo and SerialNumber plus the
 * ErrorMessage text.
 */
namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain
{
    public class DownloadErrorEventArgs : DownloadEventArgs
    {
        public string ErrorMessage { get; }

        public DownloadErrorEventArgs(string customerLo, string serialNumber, string errorMessage) : base(customerLo, serialNumber)
        {
            ErrorMessage = errorMessage;
        }
    }
}
