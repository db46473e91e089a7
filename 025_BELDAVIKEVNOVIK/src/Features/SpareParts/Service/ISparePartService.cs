/*
 * Disposable spare-part service exposing an observable cache keyed by long. It offers asynchronous
 * refresh and filtering, and the filter call also receives the parts already taken.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DynamicData;

namespace BELDAVIK.EVNOVIK.Features.SpareParts.Service
{
    public interface ISparePartService: IDisposable
    {
        IObservableCache<Model.SparePart, long> All { get; }
        Task Refresh();
        Task FilterSpareParts(SparePartFilter spFilter, List<Model.SparePart> partsTaken);
    }
}
