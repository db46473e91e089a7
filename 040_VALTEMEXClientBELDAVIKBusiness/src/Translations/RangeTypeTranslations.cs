/*
 * Converts range types between data and business entities, carrying the id, Name and
 * NumberOfRanges; a null input gives null, which is what default returns for these interface
 * types.
 */
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class RangeTypeTranslations
    {
		public static IRangeType ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRangeType entity)
		{
			if (entity == null)
			{
				return default(IRangeType);
			}

			return new Entities.RangeType
			{
				EntityId = entity.EntityId.ToType<IRangeType>(),
				Name = entity.Name,

                NumberOfRanges = entity.NumberOfRanges
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRangeType ToDataEntity(this IRangeType entity)
		{
			if (entity == null)
			{
				return default(VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRangeType);
			}

			// Only EntityId.Id is set on the resolved instance, so it must already hold an
			// EntityId object; NumberOfRanges is copied with no range checks.
			var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRangeType>();

			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Name = entity.Name;
			dataEntity.NumberOfRanges = entity.NumberOfRanges;

			return dataEntity;
		}
	}
}
