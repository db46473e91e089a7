/*
 * Reads, adds or updates, looks up and deletes language records, with each method working in its
 * own short-lived session opened from the shared data access component. Lookups by two- or
 * three-letter code return the first match or null, and the add-or-update path passes its values
 * to a stored command and returns that command's long scalar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class LanguageService : ILanguageService
    {
        private readonly IDataAccessComponent _dac;

        public LanguageService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region ILanguageService Members

        public IList<ILanguage> GetAllLanguages()
        {
            using (var session = _dac.Open())
            {
                // Select(m => m) passes each language through unchanged; the list is only cast to
                // the interface type.
                return session.Query<Language>().Select(m => m).ToList().Cast<ILanguage>().ToList();
            }
        }

        public ILanguage GetLanguage(Identifier<ILanguage> id)
        {
            using (var session = _dac.Open())
            {
                return session.Read<Language>(id.Id);
            }
        }

        /// <summary>
        /// Tuple order here is Item1 three-letter code, Item2 two-letter code and Item3
        /// description, unlike the localization downloads, where the description is Item2.
        /// </summary>
        public long AddUpdateLanguageDownload(Tuple<string, string,string> download)
        {
            using (var session = _dac.Open())
            {
                var paramList = new List<IParameter>
                    {
                        session.GetParameter("ThreeLetterLanguageCode", download.Item1),
                        session.GetParameter("TwoLetterLanguageCode", download.Item2),
                        session.GetParameter("Description", download.Item3)
                    };
                return session.ExecuteScalar<long>("AddUpdateLanguageDownload", paramList, true);
            }
        }

        public ILanguage GetLanguageByTwoLetterLanguageCode(string TwoLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // FirstOrDefault yields null when no language has this two-letter code.
                return session.Query<Language>().Where(m => m.TwoLetterLanguageCode == TwoLetterLanguageCode).FirstOrDefault();
            }
        }

        public ILanguage GetLanguageByThreeLetterLanguageCode(string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                return session.Query<Language>().Where(m => m.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();
            }
        }

        public void DeleteLanguage(string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // SingleOrDefault throws when more than one language shares the code; unlike
                // DeleteItemCategory, no related localization rows are removed first.
                var language = session.Query<Language>().Where(m => m.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
                session.Delete(language);
            }
        }
        #endregion
    }
}
