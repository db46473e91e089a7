/*
 * Converts a contact change between its data-layer form and its business entity in both
 * directions. Contact details, work address, language, identifiers and the IsUploaded and
 * IsMatched flags are copied directly, Gender goes through its own translation, and Functions is
 * translated element by element. A null contact change gives null, and a null Functions collection
 * is skipped rather than translated.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System.ComponentModel;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ContactChangeTranslations
    {
        public static IContactChange ToBusinessEntity(this Data.Contracts.Entities.IContactChange entity)
        {
            if (entity == null)
                return null;

            // Functions is left out of the initializer because it may be null, and it is filled in
            // afterwards.
            ContactChange result = new ContactChange()
            {
                EntityId = entity.EntityId.ToType<IContactChange>(),
                AssignmentNumber = entity.AssignmentNumber,
                ContactEmail = entity.ContactEmail,
                ContactFirstName = entity.ContactFirstName,
                ContactLastName = entity.ContactLastName,
                ContactPhone = entity.ContactPhone,
                ContactJobTitle = entity.ContactJobTitle,
                WorkAddressId = entity.WorkAddressId,
                Language = entity.Language,
                ContactID = entity.ContactID,
                IsUploaded = entity.IsUploaded,
                Gender=entity.Gender.ToBusinessEntity(),
                IsMatched=entity.IsMatched,
                ContactTitle = entity.ContactTitle
            };

            if (entity.Functions != null)
            {
                // Each element is translated separately into a new list; a null element stays
                // null, because ContactChange_FunctionTranslations returns null for null.
                result.Functions = entity.Functions.Select(x => x.ToBusinessEntity()).ToList();
            }

            return result; 
        }

        public static Data.Contracts.Entities.IContactChange ToDataEntity(this IContactChange entity)
        {
            if (entity == null) return null;
            // Resolved through the fully qualified VALTEMEX.Core.Container, the same container the
            // other translations reach through their using directive.
            Data.Contracts.Entities.IContactChange result = VALTEMEX.Core.Container.Current.Resolve<Data.Contracts.Entities.IContactChange>();
            result.EntityId.Id = entity.EntityId.Id;
            result.AssignmentNumber = entity.AssignmentNumber;
            result.ContactEmail = entity.ContactEmail;
            result.ContactFirstName = entity.ContactFirstName;
            result.ContactLastName = entity.ContactLastName;
            result.ContactPhone = entity.ContactPhone;
            result.ContactJobTitle = entity.ContactJobTitle;
            result.WorkAddressId = entity.WorkAddressId;
            result.Language = entity.Language;
            result.ContactID = entity.ContactID;
            result.IsUploaded = entity.IsUploaded;
            result.Gender = entity.Gender.ToDataEntity();
            result.IsMatched = entity.IsMatched;
            result.ContactTitle = entity.ContactTitle;

            if (entity.Functions != null)
            {
                // Mirrors the business direction: only a non-null Functions collection is
                // translated, and otherwise the resolved object's Functions keeps its own value.
                result.Functions = entity.Functions.Select(x => x.ToDataEntity()).ToList();
            }
            return result;
        }
    }
}
