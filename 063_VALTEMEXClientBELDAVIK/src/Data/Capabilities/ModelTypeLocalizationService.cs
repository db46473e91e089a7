/*
 * Manages translations of model type names, covering reads, stored-command adds and updates,
 * deletes by model type name and language, and per-language translation lists that fall back to
 * English. The two GetAllBy methods start from every English localization and, for each model type
 * that also has a row in the requested language, swap that row into the English row's position.
 * Model types that have a requested-language row but no English row are left out of the result.
 * Rows are projected into ModelTypeLocalizationContract objects before the session is disposed,
 * and each method opens and disposes its own session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ModelTypeLocalizationService : IModelTypeLocalizationService
    {
        /// <summary>
        /// Codes for English as the fallback language; queries compare them as stored, while the
        /// check against the caller's code ignores case.
        /// </summary>
        private const string EnglishTwoLetterLanguageCode = "EN";
        private const string EnglishThreeLetterLanguageCode = "ENU";
        private readonly IDataAccessComponent _dac;
        public ModelTypeLocalizationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region IModelTypeLocalizationService Members

        public IList<IModelTypeLocalization> GetAllModelTypeLocalizations()
        {
            using (var session = _dac.Open())
            {
                // Returns every localization in every language, with no English fallback applied.
                return session.Query<ModelTypeLocalization>().Select(m => m).ToList().Cast<IModelTypeLocalization>().ToList();
            }
        }

        public IModelTypeLocalization GetModelTypeLocalization(Identifier<IModelTypeLocalization> id)
        {
            using (var session = _dac.Open())
            {
                return session.Read<ModelTypeLocalization>(id.Id);
            }
        }
        /// <summary>
        /// The tuple is read by position: Item1 is the language code, Item2 the description and
        /// Item3 the model type name.
        /// </summary>
        public long AddUpdateModelTypeLocalizationDownload(Tuple<string, string,string> download)
        {
            using (var session = _dac.Open())
            {
                var paramList = new List<IParameter>
                    {
                        session.GetParameter("ThreeLetterLanguageCode", download.Item1),
                        session.GetParameter("Description", download.Item2),
                        session.GetParameter("ModelTypeName", download.Item3)
                    };
                return session.ExecuteScalar<long>("AddUpdateModelTypeLocalizationDownload", paramList, true);
            }
        }
        public void DeleteModelTypeLocalization(string name, string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // Matches on model type name and language code; more than one match throws, and no
                // match deletes nothing.
                var modelType = session.Query<ModelTypeLocalization>().Where(m => m.ModelType.Name == name && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
                if (modelType != null)
                {
                    session.Delete(modelType);
                }
            }
        }
        public List<ModelTypeLocalizationContract> GetAllByThreeLetterLanguageCode(string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                //get all default languages(English)
                var englishLocalization = session.Query<ModelTypeLocalization>().Where(m => m.Language.ThreeLetterLanguageCode == EnglishThreeLetterLanguageCode).ToList();
                // Because case is ignored, a caller passing "enu" gets the plain English list,
                // while a code such as "DEU" goes on to the override query, which uses the code
                // exactly as passed.
                if (!String.Equals(threeLetterLanguageCode, EnglishThreeLetterLanguageCode, StringComparison.InvariantCultureIgnoreCase)) //if it is not EN then
                {
                    //Overwrite the translation with requested language
                    var requestedLanguage = session.Query<ModelTypeLocalization>().Where(m => m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).ToList();
                    foreach (var translation in requestedLanguage)
                    {
                        // Example: English rows for model types A, B and C, with
                        // requested-language rows B' and D', give A, B', C; D' is dropped because
                        // no English row exists for it.
                        var englishIndex = englishLocalization.FindIndex(x => x.ModelType.Id == translation.ModelType.Id);
                        if (englishIndex >= 0)
                        {
                            // Removing and inserting at the same index keeps the English ordering
                            // while replacing the row.
                            englishLocalization.RemoveAt(englishIndex);
                            englishLocalization.Insert(englishIndex, translation);
                        }
                    }
                }
                // Each contract takes its language codes from the row finally chosen, so fallback
                // entries in a non-English result still report the English codes.
                return
                    englishLocalization.Select(
                        x =>
                        new ModelTypeLocalizationContract
                            {
                                ModelTypeId = x.ModelType.Id,
                                ModelTypeName = x.ModelType.Name,
                                ThreeLetterLanguageCode = x.Language.ThreeLetterLanguageCode,
                                TwoLetterLanguageCode = x.Language.TwoLetterLanguageCode,
                                Translation = x.Description
                            }).ToList();
            }
        }

        /// <summary>
        /// Same fallback merge as GetAllByThreeLetterLanguageCode, but both the English rows and
        /// the requested rows are selected by two-letter code.
        /// </summary>
        public List<ModelTypeLocalizationContract> GetAllByTwoLetterLanguageCode(string twoLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                //get all default languages(English)
                var englishLocalization = session.Query<ModelTypeLocalization>().Where(m => m.Language.TwoLetterLanguageCode == EnglishTwoLetterLanguageCode).ToList();

                // A case-insensitive match on "EN" skips the override and returns the English list
                // unchanged.
                if (!String.Equals(twoLetterLanguageCode, EnglishTwoLetterLanguageCode, StringComparison.InvariantCultureIgnoreCase)) //if it is not EN then
                {
                    //Overwrite the translation with requested language
                    var requestedLanguage = session.Query<ModelTypeLocalization>().Where(m => m.Language.TwoLetterLanguageCode == twoLetterLanguageCode).ToList();
                    foreach (var translation in requestedLanguage)
                    {
                        // Rows are matched by model type Id; a requested row without an English
                        // counterpart is ignored.
                        var englishIndex = englishLocalization.FindIndex(x => x.ModelType.Id == translation.ModelType.Id);
                        if (englishIndex >= 0)
                        {
                            englishLocalization.RemoveAt(englishIndex);
                            englishLocalization.Insert(englishIndex, translation);
                        }
                    }
                }

                return
                    englishLocalization.Select(
                        x =>
                        new ModelTypeLocalizationContract
                            {
                                ModelTypeId = x.ModelType.Id,
                                ModelTypeName = x.ModelType.Name,
                                ThreeLetterLanguageCode = x.Language.ThreeLetterLanguageCode,
                                TwoLetterLanguageCode = x.Language.TwoLetterLanguageCode,
                                Translation = x.Description
                            }).ToList();

            }
        }
        #endregion
    }
}
