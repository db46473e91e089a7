using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// Gender type service class.
    /// </summary>
    internal class GenderService : ReadOnlyEntityService<IGender>, IGenderService
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GenderService"/> class.
        /// </summary>
        /// <param name="dac">Data Access Component.</param>
        public GenderService(IDataAccessComponent dac) : base(dac)
        {
        }

        #endregion ctor

        #region public

        /// <summary>
        /// Finds Gender type by code.
        /// </summary>
        /// <param name="code">The code of Gender type.</param>
        /// <returns>Gender type.</returns>
        public IGender FindByCode(string code)
        {
            // Returns null when no gender has this code; this is what the sync methods below rely
            // on to decide between insert and update.
            using (var context = Dac.Open())
                return context.Query<Gender>().Where(m => m.Code == code).FirstOrDefault();
        }

        /// <summary>
        /// Gets descriptions for gender type by language
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        /// <returns>Gender for description by language.</returns>
        public IEnumerable<IGender> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var context = Dac.Open())
            {
                // Each gender gets one extra localization query, so the number of queries grows
                // with the list. The description is set on the loaded entities only, inside this
                // context.
                var genders = context.Query<Gender>().ToList();
                foreach (var gender in genders)
                {
                    gender.Description = context.Query<GenderLocalization>().Where(x => x.LocalizedEntity.Id == gender.Id).GetLocalizedDescription(threeLetterLanguageCode);
                }

                return genders.ToList();
            }
        }

        /// <summary>
        /// Adds/updates Gender type from the sync process.
        /// </summary>
        /// <param name="code">Gender code.</param>
        /// <returns>Saved entity id</returns>
        public long AddUpdateFromSync(string code)
        {
            using (var context = Dac.Open())
            {
                // FindByCode opens its own context, so the gender it returns comes from another
                // session than the one that saves it here.
                var gender = FindByCode(code) ?? new Gender { Code = code };

                return context.Save(gender);
            }
        }

        /// <summary>
        /// Adds/updates Gender type localization from the sync process.
        /// </summary>
        /// <param name="code">Gender code.</param>
        /// <param name="description">Gender localization description.</param>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        /// <returns>Saved entity id</returns>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var context = Dac.Open())
            {
                var language = context.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);

                // A localization is found by gender code and language code. When one exists its
                // description is replaced with the new one before it is saved.
                var exists = context.Query<GenderLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (exists != null)
                    exists.Description = description;

                // A new localization gets a null language when the language code is unknown, and a
                // null entity when the gender code is unknown.
                return exists == null ? context.Save(new GenderLocalization
                {
                    Description = description,
                    Language = language,
                    LocalizedEntity = FindByCode(code)
                }) :
                    context.Save(exists);
            }
        }

        /// <summary>
        /// Deletes Gender type from the sync process.
        /// </summary>
        /// <param name="code">Gender code.</param>
        public void DeleteFromSync(string code)
        {
            using (var context = Dac.Open())
            {
                // A missing code is ignored, so repeating the delete during sync does nothing
                // more.
                var gender = FindByCode(code);

                if (gender != null)
                    context.Delete(gender);
            }
        }

        /// <summary>
        /// Deletes Gender type localization from the sync process.
        /// </summary>
        /// <param name="code">Gender code.</param>
        /// <param name="threeLetterLanguageCode">Three letter language code.</param>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var context = Dac.Open())
            {
                // Only the localization for this language is removed; the gender and its other
                // languages stay.
                var localization = context.Query<GenderLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);

                if (localization != null)
                {
                    context.Delete(localization);
                }
            }
        }

        #endregion public
    }
}
