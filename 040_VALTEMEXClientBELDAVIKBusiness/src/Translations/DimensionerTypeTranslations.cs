/*
 * Maps dimensioner types between layers. The read direction carries the id, Type and Description;
 * the write direction carries the id and Type. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessDimensionerType = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDimensionerType;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class DimensionerTypeTranslations
    {
        public static IDimensionerType ToBusinessEntity(this IDataAccessDimensionerType entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new DimensionerType
            {
                EntityId = entity.EntityId.ToType<IDimensionerType>(),

                // properties
                Type = entity.Type,
                Description = entity.Description
            };
        }

        public static IDataAccessDimensionerType ToDataEntity(this IDimensionerType entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The data-access instance is resolved from the container, and only the fields below
            // are written onto it.
            var rtn = Container.Current.Resolve<IDataAccessDimensionerType>();

            // This assignment only succeeds if the resolved instance has created its EntityId
            // already.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.Type = entity.Type;

            return rtn;
        }
    }
}
