/*
 * Maps weighing configuration records between the data-layer contract and the business entity. The
 * business-bound direction copies every scalar, passes Ranges through untranslated, and translates
 * Device, RangeType, Class, UnitOfMeasure and InstrumentType through their own ToBusinessEntity
 * methods. The data-bound direction accepts only the concrete business class and fills a
 * container-resolved data object. It uses loadAll to decide whether those five references are
 * translated in full or replaced by id-only shells.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    #region Namespace Imports

    #region System
    #endregion

    #region VALTEMEX.Core
    using VALTEMEX.Core;
    #endregion

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    #endregion

    internal static class DeviceWeighingConfigurationTranslations
    {
        /// <summary>
        /// A null source yields null. The Capacity, D and E fields are copied one to one by index,
        /// so field 2 on one side feeds field 2 on the other. Ranges is assigned without any
        /// translation step.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDeviceWeighingConfiguration ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceWeighingConfiguration entity)
        {
            if (entity == null)
                return null;

            return new VALTEMEX.Client.BELDAVIK.Business.Entities.DeviceWeighingConfiguration
                       {
                           EntityId = entity.EntityId.ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDeviceWeighingConfiguration>(),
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

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceWeighingConfiguration ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDeviceWeighingConfiguration interfaceEntity, bool loadAll)
        {
            // Because of the cast to the concrete business DeviceWeighingConfiguration, any other
            // implementation of the interface also produces a null result, not only null itself.
            var entity = interfaceEntity as DeviceWeighingConfiguration;
            if (entity == null)
                return null;

            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceWeighingConfiguration>();
            data.EntityId.Id = entity.EntityId.Id;
            data.ServerId = entity.ServerId;
            data.Name = entity.Name;
            data.Capacity1 = entity.Capacity1;
            data.Capacity2 = entity.Capacity2;
            data.Capacity3 = entity.Capacity3;
            data.Capacity4 = entity.Capacity4;
            data.D1 = entity.D1;
            data.D2 = entity.D2;
            data.D3 = entity.D3;
            data.D4 = entity.D4;
            data.E1 = entity.E1;
            data.E2 = entity.E2;
            data.E3 = entity.E3;
            data.E4 = entity.E4;
            data.CellId = entity.CellId;
            data.DataHasChanged = entity.DataHasChanged;
            // Ranges is assigned untranslated, as in the read direction.
            data.Ranges = entity.Ranges;

            // With loadAll true, Device is translated with true passed on, so its own translation
            // also runs in full mode. The other four references use parameterless ToDataEntity
            // overloads.
            if (loadAll)
            {
                data.Device = entity.Device.ToDataEntity(true);
                data.RangeType = entity.RangeType.ToDataEntity();
                data.Class = entity.Class.ToDataEntity();
                data.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
                data.InstrumentType = entity.InstrumentType.ToDataEntity();
            }
            else
            {
                // In id-only mode each of the five references becomes a container instance whose
                // only set value is the source id. Every one of them must be non-null on the
                // source, or reading its EntityId throws.
                data.Device = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDevice>();
                data.Device.EntityId.Id = entity.Device.EntityId.Id;

                data.RangeType =
                    Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRangeType>();
                data.RangeType.EntityId.Id = entity.RangeType.EntityId.Id;

                data.Class = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IClass>();
                data.Class.EntityId.Id = entity.Class.EntityId.Id;

                data.UnitOfMeasure =
                    Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IUnitOfMeasure>();
                data.UnitOfMeasure.EntityId.Id = entity.UnitOfMeasure.EntityId.Id;

                data.InstrumentType =
                    Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IInstrumentType>();
                data.InstrumentType.EntityId.Id = entity.InstrumentType.EntityId.Id;
            }
            return data;
        }

    }
}
