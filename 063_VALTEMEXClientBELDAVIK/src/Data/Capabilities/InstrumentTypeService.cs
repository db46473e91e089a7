/*
 * Reads instrument types together with a description localized for a three-letter language code,
 * and creates, updates or deletes instrument types and their localizations. Each read loads the
 * type first and then queries its InstrumentTypeLocalization rows, which GetLocalizedDescription
 * reduces to a single Description set on the returned entity. Creates and updates go through
 * stored procedures called with ExecuteScalar, and deletes look rows up by code, plus a language
 * code for localizations. Each method opens and disposes its own session.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class InstrumentTypeService : Contracts.Capabilities.IInstrumentTypeService
    {
        readonly IDataAccessComponent _dac;

        public InstrumentTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IInstrumentType> GetAllInstrumentTypes(string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // Types are loaded first because the localization lookup below needs each one's
                // Id.
                var instruments = session.Query<InstrumentType>().ToList();
                // Runs a separate localization query for each type, so n types cost n + 1 queries.
                foreach (var InstrumentType in instruments)
                {
                    // The localization rows are materialized and cast to ILocalization before
                    // GetLocalizedDescription chooses a description for the requested language.
                    InstrumentType.Description = session.Query<InstrumentTypeLocalization>()
                                                        .Where(x => x.InstrumentType.Id == InstrumentType.Id).ToList()
                                                        .Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);
                }
                return instruments.Cast<IInstrumentType>().ToList();
            }
        }

        public IInstrumentType GetInstrumentType(Identifier<IInstrumentType> id, string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                var InstrumentType = session.Read<InstrumentType>(id.Id);
                // The same localization lookup as in GetAllInstrumentTypes, done here for a single
                // type.
                InstrumentType.Description = session.Query<InstrumentTypeLocalization>()
                                                    .Where(x => x.InstrumentType.Id == InstrumentType.Id).ToList()
                                                    .Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);
                return InstrumentType;
            }
        }

        public IInstrumentType GetInstrumentTypeByCode(string code, string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // FirstOrDefault returns null for an unknown code, and that null is returned
                // without a description lookup.
                var InstrumentType = session.Query<InstrumentType>().FirstOrDefault(x => x.Code == code);
                if (InstrumentType == null)
                    return null;
                InstrumentType.Description = session.Query<InstrumentTypeLocalization>()
                                                    .Where(x => x.InstrumentType.Id == InstrumentType.Id).ToList()
                                                    .Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);
                return InstrumentType;
            }
        }

        /// <remarks>
        /// The same procedure is call for Master data download in WCF service
        /// In case of any parameter change/add or delete , please update in procedure
        /// </remarks>
        public long AddUpdateInstrumentTypeDownload(string code)
        {
            using (var session = _dac.Open())
            {
                // Code is the only parameter the procedure gets, so the returned id is chosen by
                // code alone.
                var download = new List<IParameter>
                {
                    session.GetParameter("Code", code)
                };
                return ((IDataExecuter)session).ExecuteScalar<long>("AddUpdateInstrumentTypeDownload", download, true);
            }
        }

        /// <remarks>
        /// The same procedure is call for Master data download in WCF service
        /// In case of any parameter change/add or delete , please update in procedure
        /// </remarks>
        public long AddUpdateInstrumentTypeLocalizationDownload(System.Tuple<string, string, string> download)
        {
            using (var session = _dac.Open())
            {
                // The tuple is read by position: Item1 is the language code, Item2 the
                // description, and Item3 the instrument type code.
                var downloadParam = new List<IParameter>
                {
                    session.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    session.GetParameter("Description", download.Item2),
                    session.GetParameter("InstrumentTypeCode", download.Item3)
                };
                return ((IDataExecuter)session).ExecuteScalar<long>("AddUpdateInstrumentTypeLocalizationDownload", downloadParam, true);
            }
        }

        public void DeleteInstrumentType(string code)
        {
            using (var session = _dac.Open())
            {
                // SingleOrDefault throws if more than one type has this code instead of deleting
                // any of them.
                var InstrumentTypes = session.Query<InstrumentType>()
                                             .Where(m => m.Code == code)
                                             .SingleOrDefault();
                // An unknown code does nothing and raises no error.
                if (InstrumentTypes != null)
                {
                    session.Delete(InstrumentTypes);
                }
            }
        }

        public void DeleteInstrumentTypeLocalization(string code, string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // A localization row is identified by its type's code together with the language's
                // three-letter code, and more than one match makes SingleOrDefault throw. If no
                // row matches, nothing is deleted.
                var InstrumentTypes = session.Query<InstrumentTypeLocalization>()
                                             .Where(m => m.InstrumentType.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode)
                                             .SingleOrDefault();
                if (InstrumentTypes != null)
                {
                    session.Delete(InstrumentTypes);
                }
            }
        }
    }
}
