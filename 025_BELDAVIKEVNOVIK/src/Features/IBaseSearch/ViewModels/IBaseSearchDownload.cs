/*
 * Disposable download handle that raises DownloadCompleted when its download finishes.
 */
using System;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public interface IBaseSearchDownload : IDisposable
    {
        event EventHandler DownloadCompleted;
    }
}
