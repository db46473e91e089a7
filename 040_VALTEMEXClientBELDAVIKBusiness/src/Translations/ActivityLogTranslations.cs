/*
 * Maps activity log entries between data and business entities. The attached service tool goes
 * through its own translation methods, and the data direction also shortens text fields to fixed
 * lengths.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class ActivityLogTranslations
	{
		public static IActivityLog ToBusinessEntity(this Data.Contracts.Entities.IActivityLog entity)
		{
			if (entity == null) return null;

			return new Entities.ActivityLog
			{
				EntityId = entity.EntityId.ToType<IActivityLog>(),
				ServiceTool = entity.ServiceTool.ToBusinessEntity(),
				Message = entity.Message,
				AreaOccurred = entity.AreaOccurred,
				TimeStamp = entity.TimeStamp,
				IsError = entity.IsError
			};
		}

		public static Data.Contracts.Entities.IActivityLog ToDataEntity(this IActivityLog entity, bool loadAll)
		{
			if (entity == null)
				return null;

			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IActivityLog>();
			dataEntity.EntityId.Id = entity.EntityId.Id;

			// With loadAll the service tool is translated in full. Otherwise a container-resolved
			// stub carries only its Id, which is read from entity.ServiceTool, so ServiceTool must
			// be non-null on that path.
			if (loadAll)
			{
				dataEntity.ServiceTool = entity.ServiceTool.ToDataEntity();
			}
			else
			{
				dataEntity.ServiceTool = Container.Current.Resolve<Data.Contracts.Entities.IServiceTool>();
				dataEntity.ServiceTool.EntityId.Id = entity.ServiceTool.EntityId.Id;
			}

			// Message is cut to at most 250 characters and AreaOccurred to at most 50. For
			// example, a 300-character message keeps its first 250 characters and an 80-character
			// message is kept whole. A null value stays null through the ?. operator.
			dataEntity.Message = entity.Message?.Substring(0, Math.Min(250, entity.Message.Length));
			dataEntity.AreaOccurred = entity.AreaOccurred?.Substring(0, Math.Min(50, entity.AreaOccurred.Length));
			dataEntity.TimeStamp = entity.TimeStamp;
			dataEntity.IsError = entity.IsError;

			return dataEntity;
		}
	}
}
