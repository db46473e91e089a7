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
    /// Contact function service class.
    /// </summary>
    internal class ContactFunctionService : ReadOnlyEntityService<IContactFunction>, IContactFunctionService
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactFunctionService"/> class.
        /// </summary>
        /// <param name="dac">Data Access Component.</param>
        public ContactFunctionService(IDataAccessComponent dac) : base(dac)
        {
        }

        #endregion ctor

        #region public

        /// <summary>
        /// Finds contact function by code.
        /// </summary>
        /// <param name="code">The code of contact function.</param>
        /// <returns>Contact function.</returns>
        public IContactFunction FindByCode(string code)
        {
            // Returns null when no contact function has this code; the sync methods below use this
            // to choose between insert and update.
            using (var context = Dac.Open())
                return context.Query<ContactFunction>().Where(m => m.Code == code).FirstOrDefault();
        }

        /// <summary>
        /// Gets descriptions for contact function by language
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        /// <returns>Contact functions with description by language.</returns>
        public IEnumerable<IContactFunction> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var context = Dac.Open())
            {
                // Each function gets one extra localization query. Descriptions are set on the
                // loaded entities before they are returned.
                var functions = context.Query<ContactFunction>().ToList();
                foreach (var func in functions)
                {
                    func.Description = context.Query<ContactFunctionLocalization>().Where(x => x.LocalizedEntity.Id == func.Id).GetLocalizedDescription(threeLetterLanguageCode);
                }

                return functions.ToList();
            }
        }

        /// <summary>
        /// Adds/updates contact function from the sync process.
        /// </summary>
        /// <param name="code">Contact function code.</param>
        /// <returns>Saved entity id</returns>
        public long AddUpdateFromSync(string code)
        {
            using (var context = Dac.Open())
            {
                // FindByCode opens a separate context, so the found function is saved through a
                // different context from the one that loaded it.
                var function = FindByCode(code) ?? new ContactFunction { Code = code };

                return context.Save(function);
            }
        }

        /// <summary>
        /// Adds/updates contact function localization from the sync process.
        /// </summary>
        /// <param name="code">Contact function code.</param>
        /// <param name="description">Contact function localization description.</param>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        /// <returns>Saved entity id</returns>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var context = Dac.Open())
            {
                var language = context.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);

                // A localization is matched by function code and language code. An existing match
                // gets the new description copied onto it before it is saved.
                var exists = context.Query<ContactFunctionLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (exists != null)
                    exists.Description = description;

                // For a new localization, Language is null if the language code is not stored
                // locally, and LocalizedEntity is null if the function code is unknown.
                return exists == null ? context.Save(new ContactFunctionLocalization
                {
                    Description = description,
                    Language = language,
                    LocalizedEntity = FindByCode(code)
                }) :
                    context.Save(exists);
            }
        }

        /// <summary>
        /// Deletes contact function from the sync process.
        /// </summary>
        /// <param name="code">Contact function code.</param>
        public void DeleteFromSync(string code)
        {
            using (var context = Dac.Open())
            {
                // An unknown code is skipped, so deleting twice during sync does nothing more.
                var function = FindByCode(code);

                if (function != null)
                    context.Delete(function);
            }
        }

        /// <summary>
        /// Deletes contact function localization from the sync process.
        /// </summary>
        /// <param name="code">Contact function code.</param>
        /// <param name="threeLetterLanguageCode">Three letter language code.</param>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var context = Dac.Open())
            {
                // Removes only the localization for this language; the function and its other
                // languages are left in place.
                var localization = context.Query<ContactFunctionLocalization>().Where(x => x.LocalizedEntity.Code == code).FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);

                if (localization != null)
                {
                    context.Delete(localization);
                }
            }
        }

        #endregion public
    }
}
