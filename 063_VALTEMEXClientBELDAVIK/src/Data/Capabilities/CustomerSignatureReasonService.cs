/*
 * Serves customer signature reasons whose Description is replaced by localized text, and applies
 * downloaded reasons, their localizations or their deletion. Each method opens its own IDataAccess
 * from the shared component and disposes it on return. The read methods load the reason entities
 * first. For each reason they query its CustomerSignatureReasonLocalization rows and pass them,
 * with the language code, to Utility.GetLocalizedDescription; the result overwrites Description on
 * the returned instance. Downloads go to the database as named commands with parameters built from
 * the code or tuple. Deletes find rows by reason code and remove the localizations before the
 * reason itself.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class CustomerSignatureReasonService : ICustomerSignatureReasonService
    {
        private readonly IDataAccessComponent _dac;

        public CustomerSignatureReasonService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<ICustomerSignatureReason> GetAllCustomerSignatureReasons(string threeLetterLanguageCode)
        {
            using (IDataAccess db = _dac.Open())
            {
                // The list is read into memory first so each item can be given its description.
                // This runs one localization query per reason, so the number of queries grows with
                // the number of reasons.
                List<CustomerSignatureReason> customerSignatureReasons = db.Query<CustomerSignatureReason>().ToList();
                foreach (var item in customerSignatureReasons)
                {
                    // Description is overwritten on the entity object itself, so the returned
                    // reasons carry the text that Utility.GetLocalizedDescription picks for
                    // threeLetterLanguageCode instead of the stored value.
                    item.Description = Utility.GetLocalizedDescription(db.Query<CustomerSignatureReasonLocalization>().Where(x => x.CustomerSignatureReason.Id == item.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }
                return customerSignatureReasons.Cast<ICustomerSignatureReason>().ToList();
            }
        }

        public ICustomerSignatureReason GetCustomerSignatureReason(Identifier<ICustomerSignatureReason> id, string threeLetterLanguageCode)
        {
            using (IDataAccess db = _dac.Open())
            {
                CustomerSignatureReason customerSignatureReason = db.Read<CustomerSignatureReason>(id.Id);
                customerSignatureReason.Description = Utility.GetLocalizedDescription(db.Query<CustomerSignatureReasonLocalization>().Where(x => x.CustomerSignatureReason.Id == customerSignatureReason.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return customerSignatureReason;
            }
        }

        public ICustomerSignatureReason GetCustomerSignatureReasonByCode(string code, string threeLetterLanguageCode)
        {
            using (IDataAccess db = _dac.Open())
            {
                // FirstOrDefault takes the first match if codes repeat; an unknown code returns
                // null before any localization query is made.
                CustomerSignatureReason customerSignatureReason = db.Query<CustomerSignatureReason>().FirstOrDefault(x => x.Code == code);
                if (customerSignatureReason == null)
                {
                    return null;
                }
                customerSignatureReason.Description = Utility.GetLocalizedDescription(db.Query<CustomerSignatureReasonLocalization>().Where(x => x.CustomerSignatureReason.Id == customerSignatureReason.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return customerSignatureReason;
            }
        }

        public long AddUpdateCustomerSignatureReasonDownload(string code)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Only the code is passed; the returned long is the scalar that the
                // AddUpdateCustomerSignatureReasonDownload command yields.
                List<IParameter> dbParams = new List<IParameter>
                {
                    db.GetParameter("Code", code)
                };
                return db.ExecuteScalar<long>("AddUpdateCustomerSignatureReasonDownload", dbParams, true);
            }
        }

        public long AddUpdateCustomerSignatureReasonLocalizationDownload(System.Tuple<string, string, string> download)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Tuple order matters: Item1 is the language code, Item2 the description and Item3
                // the reason code, matching the parameter names here.
                List<IParameter> dbParams = new List<IParameter>
                {
                    db.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    db.GetParameter("Description", download.Item2),
                    db.GetParameter("CustomerSignatureReasonCode", download.Item3)
                };
                return db.ExecuteScalar<long>("AddUpdateCustomerSignatureReasonLocalizationDownload", dbParams, true);
            }
        }

        public void DeleteCustomerSignatureReason(string code)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Localizations are deleted first so none is left referring to a reason that has
                // been removed; for an unknown code this loop finds nothing.
                foreach (var localization in db.Query<CustomerSignatureReasonLocalization>().Where(l => l.CustomerSignatureReason.Code == code))
                {
                    db.Delete<CustomerSignatureReasonLocalization>(localization);
                }

                // SingleOrDefault returns null for an unknown code and throws if two reasons share
                // the code.
                CustomerSignatureReason reason = db.Query<CustomerSignatureReason>().Where(m => m.Code == code).SingleOrDefault();
                if (reason != null)
                {
                    db.Delete<CustomerSignatureReason>(reason);
                }
            }
        }

        public void DeleteCustomerSignatureReasonLocalization(string code, string threeLetterLanguageCode)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Assumes at most one localization per reason code and language; SingleOrDefault
                // throws when it finds a duplicate.
                CustomerSignatureReasonLocalization reasonLocalization = db.Query<CustomerSignatureReasonLocalization>().Where(m => m.CustomerSignatureReason.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
                // A localization this client never had leaves the table untouched, as an unknown
                // code does for the reason.
                if (reasonLocalization != null)
                {
                    db.Delete<CustomerSignatureReasonLocalization>(reasonLocalization);
                }
            }
        }
    }
}
