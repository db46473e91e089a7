/*
 * Keeps the service sub-status change reasons, each identified by a code, and their descriptions
 * per language in step with a synchronization source. Sync writes and deletes resolve the reason
 * through FindByCode, which opens its own data access, and then save or delete through the access
 * of the calling method. Localization rows are picked by reason code plus three-letter language
 * code, and only the first match is used. FindByLanguage returns every reason with Description
 * replaced by the localized text.
 */
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Common;

using NHibernate.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ServiceSubStatusChangeReasonService : ReadOnlyEntityService<IServiceSubStatusChangeReason>, IServiceSubStatusChangeReasonService
    {
        public ServiceSubStatusChangeReasonService(IDataAccessComponent dac) : base(dac) { }

        /// <summary>
        /// Find ServiceSubStatusChangeReason by Code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public IServiceSubStatusChangeReason FindByCode(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // Returns null for an unknown code; with duplicate codes the first row returned is
                // used.
                return
                    dataAccess.Query<ServiceSubStatusChangeReason>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        /// <summary>
        /// Find all ServiceSubStatusChangeReasons by the ThreeLeterLanguageCode
        /// </summary>
        /// <param name="threeLetterLanguageCode"></param>
        /// <returns></returns>
        public IEnumerable<IServiceSubStatusChangeReason> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {

                // The list is loaded fully before the loop, so the descriptions written below stay
                // on the returned objects.
                var result = dataAccess.Query<ServiceSubStatusChangeReason>().ToList();
                foreach (var type in result)
                {
                    // This needs one localization query per reason, for example five reasons mean
                    // five extra queries. The description is only set in memory and never saved
                    // here.
                    type.Description = Utility.GetLocalizedDescription(
                        dataAccess.Query<ServiceSubStatusChangeReasonLocalization>().Where(x => x.LocalizedEntity.Id == type.Id),
                        threeLetterLanguageCode);
                }
                return result.ToList();
            }
        }

        /// <summary>
        /// Add update from sync.
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public long AddUpdateFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // A new reason gets only its code; an existing one is saved again without changes.
                var type = FindByCode(code) ?? new ServiceSubStatusChangeReason { Code = code };
                return dataAccess.Save(type);
            }
        }

        /// <summary>
        /// /Add update localization from sync
        /// </summary>
        /// <param name="code"></param>
        /// <param name="description"></param>
        /// <param name="threeLetterLanguageCode"></param>
        /// <returns></returns>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {

                // The language is needed only when a new localization row is created below.
                var language = dataAccess.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                //typeLocalization hent den med korrekt sprog
                var typeLocalization = dataAccess.Query<ServiceSubStatusChangeReasonLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (typeLocalization == null)
                {
                    // LocalizedEntity is taken from FindByCode, so it is null unless a reason with
                    // this code already exists.
                    return dataAccess.Save(new ServiceSubStatusChangeReasonLocalization() { Description = description, Language = language, LocalizedEntity = FindByCode(code) });
                }
                else
                {
                    // An update replaces only the text and keeps the stored language and reason
                    // links.
                    typeLocalization.Description = description;
                    return dataAccess.Save(typeLocalization);
                }


            }

        }

        /// <summary>
        /// Delete type from sync
        /// </summary>
        /// <param name="code"></param>
        public void DeleteFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                var type = FindByCode(code);
                // An unknown code is a no-op.
                if (type != null)
                {
                    dataAccess.Delete(type);
                }
            }
        }

        /// <summary>
        /// Delete localization from sync
        /// </summary>
        /// <param name="code"></param>
        /// <param name="threeLetterLanguageCode"></param>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {

                // Uses the same lookup as the add-or-update path, so a delete removes the row an
                // update would change; no match means nothing is deleted.
                var typeLocalization = dataAccess.Query<ServiceSubStatusChangeReasonLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (typeLocalization != null)
                {
                    dataAccess.Delete(typeLocalization);
                }
            }

        }
    }
}
