/*
 * Translates model weighing configurations between data and business entities. The business
 * direction copies every scalar and translates each related entity through its own
 * ToBusinessEntity. The data direction copies the scalars first. Then, depending on loadAll, it
 * either translates Model, RangeType, Class, UnitOfMeasure and InstrumentType in full or replaces
 * each with a resolved stub that holds only the related id.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelWeighingConfigurationTranslations
    {
		public static Contracts.Entities.IModelWeighingConfiguration ToBusinessEntity(this Data.Contracts.Entities.IModelWeighingConfiguration entity)
		{
			if (entity == null)
			{
				// The default of an interface type is null, so a null input simply returns null.
				return default(VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelWeighingConfiguration);
			}

			// Capacity, D and E values are copied slot by slot, 1 to 4, with no checks, and Ranges
			// and WeighingPanTechnology are assigned straight across. The five relations go
			// through their own extensions; for RangeType, Class and UnitOfMeasure a null relation
			// gives null.
			return new Entities.ModelWeighingConfiguration
			{
				EntityId = entity.EntityId.ToType<Contracts.Entities.IModelWeighingConfiguration>(),

				Name = entity.Name,

				Model = entity.Model.ToBusinessEntity(),

				Capacity1 = entity.Capacity1,
				Capacity2 = entity.Capacity2,
				Capacity3 = entity.Capacity3,
				Capacity4 = entity.Capacity4,

				D1 = entity.D1,
				D2 = entity.D2,
				D3 = entity.D3,
				D4 = entity.D4,

				E1 = entity.E1,
				E2 = entity.E2,
				E3 = entity.E3,
				E4 = entity.E4,

				RangeType = entity.RangeType.ToBusinessEntity(),

				Class = entity.Class.ToBusinessEntity(),

				UnitOfMeasure = entity.UnitOfMeasure.ToBusinessEntity(),

				CustomConfiguration = entity.CustomConfiguration,

				InstrumentType = entity.InstrumentType.ToBusinessEntity(),

				Ranges = entity.Ranges,

				WeighingPanTechnology = entity.WeighingPanTechnology
			};
		}

		/// <summary>
		/// Invoke this function if all you have is the EntityId property set to the id
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="loadAll"></param>
		/// <returns></returns>
		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelWeighingConfiguration entity, bool loadAll)
		{
			if (entity == null)
			{
				return default(VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration);
			}

			// The scalars are written before the relations, so they come out the same whatever
			// loadAll is.
			var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>();

			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Name = entity.Name;
			dataEntity.Capacity1 = entity.Capacity1;
			dataEntity.Capacity2 = entity.Capacity2;
			dataEntity.Capacity3 = entity.Capacity3;
			dataEntity.Capacity4 = entity.Capacity4;
			dataEntity.D1 = entity.D1;
			dataEntity.D2 = entity.D2;
			dataEntity.D3 = entity.D3;
			dataEntity.D4 = entity.D4;
			dataEntity.E1 = entity.E1;
			dataEntity.E2 = entity.E2;
			dataEntity.E3 = entity.E3;
			dataEntity.E4 = entity.E4;
			dataEntity.CustomConfiguration = entity.CustomConfiguration;
			dataEntity.Ranges = entity.Ranges;
			dataEntity.WeighingPanTechnology = entity.WeighingPanTechnology;

			if (loadAll)
			{
				// Model is translated with loadAll true, so a full configuration also carries a
				// fully expanded model; RangeType, Class and UnitOfMeasure return null for a null
				// relation.
				dataEntity.Model = entity.Model.ToDataEntity(true);
				dataEntity.RangeType = entity.RangeType.ToDataEntity();
				dataEntity.Class = entity.Class.ToDataEntity();
				dataEntity.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
				dataEntity.InstrumentType = entity.InstrumentType.ToDataEntity();
			}
			else
			{
				// Each stub is a resolved object whose only copied value is the related id. For
				// example, a Class with Id 3 becomes an IClass with EntityId.Id 3 and no Name
				// copied. All five relations must be non-null here, because their EntityId is read
				// directly.
				dataEntity.Model = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel>();
				dataEntity.Model.EntityId.Id = entity.Model.EntityId.Id;

				dataEntity.RangeType = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRangeType>();
				dataEntity.RangeType.EntityId.Id = entity.RangeType.EntityId.Id;

				dataEntity.Class = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IClass>();
				dataEntity.Class.EntityId.Id = entity.Class.EntityId.Id;

				dataEntity.UnitOfMeasure = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IUnitOfMeasure>();
				dataEntity.UnitOfMeasure.EntityId.Id = entity.UnitOfMeasure.EntityId.Id;

				dataEntity.InstrumentType = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IInstrumentType>();
				dataEntity.InstrumentType.EntityId.Id = entity.InstrumentType.EntityId.Id;
			}

			return dataEntity;
		}

	}
}
