/*
 * Converts sales lead attachments between data and business entities, carrying the identifier,
 * FileName and FileContent across without change.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SalesLeadAttachmentTranslations
    {
        public static Contracts.Entities.ISalesLeadAttachment ToBusinessEntity(this Data.Contracts.Entities.ISalesLeadAttachment entity)
        {
            if (entity == null)
                return null;
            // FileContent is assigned directly, so no encoding, size check or conversion of the
            // content happens in this translator.
            return new SalesLeadAttachment
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ISalesLeadAttachment>(),
                FileName = entity.FileName,
                FileContent = entity.FileContent,
            };
        }

        public static Data.Contracts.Entities.ISalesLeadAttachment ToDataEntity(this Contracts.Entities.ISalesLeadAttachment entity)
        {
            if (entity == null)
                return null;
            // Resolved from the container; the code writes only EntityId.Id, so the resolved
            // object must supply its own EntityId.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.ISalesLeadAttachment>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.FileName = entity.FileName;
            retVal.FileContent = entity.FileContent;
            return retVal;
        }
    }
}
