/*
 * Translates customer signature reasons between the data contract and the business
 * CustomerSignatureReason, copying identifier, Code and Description; the class is public, unlike
 * most sibling translators, so code outside this assembly can call it.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class CustomerSignatureReasonTranslations
    {
        public static Contracts.Entities.ICustomerSignatureReason ToBusinessEntity(this Data.Contracts.Entities.ICustomerSignatureReason entity)
        {
            if (entity == null)
                return null;

            // The business side receives the whole EntityId converted with ToType to the business
            // interface, whereas the reverse direction copies only the Id value into a resolved
            // instance.
            return new CustomerSignatureReason
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ICustomerSignatureReason>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.ICustomerSignatureReason ToDataEntity(this Contracts.Entities.ICustomerSignatureReason entity)
        {
            if (entity == null)
                return null;

            var retVal = Container.Current.Resolve<Data.Contracts.Entities.ICustomerSignatureReason>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.Code = entity.Code;
            retVal.Description = entity.Description;
            return retVal;
        }

    }
}
