/*
 * Event data carrying a single download progress value as a double, fixed at construction.
 */
using System;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain
{
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        public double Progress { get; }
        public DownloadProgressChangedEventArgs(double progress)
        {
            Progress = progress;
        }
    }
}
