/*
 * Maps device weighing configurations between the data-layer interface and the business class.
 * ToBusinessEntity copies the name, capacities, the D and E values, the cell id and Ranges. It
 * converts Device, RangeType, Class, UnitOfMeasure and InstrumentType through their own
 * extensions. ToDataEntity works only on the concrete DeviceWeighingConfiguration class and copies
 * the same scalar values onto an object from Container.Current. Its loadAll flag chooses between
 * fully converting the five related objects and writing key-only stubs for them.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class DeviceWeighingConfigurationTranslations
    {
        #region To Business Methods
        /// <summary>
        /// Returns null for a null input. Otherwise every nested conversion runs on each call, so
        /// translating one configuration also translates its device and each of its lookup objects.
        /// </summary>
        public static IDeviceWeighingConfiguration ToBusinessEntity(this DataEntities.IDeviceWeighingConfiguration entity)
        {
            if (entity == null)
                return null;

            // DataHasChanged is copied straight from the data entity, and Ranges is passed across
            // without any conversion step.
            return new DeviceWeighingConfiguration()
            {

                EntityId = entity.EntityId.ToType<IDeviceWeighingConfiguration>(),
                ServerId = entity.ServerId,
                Name = entity.Name,
                 
                Device = entity.Device.ToBusinessEntity(),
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
                CellId = entity.CellId,

                RangeType = entity.RangeType.ToBusinessEntity(),
                Class = entity.Class.ToBusinessEntity(),
                UnitOfMeasure = entity.UnitOfMeasure.ToBusinessEntity(),
                DataHasChanged = entity.DataHasChanged,
                InstrumentType = entity.InstrumentType.ToBusinessEntity(),
                Ranges = entity.Ranges
                

             };
        }
        #endregion

        #region To Data Methods
        /// <summary>
        /// The parameter is cast with as, so a null input or any IDeviceWeighingConfiguration that
        /// is not a DeviceWeighingConfiguration returns null instead of a data entity.
        /// </summary>
        public static DataEntities.IDeviceWeighingConfiguration ToDataEntity(this IDeviceWeighingConfiguration interfaceEntity, bool loadAll)
        {
            var entity = interfaceEntity as DeviceWeighingConfiguration;
            if (entity == null)
                return null;

            var returnEntity = Container.Current.Resolve<DataEntities.IDeviceWeighingConfiguration>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.ServerId = entity.ServerId;
            returnEntity.Name = entity.Name;
            returnEntity.Capacity1 = entity.Capacity1;
            returnEntity.Capacity2 = entity.Capacity2;
            returnEntity.Capacity3 = entity.Capacity3;
            returnEntity.Capacity4 = entity.Capacity4;
            returnEntity.D1 = entity.D1;
            returnEntity.D2 = entity.D2;
            returnEntity.D3 = entity.D3;
            returnEntity.D4 = entity.D4;
            returnEntity.E1 = entity.E1;
            returnEntity.E2 = entity.E2;
            returnEntity.E3 = entity.E3;
            returnEntity.E4 = entity.E4;
            returnEntity.CellId = entity.CellId;
            returnEntity.DataHasChanged = entity.DataHasChanged;
            // Ranges and DataHasChanged go across as they are, the same way in both loadAll cases.
            returnEntity.Ranges = entity.Ranges;

            if (loadAll)
            {
            // Device is translated with its own loadAll set to true, so a full conversion here
            // asks for the device in full as well.
            returnEntity.Device = entity.Device.ToDataEntity(true);
            returnEntity.RangeType = entity.RangeType.ToDataEntity();
            returnEntity.Class = entity.Class.ToDataEntity();
            returnEntity.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
            returnEntity.InstrumentType = entity.InstrumentType.ToDataEntity();
            }
            else
            {
            // Each stub is a fresh data object from the container holding only the key. Device,
            // RangeType, Class, UnitOfMeasure and InstrumentType must therefore all be non-null,
            // or reading their EntityId.Id throws.
            returnEntity.Device = Container.Current.Resolve<DataEntities.IDevice>();
            returnEntity.Device.EntityId.Id = entity.Device.EntityId.Id;
            returnEntity.RangeType = Container.Current.Resolve<DataEntities.IRangeType>();
            returnEntity.RangeType.EntityId.Id = entity.RangeType.EntityId.Id;
            returnEntity.Class = Container.Current.Resolve<DataEntities.IClass>();
            returnEntity.Class.EntityId.Id = entity.Class.EntityId.Id;
            returnEntity.UnitOfMeasure = Container.Current.Resolve<DataEntities.IUnitOfMeasure>();
            returnEntity.UnitOfMeasure.EntityId.Id = entity.UnitOfMeasure.EntityId.Id;

            returnEntity.InstrumentType = Container.Current.Resolve<DataEntities.IInstrumentType>();
            returnEntity.InstrumentType.EntityId.Id = entity.InstrumentType.EntityId.Id;
            }

            return returnEntity;
        }
        #endregion
    }
}
