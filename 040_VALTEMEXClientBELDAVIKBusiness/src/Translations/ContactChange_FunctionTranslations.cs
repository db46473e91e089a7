/*
 * Maps a contact change function link between data and business forms. The only payload is the
 * nested Function, translated through its own ToBusinessEntity/ToDataEntity pair, and null maps to
 * null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ContactChange_FunctionTranslations
    {
        public static IContactChange_Function ToBusinessEntity(this Data.Contracts.Entities.IContactChange_Function entity)
        {
            if (entity == null)
                return null;

            return new ContactChange_Function()
            {
                EntityId = entity.EntityId.ToType<IContactChange_Function>(),
                Function=entity.Function.ToBusinessEntity()
            };
        }

        public static Data.Contracts.Entities.IContactChange_Function ToDataEntity(this IContactChange_Function entity)
        {
            if (entity == null) return null;
            Data.Contracts.Entities.IContactChange_Function result = Container.Current.Resolve<Data.Contracts.Entities.IContactChange_Function>();
            result.EntityId.Id = entity.EntityId.Id;
            // Function is translated rather than assigned, so the data object gets a data-layer
            // Function.
            result.Function=entity.Function.ToDataEntity();

            return result;
        }
    }
}
