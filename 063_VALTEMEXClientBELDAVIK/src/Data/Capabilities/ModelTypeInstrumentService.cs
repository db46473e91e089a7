/*
 * Reads, deletes and adds or updates the link rows between model types and instrument types, with
 * each call running inside its own data access session. Lookups and deletes find a link by the
 * model type name together with the instrument type code. The add-or-update path resolves the
 * model type by name and the instrument type by code through the two injected services. It then
 * updates the existing link for that pair, or creates a new one, and saves it.
 */
#region

using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ModelTypeInstrumentService : IModelTypeInstrumentService
    {
        private readonly IDataAccessComponent _dac;
        private readonly IModelTypeService _mts;
        private readonly IInstrumentTypeService _its;

        public ModelTypeInstrumentService(IDataAccessComponent dac, IModelTypeService mts, IInstrumentTypeService its)
        {
            _dac = dac;
            _mts = mts;
            _its = its;
        }

        public IList<IModelTypeInstrument> GetAllModelTypeInstruments()
        {
            using (var da = _dac.Open())
            {
                return da.Query<ModelTypeInstrument>().Select(m => m).ToList().Cast<IModelTypeInstrument>().ToList();
            }
        }

        public IList<IModelTypeInstrument> GetModelTypeInstrumentsByModelName(string modelTypeName)
        {
            using (var da = _dac.Open())
            {
                // The filter is on the related model type's Name, so an unknown name gives an
                // empty list.
                return da.Query<ModelTypeInstrument>().Where(m => m.ModelType.Name == modelTypeName).Cast<IModelTypeInstrument>().ToList();
            }
        }

		public void DeleteModelTypeInstrument(string modelTypeName, string instrumentTypeCode)
		{
			using (var da = _dac.Open())
			{
				// SingleOrDefault deletes nothing when no link matches and throws if the name and
				// code pair occurs more than once.
				var r = da.Query<ModelTypeInstrument>().Where(m => m.ModelType.Name == modelTypeName && m.InstrumentType.Code == instrumentTypeCode).SingleOrDefault();
				if (r != null)
				{
					da.Delete(r);
				}
			}
		}

        public long AddUpdateModelTypeInstrumentDownload(string modelTypeName, string instrumentTypeCode, int? maxRange, bool allowClass, bool allowConfiguration, bool allowUnitOfMeasure)
        {
            using (var da = _dac.Open())
            {
                var modelType = _mts.GetModelTypeByName(modelTypeName);
                // The instrument type is looked up with the fixed language argument "EN".
                var instrumentType = _its.GetInstrumentTypeByCode(instrumentTypeCode, "EN");
                // FirstOrDefault takes the first existing link for the pair, or a new entity if
                // none exists, so the call either updates or inserts; every field below is
                // overwritten in both cases.
                var mti = da.Query<ModelTypeInstrument>().Where(m => m.ModelType.Name == modelTypeName && m.InstrumentType.Code == instrumentTypeCode).FirstOrDefault() ?? new ModelTypeInstrument();
                mti.InstrumentType = instrumentType;
                mti.ModelType = modelType;
                mti.MaxRange = maxRange;
                mti.AllowClass = allowClass;
                mti.AllowConfiguration = allowConfiguration;
                mti.AllowUnitOfMeasure = allowUnitOfMeasure;
                // Save returns the stored id, which is written back into the entity's identifier
                // and also returned to the caller.
                mti.EntityId.Id = mti.Save(da);
                return mti.EntityId.Id;
            }
        }
    }
}
