/*
 * Maintains the month lookup table and its per-language descriptions, as read and written by a
 * synchronization process. Months are identified by their code. Each sync write or delete first
 * resolves the month through FindByCode, which opens its own data access, and then acts through
 * the access opened by the calling method. Localizations are matched by month code together with a
 * three-letter language code, so each sync call touches at most the first matching row.
 */
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Common;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class MonthService : ReadOnlyEntityService<IMonth>, IMonthService
    {
        public MonthService(IDataAccessComponent dac) : base(dac) { }

        /// <summary>
        /// Find a month by the code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public IMonth FindByCode(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // Returns null when no month has the code; if several rows share a code, the first
                // one the query returns wins.
                return
                    dataAccess.Query<Month>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        /// <summary>
        /// Find all months by the ThreeLeterLanguageCode
        /// </summary>
        /// <param name="threeLetterLanguageCode"></param>
        /// <returns></returns>
        public IEnumerable<IMonth> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {

                // The months are materialized before the loop so that the descriptions set below
                // stay on these same objects.
                var result = dataAccess.Query<Month>().ToList();
                foreach (var type in result)
                {
                    // This runs one localization query per month, so ten months mean ten extra
                    // queries. The Description is set only on the loaded object and is not saved
                    // here.
                    type.Description = Utility.GetLocalizedDescription(
                        dataAccess.Query<MonthLocalization>().Where(x => x.LocalizedEntity.Id == type.Id),
                        threeLetterLanguageCode);
                }
                return result.ToList();
            }
        }

        /// <summary>
        /// Add or update month by values from sync
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public long AddUpdateFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // An unknown code yields a new month carrying only its code; a known code re-saves
                // the existing month unchanged.
                var type = FindByCode(code) ?? new Month { Code = code };
                return dataAccess.Save(type);
            }
        }

        /// <summary>
        /// Add update localization from sync
        /// </summary>
        /// <param name="code"></param>
        /// <param name="description"></param>
        /// <param name="threeLetterLanguageCode"></param>
        /// <returns></returns>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {

                // The language is used only when a new localization has to be created; an existing
                // localization keeps its stored language.
                var language = dataAccess.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                //typeLocalization hent den med korrekt sprog
                var typeLocalization = dataAccess.Query<MonthLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (typeLocalization == null)
                {
                    // LocalizedEntity comes from FindByCode, so it is null unless a month with
                    // this code already exists.
                    return dataAccess.Save(new MonthLocalization() { Description = description, Language = language, LocalizedEntity = FindByCode(code) });
                }
                else
                {
                    // On update only the description changes; the language and month links stay as
                    // stored.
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
                // Deleting an unknown code does nothing instead of throwing.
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

                // This uses the same code-and-language lookup as AddUpdateLocalizationFromSync, so
                // a delete targets the row an update would have changed; a missing pair is
                // ignored.
                var typeLocalization = dataAccess.Query<MonthLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (typeLocalization != null)
                {
                    dataAccess.Delete(typeLocalization);
                }
            }

        }
    }
}
