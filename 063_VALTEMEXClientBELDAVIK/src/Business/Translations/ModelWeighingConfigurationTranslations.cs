/*
 * Converts a model weighing configuration between data and business forms. The scalar values,
 * including the four numbered Capacity, D and E groups, are copied one to one in both directions,
 * while the model, range type, class, unit of measure and instrument type references go through
 * their own translations. On the write side loadAll chooses between full nested translations and
 * id-only stubs; the eccentricity, linearity, repeatability and sensitivity translations call the
 * write with loadAll true for their configuration.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelWeighingConfigurationTranslations
    {
        /// <summary>
        /// Always translates all five references fully; the class and unit of measure translations
        /// return null for a null source, so those stay null here.
        /// </summary>
        public static IModelWeighingConfiguration ToBusinessEntity(this Data.Contracts.Entities.IModelWeighingConfiguration entity)
        {
            if (entity == null)
                return null;

            ModelWeighingConfiguration data = new ModelWeighingConfiguration()
            {
                EntityId = entity.EntityId.ToType<IModelWeighingConfiguration>(),
                Name = entity.Name,
                Model = entity.Model.ToBusinessEntity(),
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
                RangeType = entity.RangeType.ToBusinessEntity(),
                Class = entity.Class.ToBusinessEntity(),
                UnitOfMeasure = entity.UnitOfMeasure.ToBusinessEntity(),
                CustomConfiguration = entity.CustomConfiguration,
                InstrumentType = entity.InstrumentType.ToBusinessEntity(),
                Ranges = entity.Ranges,
                WeighingPanTechnology = entity.WeighingPanTechnology
            };
            return data;
        }

        public static Data.Contracts.Entities.IModelWeighingConfiguration ToDataEntity(this IModelWeighingConfiguration entity, bool loadAll)
        {
            if (entity == null)
                return null;

            // The scalars below are copied first and do not depend on loadAll.
            var data = Container.Current.Resolve<Data.Contracts.Entities.IModelWeighingConfiguration>();

            data.EntityId.Id = entity.EntityId.Id;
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
            data.CustomConfiguration = entity.CustomConfiguration;
            data.Ranges = entity.Ranges;
            data.WeighingPanTechnology = entity.WeighingPanTechnology;

            // With loadAll true the model is translated with loadAll true as well, so a full write
            // follows references as deep as those translations go; the other four use their
            // parameterless ToDataEntity.
            if (loadAll)
            {
                data.Model = entity.Model.ToDataEntity(true);
                data.RangeType = entity.RangeType.ToDataEntity();
                data.Class = entity.Class.ToDataEntity();
                data.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
                data.InstrumentType = entity.InstrumentType.ToDataEntity();
            }
            else
            {
                // Id-only stubs need all five references to be non-null. For example, a
                // configuration whose class has id 3 gets a resolved IClass with only EntityId.Id
                // = 3 set and its Name left unassigned.
                data.Model = Container.Current.Resolve<Data.Contracts.Entities.IModel>();
                data.Model.EntityId.Id = entity.Model.EntityId.Id;
                data.RangeType = Container.Current.Resolve<Data.Contracts.Entities.IRangeType>();
                data.RangeType.EntityId.Id = entity.RangeType.EntityId.Id;
                data.Class = Container.Current.Resolve<Data.Contracts.Entities.IClass>();
                data.Class.EntityId.Id = entity.Class.EntityId.Id;
                data.UnitOfMeasure = Container.Current.Resolve<Data.Contracts.Entities.IUnitOfMeasure>();
                data.UnitOfMeasure.EntityId.Id = entity.UnitOfMeasure.EntityId.Id;
                data.InstrumentType = Container.Current.Resolve<Data.Contracts.Entities.IInstrumentType>();
                data.InstrumentType.EntityId.Id = entity.InstrumentType.EntityId.Id;
            }

            return data;
        }
    }
}
