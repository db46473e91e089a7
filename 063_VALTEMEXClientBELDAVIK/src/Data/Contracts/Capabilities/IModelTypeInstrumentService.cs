/*
 * Declares the pairing of model types with instrument type codes. Pairs can be listed in full or
 * per model type, deleted, or upserted with a nullable max range and three allow flags.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IModelTypeInstrumentService
    {
        IList<IModelTypeInstrument> GetAllModelTypeInstruments();

        IList<IModelTypeInstrument> GetModelTypeInstrumentsByModelName(string modelTypeName);

        void DeleteModelTypeInstrument(string modelTypeName, string instrumentTypeCode);

        /// <summary>
        /// The pair is identified by model type name plus instrument type code, the same two keys
        /// the delete takes.
        /// </summary>
        long AddUpdateModelTypeInstrumentDownload(string modelTypeName, string instrumentTypeCode, int? maxRange, bool allowClass, bool allowConfiguration, bool allowUnitOfMeasure);
    }
}
