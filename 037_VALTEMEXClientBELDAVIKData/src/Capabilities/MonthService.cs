/*
 * Keeps months and their per-language descriptions, extending ReadOnlyEntityService<IMonth> with
 * lookups by code and with the add, update and delete calls used by synchronisation. A month is
 * identified by its Code, and a localization by the pair of month code and three-letter language
 * code. Each sync call first finds the row by that key, then saves or deletes it. Several methods
 * call FindByCode, which opens its own scope, so the month it returns is loaded in a different
 * scope from the one that later saves or deletes it.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using ILocalization = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ILocalization;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class MonthService: ReadOnlyEntityService<IMonth>, IMonthService
    {
        public MonthService(IDataAccessComponent dac)
            : base(dac)
        {
        }

        public IMonth FindByCode(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // Returns null when no month has the code.
                return dataAccess.Query<Month>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        public IEnumerable<IMonth> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // All months are loaded first and then one localization query is run per month, so
                // a call issues one query plus one more for each month.
                var months = dataAccess.Query<Month>().ToList();

                foreach (var month in months)
                {
                    // Description is overwritten on each loaded entity with whatever
                    // Utility.GetLocalizedDescription returns for that month's localizations and
                    // the given language code.
                    month.Description = Utility.GetLocalizedDescription(
                        dataAccess.Query<MonthLocalization>().Where(x => x.LocalizedEntity.Id == month.Id),
                        threeLetterLanguageCode);
                }

                return months.ToList();
            }
        }

        public long AddUpdateFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // An unknown code creates a new Month with only Code set, while a known one is
                // saved again unchanged; in both cases the id from Save is returned.
                var month = FindByCode(code) ?? new Month { Code = code };
                return dataAccess.Save(month);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                var language = dataAccess.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                var localization =
                    dataAccess.Query<MonthLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // A missing localization is created against the language found above and the month
                // found by FindByCode; an existing one only has its Description replaced.
                if (localization == null)
                {
                    return dataAccess.Save(new MonthLocalization
                    {
                        Description = description,
                        Language = language,
                        LocalizedEntity = FindByCode(code)
                    });
                }
                localization.Description = description;
                return dataAccess.Save(localization);
            }
        }

        public void DeleteFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // An unknown code is ignored.
                var month = FindByCode(code);
                if (month != null)
                    dataAccess.Delete(month);
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                var localization =
                    dataAccess.Query<MonthLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (localization != null)
                {
                    dataAccess.Delete(localization);
                }
            }
        }

    }
}
