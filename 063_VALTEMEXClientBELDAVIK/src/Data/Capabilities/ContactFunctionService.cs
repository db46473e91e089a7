/*
 * Reads and syncs contact function records and their per-language descriptions. The Code value is
 * the key for both the functions and their ContactFunctionLocalization rows when the sync methods
 * insert, update or delete them. Each method opens its own session from the inherited Dac and
 * disposes it before returning. FindByCode is reused inside the add and delete paths, so those
 * calls open a second session for the lookup next to the session that does the write.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using ContactFunction = VALTEMEX.Client.BELDAVIK.Data.Entities.ContactFunction;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ContactFunctionService : ReadOnlyEntityService<IContactFunction>, IContactFunctionService
    {
        public ContactFunctionService(IDataAccessComponent dac)
            : base(dac)
        {
        }

        public IContactFunction FindByCode(string code)
        {
            using (IDataAccess da = Dac.Open())
            {
                // Returns the first row with this code, or null when none has it.
                ContactFunction t = da.Query<ContactFunction>().Where(m => m.Code == code).FirstOrDefault();

                return t;
            }
        }

        public IEnumerable<IContactFunction> FindByLanguage(string threeLetterLanguageCode)
        {
            using (IDataAccess da = Dac.Open())
            {
                // Loads every contact function, then runs one extra localization query per
                // function, filtered by that function's Id.
                List<ContactFunction> t = da.Query<ContactFunction>().ToList();
                foreach (var type in t)
                {
                    // Description is set to the text GetLocalizedDescription picks for the given
                    // three-letter code. The entities are returned carrying it, and this method
                    // never saves them.
                    type.Description =
                        da.Query<ContactFunctionLocalization>()
                            .Where(x => x.LocalizedEntity.Id == type.Id)
                            .GetLocalizedDescription(threeLetterLanguageCode);
                }

                return t.ToList();
            }
        }

        public long AddUpdateFromSync(string code)
        {
            using (IDataAccess da = Dac.Open())
            {
                // When the code is already known, the existing row is saved again. Otherwise a new
                // entity holding only the code is saved, and the long that Save yields is
                // returned.
                IContactFunction t = this.FindByCode(code) ?? new ContactFunction { Code = code };

                return da.Save(t);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (IDataAccess da = Dac.Open())
            {
                // The Language is only used when a new localization is created. An existing row
                // matched by code and language keeps its Language and gets only the new
                // description.
                Language l = da.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                ContactFunctionLocalization local =
                    da.Query<ContactFunctionLocalization>()
                        .Where(x => x.LocalizedEntity.Code == code)
                        .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);

                if (local == null)
                {
                    // The new row is linked through FindByCode, so if no function has this code
                    // yet, LocalizedEntity is null.
                    return da.Save(new ContactFunctionLocalization { Description = description, Language = l, LocalizedEntity = FindByCode(code) });
                }
                local.Description = description;
                return da.Save(local);
            }
        }

        public void DeleteFromSync(string code)
        {
            using (IDataAccess da = Dac.Open())
            {
                // Unknown codes are ignored without error. Localization rows for the code are left
                // alone here; DeleteLocalizationFromSync removes them one language at a time.
                IContactFunction type = this.FindByCode(code);

                if (type != null)
                {
                    da.Delete(type);
                }
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (IDataAccess da = Dac.Open())
            {
                var local =
                    da.Query<ContactFunctionLocalization>()
                        .Where(x => x.LocalizedEntity.Code == code)
                        .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // A missing code or language pair is ignored, as in DeleteFromSync.
                if (local != null)
                {
                    da.Delete(local);
                }
            }
        }
    }
}
