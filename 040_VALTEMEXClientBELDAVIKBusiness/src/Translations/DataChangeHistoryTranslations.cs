/*
 * Maps data-change history records between data and business entities in both directions, carrying
 * the id, DataType, Message, TimeStamp and KeyFieldValue across; a null entity maps to null.
 */
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class DataChangeHistoryTranslations
    {
		public static IDataChangeHistory ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDataChangeHistory entity)
		{
			if (entity == null)
			{
				return null;
			}

			return new Entities.DataChangeHistory()
			{
				EntityId = entity.EntityId.ToType<IDataChangeHistory>(),
				DataType = entity.DataType,
				Message = entity.Message,
				TimeStamp = entity.TimeStamp,
				KeyFieldValue = entity.KeyFieldValue
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDataChangeHistory ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDataChangeHistory entity)
		{
			if (entity == null)
			{
				return null;
			}

			// The data entity comes from the container, not a constructor, and only EntityId.Id is
			// written, so the resolved instance must already have an EntityId object.
			var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDataChangeHistory>();

			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.DataType = entity.DataType;
			dataEntity.Message = entity.Message;
			dataEntity.TimeStamp = entity.TimeStamp;
			dataEntity.KeyFieldValue = entity.KeyFieldValue;

			return dataEntity;
		}
    }
}
