using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    /// <summary>
    /// Maps a weighing configuration, including its four capacity, D and E slots, plus its
    /// references.
    /// </summary>
    internal static class ModelWeighingConfigurationTranslations
    {
		/// <summary>
		/// Null input gives null. Each reference is translated by its own method, and the Model
		/// goes through the full translation.
		/// </summary>
		public static Contracts.Entities.IModelWeighingConfiguration ToBusinessEntity(this Data.Contracts.Entities.IModelWeighingConfiguration entity)
		{
			if (entity == null)
			{
				return default(VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelWeighingConfiguration);
			}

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

			var productDataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>();

			productDataEntity.EntityId.Id = entity.EntityId.Id;
			productDataEntity.Name = entity.Name;
			productDataEntity.Capacity1 = entity.Capacity1;
			productDataEntity.Capacity2 = entity.Capacity2;
			productDataEntity.Capacity3 = entity.Capacity3;
			productDataEntity.Capacity4 = entity.Capacity4;
			productDataEntity.D1 = entity.D1;
			productDataEntity.D2 = entity.D2;
			productDataEntity.D3 = entity.D3;
			productDataEntity.D4 = entity.D4;
			productDataEntity.E1 = entity.E1;
			productDataEntity.E2 = entity.E2;
			productDataEntity.E3 = entity.E3;
			productDataEntity.E4 = entity.E4;
			productDataEntity.CustomConfiguration = entity.CustomConfiguration;
			productDataEntity.Ranges = entity.Ranges;
			productDataEntity.WeighingPanTechnology = entity.WeighingPanTechnology;

			// Under loadAll, a null reference becomes null, because each nested ToDataEntity
			// returns null for null input.
			if (loadAll)
			{
				productDataEntity.Model = entity.Model.ToDataEntity(true);
				productDataEntity.RangeType = entity.RangeType.ToDataEntity();
				productDataEntity.Class = entity.Class.ToDataEntity();
				productDataEntity.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
				productDataEntity.InstrumentType = entity.InstrumentType.ToDataEntity();
			}
			else
			{
				productDataEntity.Model = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel>();
				productDataEntity.Model.EntityId.Id = entity.Model.EntityId.Id;

				productDataEntity.RangeType = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRangeType>();
				productDataEntity.RangeType.EntityId.Id = entity.RangeType.EntityId.Id;

				productDataEntity.Class = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IClass>();
				productDataEntity.Class.EntityId.Id = entity.Class.EntityId.Id;

				productDataEntity.UnitOfMeasure = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IUnitOfMeasure>();
				productDataEntity.UnitOfMeasure.EntityId.Id = entity.UnitOfMeasure.EntityId.Id;

				productDataEntity.InstrumentType = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IInstrumentType>();
				productDataEntity.InstrumentType.EntityId.Id = entity.InstrumentType.EntityId.Id;
			}

			return productDataEntity;
		}

	}
}
