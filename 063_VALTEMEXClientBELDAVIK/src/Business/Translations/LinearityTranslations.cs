/*
 * Converts linearity settings between data and business forms: the weighing configuration goes
 * through its own translation, while reference weight, tolerance, MaxCap, Increment and Absolute
 * are copied as they are.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class LinearityTranslations
    {
        /// <summary>
        /// Returns null for a null source; the configuration is always translated fully, including
        /// its model and lookup references.
        /// </summary>
        public static ILinearity ToBusinessEntity(this Data.Contracts.Entities.ILinearity entity)
        {
            if (entity == null)
                return null;

            Linearity data = new Linearity()
            {
                EntityId = entity.EntityId.ToType<ILinearity>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ReferenceWeight = entity.ReferenceWeight,
                Tolerance = entity.Tolerance,
                MaxCap = entity.MaxCap,
                Increment = entity.Increment,
                Absolute = entity.Absolute,
            };

            return data;
        }

        public static Data.Contracts.Entities.ILinearity ToDataEntity(this ILinearity entity, bool loadAll)
        {
            if (entity == null)
                return null;

            // The data instance comes from the container, and its EntityId object is filled in
            // place.
            var data = Container.Current.Resolve<Data.Contracts.Entities.ILinearity>();

            data.EntityId.Id = entity.EntityId.Id;
            // loadAll true gives the nested configuration a full translation with loadAll true;
            // false builds a configuration carrying only its id and so needs a non-null
            // Configuration.
            if (loadAll)
                data.Configuration = entity.Configuration.ToDataEntity(true);
            else
            {
                data.Configuration = Container.Current.Resolve<Data.Contracts.Entities.IModelWeighingConfiguration>();
                data.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }
            data.ReferenceWeight = entity.ReferenceWeight;
            data.Tolerance = entity.Tolerance;
            data.MaxCap = entity.MaxCap;
            data.Increment = entity.Increment;
            data.Absolute = entity.Absolute;

            return data;
        }
    }
}
