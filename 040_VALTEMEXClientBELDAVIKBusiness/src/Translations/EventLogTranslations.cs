/*
 * Converts event log records between data and business entities. It copies the sync flag, source,
 * type, payload and UTC timestamp unchanged, and a null input maps to null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class EventLogTranslations
	{
		public static IEventLog ToBusinessEntity(this Data.Contracts.Entities.IEventLog entity)
		{
			if (entity == null) return null;

			return new Entities.EventLog
			{
				EntityId = entity.EntityId.ToType<IEventLog>(),
				Synced = entity.Synced,
				Source = entity.Source,
				Type = entity.Type,
				EventData = entity.EventData,
				UtcDateStamp = entity.UtcDateStamp,
			};
		}

		public static Data.Contracts.Entities.IEventLog ToDataEntity(this IEventLog entity)
		{
			if (entity == null)
				return null;

			// No field is shortened here, unlike ActivityLogTranslations, so Source and EventData
			// reach the data entity at their full length.
			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IEventLog>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Synced = entity.Synced;
			dataEntity.Source = entity.Source;
			dataEntity.Type = entity.Type;
			dataEntity.EventData = entity.EventData;
			dataEntity.UtcDateStamp = entity.UtcDateStamp;

			return dataEntity;
		}
	}
}
