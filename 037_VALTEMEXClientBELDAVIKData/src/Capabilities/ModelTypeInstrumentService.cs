/*
 * Manages the links between model types and instrument types, each identified by a model type name
 * and an instrument type code. Queries and deletes run on an IDataAccess opened for the call. The
 * upsert method also resolves the related model type and instrument type through the injected
 * services, then saves the entity and returns its id.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	internal class ModelTypeInstrumentService : IModelTypeInstrumentService
	{
		private readonly IDataAccessComponent _dac;
		private readonly IModelTypeService _mts;
		private readonly IInstrumentTypeService _its;

		/// <summary>
		/// No argument is checked here, so a null dependency only shows up when a method uses it.
		/// </summary>
		public ModelTypeInstrumentService(IDataAccessComponent dac, IModelTypeService mts, IInstrumentTypeService its)
		{
			_dac = dac;
			_mts = mts;
			_its = its;
		}

		public IList<IModelTypeInstrument> GetAllModelTypeInstruments()
		{
			using (IDataAccess dal = _dac.Open())
			{
				// ToList materializes every row before the cast, so the whole table is loaded and
				// filtered by nothing.
				return dal.Query<ModelTypeInstrument>().Select(m => m).ToList().Cast<IModelTypeInstrument>().ToList();
			}
		}

		public IList<IModelTypeInstrument> GetModelTypeInstrumentsByModelName(string modelTypeName)
		{
			using (IDataAccess dal = _dac.Open())
			{
				return dal.Query<ModelTypeInstrument>().Where(m => m.ModelType.Name == modelTypeName).Cast<IModelTypeInstrument>().ToList();
			}
		}

		public void DeleteModelTypeInstrument(string modelTypeName, string instrumentTypeCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// A missing pair is a silent no-op. More than one row with the same model name and
				// instrument code makes SingleOrDefault throw.
				ModelTypeInstrument modelTypeInstrumentToDelete = dal.Query<ModelTypeInstrument>().Where(m =>
						m.ModelType.Name == modelTypeName && m.InstrumentType.Code == instrumentTypeCode).SingleOrDefault();

				if (modelTypeInstrumentToDelete != null)
				{
					dal.Delete(modelTypeInstrumentToDelete);
				}
			}
		}

		public long AddUpdateModelTypeInstrumentDownload(string modelTypeName, string instrumentTypeCode, int? maxRange, bool allowClass, bool allowConfiguration, bool allowUnitOfMeasure)
		{
			using (IDataAccess dac = _dac.Open())
			{
				// Both lookups go through the other services, not through dac. The instrument type
				// is always looked up with the fixed language argument "EN".
				IModelType modelType = _mts.GetModelTypeByName(modelTypeName);
				IInstrumentType instrumentType = _its.GetInstrumentTypeByCode(instrumentTypeCode, "EN");

				// An existing link for the pair is reused, so repeated calls update one row. Only
				// when none exists is a new ModelTypeInstrument created.
				ModelTypeInstrument modelTypeInstrument = dac.Query<ModelTypeInstrument>().Where(m =>
						m.ModelType.Name == modelTypeName && m.InstrumentType.Code == instrumentTypeCode).FirstOrDefault()
					?? new ModelTypeInstrument();
				modelTypeInstrument.InstrumentType = instrumentType;
				modelTypeInstrument.ModelType = modelType;
				modelTypeInstrument.MaxRange = maxRange;
				modelTypeInstrument.AllowClass = allowClass;
				modelTypeInstrument.AllowConfiguration = allowConfiguration;
				modelTypeInstrument.AllowUnitOfMeasure = allowUnitOfMeasure;

				// The id returned by Save is written back to the entity and also returned to
				// the caller.
				modelTypeInstrument.EntityId.Id = modelTypeInstrument.Save(dac);
				return modelTypeInstrument.EntityId.Id;
			}
		}
	}
}
