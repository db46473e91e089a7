/*
 * Looks up service sub-status change reasons by code, or loads them all with a description in a
 * requested three-letter language, and adds, updates and deletes reasons and their per-language
 * localizations by reason code. Every method opens its own data access scope from Dac and disposes
 * it before returning. A localization is matched by its reason's Code together with its Language's
 * ThreeLetterLanguageCode.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    class ServiceSubStatusChangeReasonService : ReadOnlyEntityService<IServiceSubStatusChangeReason>, IServiceSubStatusChangeReasonService {
        
        public ServiceSubStatusChangeReasonService(IDataAccessComponent dac): base(dac) { }

        /// <summary>
        /// Returns the first reason whose Code equals code, or null when none matches; the add,
        /// update and delete methods below use that null to tell an unknown code from a known one.
        /// </summary>
        public IServiceSubStatusChangeReason FindByCode(string code) {
            using (var dataAccess = this.Dac.Open()) {
                return dataAccess.Query<ServiceSubStatusChangeReason>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        public IEnumerable<IServiceSubStatusChangeReason> FindByLanguage(string threeLetterLanguageCode) {
            using (var dataAccess = Dac.Open()) {
                // The list is materialized first so each reason's Description can be overwritten
                // in memory, with one localization query per reason filtered by that reason's Id.
                var fullList = dataAccess.Query<ServiceSubStatusChangeReason>().ToList();
                foreach (var reason in fullList) {
                    reason.Description = Utility.GetLocalizedDescription(dataAccess.Query<ServiceSubStatusChangeReasonLocalization>().Where(x => x.LocalizedEntity.Id == reason.Id), threeLetterLanguageCode);
                }
                return fullList.ToList();
            }
        }

        public long AddUpdateFromSync(string code) {
            using (var dataAccess = Dac.Open()) {
                // An unknown code yields a new reason holding only that Code, while a known reason
                // is saved back unchanged; either way the result is what Save returns.
                var toUpdate = FindByCode(code) ?? new ServiceSubStatusChangeReason { Code = code };
                
                return dataAccess.Save(toUpdate);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode) {
            using (var dataAccess = Dac.Open()) {
                var language = dataAccess.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                var toUpdate = dataAccess.Query<ServiceSubStatusChangeReasonLocalization>()
                                         .Where(x => x.LocalizedEntity.Code == code)
                                         .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // With no localization for this code and language, a new one is built from the
                // looked-up Language and the reason FindByCode returns; otherwise only Description
                // is replaced.
                if (toUpdate == null)
                    return dataAccess.Save(new ServiceSubStatusChangeReasonLocalization() {Description = description, Language = language, LocalizedEntity = FindByCode(code)});
                toUpdate.Description = description;
                return dataAccess.Save(toUpdate);
            }
        }

        public void DeleteFromSync(string code) {
            using (var dataAccess = Dac.Open()) {
                var toDelete = FindByCode(code);
                // A code that matches nothing deletes nothing and raises no error.
                if (toDelete != null)
                    dataAccess.Delete(toDelete);
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode) {
            using (var dataAccess = Dac.Open()) {
                var toDelete = dataAccess.Query<ServiceSubStatusChangeReasonLocalization>().Where(x => x.LocalizedEntity.Code == code)
                                         .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (toDelete != null)
                    dataAccess.Delete(toDelete);
            }
        }
    }
}
