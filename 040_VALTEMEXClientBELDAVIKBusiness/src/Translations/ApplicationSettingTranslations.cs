/*
 * Converts application settings between data and business entities. It copies server id,
 * technician flag, application, both keys, value, the change flag and the UTC update time.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class ApplicationSettingTranslations
	{
		public static IApplicationSetting ToBusinessEntity(this Data.Contracts.Entities.IApplicationSetting entity)
		{
			if (entity == null) return null;

			var businessEntity = new Entities.ApplicationSetting
			{
				EntityId = entity.EntityId.ToType<IApplicationSetting>(),
				ServerId = entity.ServerId,
				IsTechnicianSpecific = entity.IsTechnicianSpecific,
				Application = entity.Application,
				Key1 = entity.Key1,
				Key2 = entity.Key2,
				Value = entity.Value,
				DataHasChanged = entity.DataHasChanged,
				LastUpdateTimeUtc = entity.LastUpdateTimeUtc
			};

			// The initializer has already assigned every property, including DataHasChanged. The
			// source's flag is then passed to ResetDataHasChanged as the last step, after all
			// setters have run.
			businessEntity.ResetDataHasChanged(entity.DataHasChanged);

			return businessEntity;
		}

		public static Data.Contracts.Entities.IApplicationSetting ToDataEntity(this Contracts.Entities.IApplicationSetting interfaceEntity)
		{
			// Only the concrete Entities.ApplicationSetting class is translated. A null input, or
			// any other implementation of the interface, yields null instead of a data entity.
			var entity = interfaceEntity as Entities.ApplicationSetting;
			if (entity == null) return null;

			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IApplicationSetting>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.ServerId = entity.ServerId;
			dataEntity.IsTechnicianSpecific = entity.IsTechnicianSpecific;
			dataEntity.Application = entity.Application;
			dataEntity.Key1 = entity.Key1;
			dataEntity.Key2 = entity.Key2;
			dataEntity.Value = entity.Value;
			dataEntity.DataHasChanged = entity.DataHasChanged;
			dataEntity.LastUpdateTimeUtc = entity.LastUpdateTimeUtc;

			return dataEntity;
		}
	}
}
