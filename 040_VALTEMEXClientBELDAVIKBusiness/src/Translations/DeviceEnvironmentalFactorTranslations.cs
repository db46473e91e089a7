/*
 * Maps the link between a device and an environmental factor in both directions. Callers that
 * already hold the device or the factor can pass it in, so it is reused rather than translated
 * again. In the data direction, loadAll chooses between full translation and Id-only stubs.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class DeviceEnvironmentalFactorTranslations
	{
		public static IDeviceEnvironmentalFactor ToBusinessEntity(this Data.Contracts.Entities.IDeviceEnvironmentalFactor entity, IEnvironmentalFactor environmentalFactor = null, IDevice device = null)
		{
			if (entity == null) return null;

			// A supplied device or factor takes precedence over translating the data entity's own.
			// The device argument is also handed to the factor's ToBusinessEntity.
			return new Entities.DeviceEnvironmentalFactor
			{
				EntityId = entity.EntityId.ToType<IDeviceEnvironmentalFactor>(),
				Deleted = entity.Deleted,
				Device = device != null ? device : entity.Device.ToBusinessEntity(),
				EnvironmentalFactor = environmentalFactor != null ? environmentalFactor : entity.EnvironmentalFactor.ToBusinessEntity(device),
				Synchronized = entity.Synchronized
			};
		}

		public static Data.Contracts.Entities.IDeviceEnvironmentalFactor ToDataEntity(this IDeviceEnvironmentalFactor entity, bool loadAll, Data.Contracts.Entities.IDevice device = null)
		{
			if (entity == null)
				return null;

			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IDeviceEnvironmentalFactor>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Deleted = entity.Deleted;
			dataEntity.Synchronized = entity.Synchronized;

			if (loadAll)
			{
				// The supplied data device is used only when loadAll is true, and
				// Device.ToDataEntity is called with the same loadAll value.
				dataEntity.Device = device != null ? device : entity.Device.ToDataEntity(loadAll);
				dataEntity.EnvironmentalFactor = entity.EnvironmentalFactor.ToDataEntity();
			}
			else
			{
				// In the stub branch the Ids are always read from entity.Device and
				// entity.EnvironmentalFactor, so both must be non-null here, whatever device was
				// passed in.
				dataEntity.Device = Container.Current.Resolve<Data.Contracts.Entities.IDevice>();
				dataEntity.Device.EntityId.Id = entity.Device.EntityId.Id;

				dataEntity.EnvironmentalFactor = Container.Current.Resolve<Data.Contracts.Entities.IEnvironmentalFactor>();
				dataEntity.EnvironmentalFactor.EntityId.Id = entity.EnvironmentalFactor.EntityId.Id;
			}

			return dataEntity;
		}
	}
}
