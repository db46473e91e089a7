using System;
using DynamicData;

namespace BELDAVIK.Devices.Service
{
    /// <summary>
    /// The Edit form with an error handler that the device service calls (older DynamicData releases
    /// had it): an exception thrown by the update goes to the handler.
    /// </summary>
    public static class SourceCacheExtensions
    {
        public static void Edit<TObject, TKey>(this ISourceCache<TObject, TKey> source,
            Action<ISourceUpdater<TObject, TKey>> updateAction, Action<Exception> errorHandler)
        {
            try
            {
                source.Edit(updateAction);
            }
            catch (Exception e)
            {
                errorHandler(e);
            }
        }
    }
}
