/*
 * Converts length units of measure between the data and business layers. Each direction copies
 * only the id and Name. A null input gives null, so the weighing configuration translator can pass
 * a missing Length reference through without an exception.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessLengthUnitOfMeasure = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ILengthUnitOfMeasure;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class LengthUnitOfMeasureTranslations
    {
        public static ILengthUnitOfMeasure ToBusinessEntity(this IDataAccessLengthUnitOfMeasure entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The business object is created with its EntityId converted to the
            // ILengthUnitOfMeasure type.
            return new LengthUnitOfMeasure
            {
                EntityId = entity.EntityId.ToType<ILengthUnitOfMeasure>(),

                // properties
                Name = entity.Name
            };
        }

        public static IDataAccessLengthUnitOfMeasure ToDataEntity(this ILengthUnitOfMeasure entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The data-access instance is resolved from the container, not constructed.
            var rtn = Container.Current.Resolve<IDataAccessLengthUnitOfMeasure>();

            // Only the Id moves across, so the resolved instance must already have an EntityId.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.Name = entity.Name;

            return rtn;
        }
    }
}
