/*
 * Declares operations on model type instrument records, keyed by a model type name and an
 * instrument type code. Downloads add or update a record with an optional maximum range and three
 * allow flags, and deletes use the same key pair.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IModelTypeInstrumentProcess
    {
        IList<IModelTypeInstrument> GetAllModelTypeInstruments();
        IList<IModelTypeInstrument> GetModelTypeInstrumentsByModelName(string modelTypeName);
        long AddUpdateModelTypeInstrumentDownload(string modelTypeName, string instrumentTypeCode
            , int? maxRange, bool allowClass, bool allowConfiguration, bool allowUnitOfMeasure);
        void DeleteModelTypeInstrument(string modelTypeName, string instrumentTypeCode);
    }
}
