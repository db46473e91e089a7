/*
 * Maps automatic weighing device configurations between data and business entities. The business
 * entity holds the device only as a numeric DeviceId. Converting back therefore either fetches the
 * full device through a service proxy or builds an Id-only placeholder, depending on loadAll. The
 * lookup references (type, class and four units of measure) follow the same choice: either full
 * translation or container-resolved stubs that carry just the Id.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	public static class DeviceAutomaticWeighingConfigurationTranslations
	{
		public static IDeviceAutomaticWeighingConfiguration ToBusinessEntity(this Data.Contracts.Entities.IDeviceAutomaticWeighingConfiguration entity, bool getDeviceIdFromServer = false)
		{
			if (entity == null) return null;

			return new Entities.DeviceAutomaticWeighingConfiguration
			{
				EntityId = entity.EntityId.ToType<IDeviceAutomaticWeighingConfiguration>(),
				ServerId = entity.ServerId,
				DeviceId = getDeviceIdFromServer ? entity.Device.ServerId.Value : entity.Device.Id,
				AutomaticWeighingType = entity.AutomaticWeighingType.ToBusinessEntity(),
				NumberOfLanes = entity.NumberOfLanes,
				WeighingConveyorsPerLanes = entity.WeighingConveyorsPerLanes,
				Class = entity.Class.ToBusinessEntity(),
				DataHasChanged = entity.DataHasChanged,
				Mass = entity.Mass.ToBusinessEntity(),
				SpeedLength = entity.SpeedLength.ToBusinessEntity(),
				SpeedTime = entity.SpeedTime.ToBusinessEntity(),
				Length = entity.Length.ToBusinessEntity(),
				ChildConfigurationsJson = entity.ChildConfigurationsJson,
				ConfigurationName = entity.ConfigurationName,
				MaxBeltSpeed = entity.MaxBeltSpeed,
				LaneWidth = entity.LaneWidth,
				IsBidirectional = entity.IsBidirectional,
			};
		}

		public static Data.Contracts.Entities.IDeviceAutomaticWeighingConfiguration ToDataEntity(this IDeviceAutomaticWeighingConfiguration interfaceEntity, IProxyFactory proxyFactory, bool loadAll)
		{
			var entity = interfaceEntity as Entities.DeviceAutomaticWeighingConfiguration;
			// Only the concrete Entities.DeviceAutomaticWeighingConfiguration is translated. A
			// null input, or another implementation of the interface, returns null.
			if (entity == null) return null;

			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IDeviceAutomaticWeighingConfiguration>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.ServerId = entity.ServerId;
			dataEntity.NumberOfLanes = entity.NumberOfLanes;
			dataEntity.WeighingConveyorsPerLanes = entity.WeighingConveyorsPerLanes;
			dataEntity.DataHasChanged = entity.DataHasChanged;
			dataEntity.ChildConfigurationsJson = entity.ChildConfigurationsJson;
			dataEntity.MaxBeltSpeed = entity.MaxBeltSpeed;
			dataEntity.LaneWidth = entity.LaneWidth;
			dataEntity.IsBidirectional = entity.IsBidirectional;
			dataEntity.ConfigurationName = entity.ConfigurationName;

			if (loadAll)
			{
				// With loadAll, a proxy to the device service fetches the device by DeviceId, so
				// this branch needs a non-null proxyFactory and makes a service call. The related
				// lookups are then translated in full.
				dataEntity.Device = proxyFactory.CreateProxy<Data.Contracts.Capabilities.IDeviceService>().Call(x => x.GetDeviceById(entity.DeviceId));
				dataEntity.AutomaticWeighingType = entity.AutomaticWeighingType.ToDataEntity();
				dataEntity.Class = entity.Class.ToDataEntity();
				dataEntity.Mass = entity.Mass.ToDataEntity();
				dataEntity.SpeedLength = entity.SpeedLength.ToDataEntity();
				dataEntity.SpeedTime = entity.SpeedTime.ToDataEntity();
				dataEntity.Length = entity.Length.ToDataEntity();
			}
			else
			{
				// Otherwise the device is a container-resolved placeholder whose Id is DeviceId.
				// Nothing here checks whether that value came from a server Id or a local Id in
				// ToBusinessEntity.
				dataEntity.Device = Container.Current.Resolve<Data.Contracts.Entities.IDevice>();
				dataEntity.Device.EntityId.Id = entity.DeviceId;

				// Each lookup stub is created only when the reference is present, so a null
				// reference is left unset on the data entity. The Device placeholder above, by
				// contrast, is always created.
				if (entity.AutomaticWeighingType != null)
				{
					dataEntity.AutomaticWeighingType = Container.Current.Resolve<Data.Contracts.Entities.IAutomaticWeighingType>();
					dataEntity.AutomaticWeighingType.EntityId.Id = entity.AutomaticWeighingType.EntityId.Id;
				}

				if (entity.Class != null)
				{
					dataEntity.Class = Container.Current.Resolve<Data.Contracts.Entities.IAutomaticWeighingClass>();
					dataEntity.Class.EntityId.Id = entity.Class.EntityId.Id;
				}

				if (entity.Mass != null)
				{
					dataEntity.Mass = Container.Current.Resolve<Data.Contracts.Entities.IUnitOfMeasure>();
					dataEntity.Mass.EntityId.Id = entity.Mass.EntityId.Id;
				}

				if (entity.SpeedLength != null)
				{
					dataEntity.SpeedLength = Container.Current.Resolve<Data.Contracts.Entities.ISpeedLengthUnitOfMeasure>();
					dataEntity.SpeedLength.EntityId.Id = entity.SpeedLength.EntityId.Id;
				}

				if (entity.SpeedTime != null)
				{
					dataEntity.SpeedTime = Container.Current.Resolve<Data.Contracts.Entities.ISpeedTimeUnitOfMeasure>();
					dataEntity.SpeedTime.EntityId.Id = entity.SpeedTime.EntityId.Id;
				}

				if (entity.Length != null)
				{
					dataEntity.Length = Container.Current.Resolve<Data.Contracts.Entities.ILengthUnitOfMeasure>();
					dataEntity.Length.EntityId.Id = entity.Length.EntityId.Id;
				}
			}

			return dataEntity;
		}
	}
}
