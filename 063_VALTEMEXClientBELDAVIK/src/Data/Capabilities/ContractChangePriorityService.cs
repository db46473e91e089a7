/*
 * Serves contract change priorities, with read-only access from the base class, plus lookups by
 * code and language and writes driven by sync. FindByLanguage fills each priority's Description
 * from its localization rows. AddUpdateLocalizationFromSync links a new localization to the
 * priority found by code, so the priority sync has to create the code before its localizations
 * arrive. Deletes by code or by code and language do nothing when there is no match. Dac comes
 * from the base class.
 */
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    using global::VALTEMEX.Client.BELDAVIK.Data.Common;
    using global::VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
    using global::VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using global::VALTEMEX.Client.BELDAVIK.Data.Entities;
    using global::VALTEMEX.Data.Core;

    internal class ContractChangePriorityService : ReadOnlyEntityService<IContractChangePriority>
        , IContractChangePriorityService
    {
        #region Constructors
        public ContractChangePriorityService(IDataAccessComponent dac)
            : base(dac)
        {
        }
        #endregion

        #region IContractChangePriorityService Members
        public IContractChangePriority FindByCode(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // Matches by exact code and returns the first match, or null.
                var query = dataAccess.Query<ContractChangePriority>()
                    .Where(m => m.Code == code);

                return query.FirstOrDefault();
            }
        }

        public IEnumerable<IContractChangePriority> FindByLanguage
            (string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // All priorities are loaded first, and then one localization query runs per
                // priority.
                var items = dataAccess.Query<ContractChangePriority>().ToList();

                foreach (var priority in items)
                {
                    // Description is overwritten on the loaded entity with the text that
                    // GetLocalizedDescription picks from that priority's localization rows.
                    priority.Description = dataAccess.Query<ContractChangePriorityLocalization>()
                        .Where(x => x.LocalizedEntity.Id == priority.Id).GetLocalizedDescription(threeLetterLanguageCode);
                }

                return items.ToList();
            }
        }
        #endregion

        #region Sync Methods

        public long AddUpdateFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // FindByCode opens its own scope for the lookup. When the code is unknown, a new
                // priority carrying only the code is created, and either way the instance is saved
                // in this scope.
                var instance = (ContractChangePriority)FindByCode(code)
                                   ?? new ContractChangePriority
                                          {
                                              Code = code,
                                              
                                          };
                
                return dataAccess.Save(instance);
            }
            
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // When no language has this three-letter code, the lookup yields null.
                var language = dataAccess.Query<Language>()
                    .FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);

                // An existing localization is found by priority code and language. Otherwise a new
                // one is built and linked to the priority that FindByCode returns for the code.
                var localization = dataAccess.Query<ContractChangePriorityLocalization>()
                    .Where(x => x.LocalizedEntity.Code == code)
                    .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode)
                                       ?? new ContractChangePriorityLocalization
                                              {
                                                  Description = description,
                                                  Language = language,
                                                  LocalizedEntity = FindByCode(code)
                                              };
                // Setting the description on both paths means an existing row also gets the new
                // text.
                localization.Description = description;

                return dataAccess.Save(localization);

            }
        }

        public void DeleteFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // The priority is found through FindByCode's separate scope and deleted in this
                // one.
                var item = (ContractChangePriority) FindByCode(code);
                if (item != null)
                {
                    dataAccess.Delete(item);
                }
            }
            
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // The same code-and-language match used by AddUpdateLocalizationFromSync.
                var item  = dataAccess.Query<ContractChangePriorityLocalization>()
                    .Where(x => x.LocalizedEntity.Code == code)
                    .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (item != null)
                {
                    dataAccess.Delete(item);
                }
            }
        }
        #endregion;
    }
}
