/*
 * Reads and writes dimensioner types and their localizations. Lookups go through LINQ queries on
 * the DimensionerType and DimensionerTypeLocalization entities, while downloaded data is written
 * by passing named parameters to database routines whose long result is returned.
 * GetDimensionerType combines both entities, filling the type's Description from its localizations
 * for a requested language. Every method opens and disposes its own session, so no state is shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class DimensionerTypeService : IDimensionerTypeService
    {
        private readonly IDataAccessComponent _dac;

        public DimensionerTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IEnumerable<IDimensionerType> GetAllDimensionerType()
        {
            using (var access = _dac.Open())
            {
                // The query is materialised before the session is disposed on return, so enumeration
                // does not depend on the session.
                return access.Query<DimensionerType>().Select(dt => dt).ToList();
            }
        }

        /// <summary>
        /// Returns null when no type matches; if several share the name, the first one the database
        /// returns is used.
        /// </summary>
        public IDimensionerType GetDimensionerTypeByType(string type)
        {
            using (var access = _dac.Open())
            {
                return access.Query<DimensionerType>().Where(dt => dt.Type == type).FirstOrDefault();
            }
        }

        /// <summary>
        /// Passes the type name as the single "Type" parameter and returns the long scalar the
        /// named routine yields, without loading any entities.
        /// </summary>
        public long AddUpdateDimensionerTypeDownload(string type)
        {
            using (var access = _dac.Open())
            {
                var parameters = new List<IParameter>
                                 {
                                     access.GetParameter("Type", type),
                                 };

                return access.ExecuteScalar<long>("AddUpdateDimensionerTypeDownload", parameters);
            }
        }

        /// <summary>
        /// The tuple is read by position: Item1 is the three-letter language code, Item2 the
        /// description and Item3 the dimensioner type name.
        /// </summary>
        public long AddUpdateDimensionerTypeLocalizationDownload(Tuple<string, string, string> download)
        {
            using (var access = _dac.Open())
            {
                var parameters = new List<IParameter>
                                 {
                                     access.GetParameter("ThreeLetterLanguageCode", download.Item1),
                                     access.GetParameter("Description", download.Item2),
                                     access.GetParameter("DimensionerTypeType", download.Item3)
                                 };

                return access.ExecuteScalar<long>("AddUpdateDimensionerTypeLocalizationDownload", parameters);
            }
        }

        public IDimensionerType GetDimensionerType(long id, string threeLetterLanguageCode)
        {
            using (var access = _dac.Open())
            {
                var dimensionerType = access.Read<DimensionerType>(id);
                // Loads every localization of this type, hands them as ILocalization to the shared
                // utility together with the language code, and stores the chosen text on the
                // entity it returns; the change is made on the loaded object only and is not saved
                // here.
                dimensionerType.Description = Common.Utility.GetLocalizedDescription(access.Query<DimensionerTypeLocalization>().Where(x => x.DimensionerType.Id == dimensionerType.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return dimensionerType;
            }
        }

        public void DeleteDimensionerType(string type)
        {
            using (var access = _dac.Open())
            {
                // SingleOrDefault throws if more than one row has this type; when none matches,
                // nothing is deleted and no error is raised.
                var dimensionerType = access.Query<DimensionerType>().Where(m => m.Type == type).SingleOrDefault();
                if (dimensionerType != null)
                {
                    access.Delete(dimensionerType);
                }
            }
        }

        public void DeleteDimensionerTypeLocalization(string type, string threeLetterLanguageCode)
        {
            using (var access = _dac.Open())
            {
                var dimensionerTypeLocalization = access.Query<DimensionerTypeLocalization>().Where(m => m.DimensionerType.Type == type && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
                if (dimensionerTypeLocalization != null)
                {
                    access.Delete(dimensionerTypeLocalization);
                }
            }
        }
    }
}
