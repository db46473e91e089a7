/*
 * Converts model automatic weighing configurations between the data and business layers. Reading
 * delegates every reference to its own ToBusinessEntity. Writing always copies the scalar fields
 * and then, depending on loadAll, either fully translates each reference or attaches a newly
 * resolved placeholder that carries only the referenced id. The scalar fields are Name, ServerId,
 * lane counts, child configuration JSON, belt speed, lane width and the bidirectional flag. The
 * references are Model, weighing type, class and the mass, speed and length units. A null
 * configuration gives null in both directions.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessModelAutomaticWeighingConfiguration = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelAutomaticWeighingConfiguration;
using IDataAccessModel = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel;
using IDataAccessAutomaticWeighingType = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IAutomaticWeighingType;
using IDataAccessAutomaticWeighingClass = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IAutomaticWeighingClass;
using IDataAccessUnitOfMeasure = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IUnitOfMeasure;
using IDataAccessSpeedLengthUnitOfMeasure = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISpeedLengthUnitOfMeasure;
using IDataAccessSpeedTimeUnitOfMeasure = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISpeedTimeUnitOfMeasure;
using IDataAccessLengthUnitOfMeasure = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ILengthUnitOfMeasure;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelAutomaticWeighingConfigurationTranslations
    {
        public static IModelAutomaticWeighingConfiguration ToBusinessEntity(this IDataAccessModelAutomaticWeighingConfiguration entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Each reference, Model, AutomaticWeighingType, Class, Mass, SpeedLength, SpeedTime
            // and Length, is converted by its own extension. ChildConfigurationsJson is passed
            // through as a raw string and is not parsed here.
            return new ModelAutomaticWeighingConfiguration
            {
                EntityId = entity.EntityId.ToType<IModelAutomaticWeighingConfiguration>(),

                // properties
                Name = entity.Name,
                ServerId = entity.ServerId,
                // references
                Model = entity.Model.ToBusinessEntity(),
                NumberOfLanes = entity.NumberOfLanes,
                WeighingConveyorsPerLanes = entity.WeighingConveyorsPerLanes,
                AutomaticWeighingType = entity.AutomaticWeighingType.ToBusinessEntity(),
                Class = entity.Class.ToBusinessEntity(),
                Mass = entity.Mass.ToBusinessEntity(),
                SpeedLength = entity.SpeedLength.ToBusinessEntity(),
                SpeedTime = entity.SpeedTime.ToBusinessEntity(),
                Length = entity.Length.ToBusinessEntity(),
                ChildConfigurationsJson = entity.ChildConfigurationsJson,
                MaxBeltSpeed = entity.MaxBeltSpeed,
                LaneWidth = entity.LaneWidth,
                IsBidirectional = entity.IsBidirectional
            };
        }

        /// <summary>
        /// loadAll chooses how the references are written. With true, each reference is converted
        /// with its full data. With false, each reference gets an empty data-access instance whose
        /// only populated value is the referenced Id.
        /// </summary>
        public static IDataAccessModelAutomaticWeighingConfiguration ToDataEntity(this IModelAutomaticWeighingConfiguration entity, bool loadAll)
        {
            if (entity == null)
            {
                return null;
            }

            // The target is resolved from the container, and its EntityId must already exist for
            // the Id assignment below.
            var rtn = Container.Current.Resolve<IDataAccessModelAutomaticWeighingConfiguration>();

            // ServerId is copied in both directions.
            rtn.EntityId.Id = entity.EntityId.Id;
            rtn.ServerId = entity.ServerId;

            // properties
            rtn.Name = entity.Name;
            rtn.NumberOfLanes = entity.NumberOfLanes;
            rtn.WeighingConveyorsPerLanes = entity.WeighingConveyorsPerLanes;
            rtn.ChildConfigurationsJson = entity.ChildConfigurationsJson;
            rtn.MaxBeltSpeed = entity.MaxBeltSpeed;
            rtn.LaneWidth = entity.LaneWidth;
            rtn.IsBidirectional = entity.IsBidirectional;

            // references
            if (loadAll)
            {
                // Model uses the ToDataEntity overload with true. The other references go through
                // their own parameterless ToDataEntity; LengthUnitOfMeasure's version, for one,
                // turns a null Length into null instead of throwing.
                rtn.Model = entity.Model.ToDataEntity(true);
                rtn.AutomaticWeighingType = entity.AutomaticWeighingType.ToDataEntity();
                rtn.Class = entity.Class.ToDataEntity();
                rtn.Mass = entity.Mass.ToDataEntity();
                rtn.SpeedLength = entity.SpeedLength.ToDataEntity();
                rtn.SpeedTime = entity.SpeedTime.ToDataEntity();
                rtn.Length = entity.Length.ToDataEntity();
            }
            else
            {
                // Each placeholder is a newly resolved data-access object, and only its
                // EntityId.Id is set from the business reference. In this branch every reference
                // must be non-null, because reading EntityId from a missing Model,
                // AutomaticWeighingType, Class, Mass, SpeedLength, SpeedTime or Length throws.
                rtn.Model = Container.Current.Resolve<IDataAccessModel>();
                rtn.Model.EntityId.Id = entity.Model.EntityId.Id;
                rtn.AutomaticWeighingType = Container.Current.Resolve<IDataAccessAutomaticWeighingType>();
                rtn.AutomaticWeighingType.EntityId.Id = entity.AutomaticWeighingType.EntityId.Id;
                rtn.Class = Container.Current.Resolve<IDataAccessAutomaticWeighingClass>();
                rtn.Class.EntityId.Id = entity.Class.EntityId.Id;
                rtn.Mass = Container.Current.Resolve<IDataAccessUnitOfMeasure>();
                rtn.Mass.EntityId.Id = entity.Mass.EntityId.Id;
                rtn.SpeedLength = Container.Current.Resolve<IDataAccessSpeedLengthUnitOfMeasure>();
                rtn.SpeedLength.EntityId.Id = entity.SpeedLength.EntityId.Id;
                rtn.SpeedTime = Container.Current.Resolve<IDataAccessSpeedTimeUnitOfMeasure>();
                rtn.SpeedTime.EntityId.Id = entity.SpeedTime.EntityId.Id;
                rtn.Length = Container.Current.Resolve<IDataAccessLengthUnitOfMeasure>();
                rtn.Length.EntityId.Id = entity.Length.EntityId.Id;
            }

            return rtn;
        }
    }
}
