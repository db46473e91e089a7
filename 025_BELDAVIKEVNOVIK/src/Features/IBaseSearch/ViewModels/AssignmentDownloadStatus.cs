/*
 * Three states of an assignment download: still downloading, failed or succeeded.
 */
namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public enum AssignmentDownloadStatus
    {
        Downloading,
        Error,
        Success
    }
}
