/*
 * Converts eccentricity settings between data and business forms, carrying the weighing
 * configuration and platter shape through their own translations and copying reference weight,
 * tolerance and EccMethode as they are.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class EccentricityTranslations
    {
        /// <summary>
        /// The configuration is always translated fully here, which in turn translates its model
        /// and lookup references.
        /// </summary>
        public static IEccentricity ToBusinessEntity(this Data.Contracts.Entities.IEccentricity entity)
        {
            if (entity == null)
                return null;

            Eccentricity data = new Eccentricity()
            {
                EntityId = entity.EntityId.ToType<IEccentricity>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ReferenceWeight = entity.ReferenceWeight,
                Tolerance = entity.Tolerance,
                PlatterShape = entity.PlatterShape.ToBusinessEntity(),
                EccMethode = entity.EccMethode
            };

            return data;
        }

        public static Data.Contracts.Entities.IEccentricity ToDataEntity(this IEccentricity entity, bool loadAll)
        {
            if (entity == null)
                return null;

            var data = Container.Current.Resolve<Data.Contracts.Entities.IEccentricity>();

            data.EntityId.Id = entity.EntityId.Id;
            // loadAll true translates the configuration with loadAll true all the way down; false
            // sends an id-only configuration and requires Configuration to be non-null.
            if (loadAll)
                data.Configuration = entity.Configuration.ToDataEntity(true);
            else
            {
                data.Configuration = Container.Current.Resolve<Data.Contracts.Entities.IModelWeighingConfiguration>();
                data.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }
            data.ReferenceWeight = entity.ReferenceWeight;
            data.Tolerance = entity.Tolerance;
            // The platter shape is translated regardless of loadAll, and a null shape stays null.
            data.PlatterShape = entity.PlatterShape.ToDataEntity();
            data.EccMethode = entity.EccMethode;


            return data;
        }
    }
}
