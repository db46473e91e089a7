/*
 * Converts FD_SearchConditions between the data-access and business layers. Both directions copy
 * the same fields: the file type, division, model and SBU filters, the free text phrase, the start
 * and end of the modified-on range, the results hit value, the service type and the uploaded flag.
 * The id is copied as well. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessFD_SearchConditions = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_SearchConditions;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class FD_SearchConditionsTranslations
    {
        public static IFD_SearchConditions ToBusinessEntity(this IDataAccessFD_SearchConditions entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The business object is built in one object initializer. The ModifiedOnStart and
            // ModifiedOnEnd range values are copied as they are, with no check that the start
            // comes before the end.
            return new FD_SearchConditions
            {
                EntityId = entity.EntityId.ToType<IFD_SearchConditions>(),

                // properties
                FileType = entity.FileType,
                Division = entity.Division,
                Model = entity.Model,
                FreeTextPhrase = entity.FreeTextPhrase,
                ModifiedOnEnd = entity.ModifiedOnEnd,
                ModifiedOnStart = entity.ModifiedOnStart,
                ResultsHit = entity.ResultsHit,
                ServiceType = entity.ServiceType,
                SBU = entity.SBU,
                UploadedToServer = entity.UploadedToServer,

            };
        }

        public static IDataAccessFD_SearchConditions ToDataEntity(this IFD_SearchConditions entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The data-access instance is resolved from the container, and the fields below are
            // written onto it in the same order as on the read side.
            var rtn = Container.Current.Resolve<IDataAccessFD_SearchConditions>();

            // Only the Id is written, so the resolved instance must already have an EntityId.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.FileType = entity.FileType;
            rtn.Division = entity.Division;
            rtn.Model = entity.Model;
            rtn.FreeTextPhrase = entity.FreeTextPhrase;
            rtn.ModifiedOnEnd = entity.ModifiedOnEnd;
            rtn.ModifiedOnStart = entity.ModifiedOnStart;
            rtn.ResultsHit = entity.ResultsHit;
            rtn.ServiceType = entity.ServiceType;
            rtn.SBU = entity.SBU;
            rtn.UploadedToServer = entity.UploadedToServer;
            
            return rtn;
        }
    }
}
