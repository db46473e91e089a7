/*
 * Reads and maintains break/fix repair records and their localization rows, opening a separate
 * session from the injected data access component for each call. Lookups by id, by code or over
 * all repairs replace each entity's Description with the text the shared helper picks from that
 * repair's localizations for the requested three-letter language code. Download methods forward a
 * code, or a language, description and repair code, to named scalar commands and return their long
 * value. Deletion by code removes a repair's localizations first and then the repair, or removes a
 * single localization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class BreakFixRepairService : IBreakFixRepairService
    {
        private readonly IDataAccessComponent _dac;
        public BreakFixRepairService(IDataAccessComponent dac) { _dac = dac; }

        public IList<IBreakFixRepair> GetAllBreakFixRepairs(string threeLetterLanguageCode)
        {
            using (var db = _dac.Open())
            {
                var breakFixRepairsQuery = db.Query<BreakFixRepair>()
                    .ToList();

                // Each repair triggers one extra query for its own localization rows, so the
                // number of queries grows with the number of repairs.
                foreach (BreakFixRepair breakFixRepair in breakFixRepairsQuery)
                {
                    breakFixRepair.Description =
                        VALTEMEX.Client.BELDAVIK.Data.Common.Utility.GetLocalizedDescription(
                            db.Query<BreakFixRepairLocalization>()
                                .Where(x => x.BreakFixRepair.Id == breakFixRepair.Id)
                                .ToList()
                                .Cast<ILocalization>()
                                .ToList(), threeLetterLanguageCode);

                }
               
                // The list is copied and each entity is cast to the IBreakFixRepair contract
                // before the session is disposed.
                return breakFixRepairsQuery.ToList().Cast<IBreakFixRepair>().ToList();
            }

        }

        public IBreakFixRepair GetBreakFixRepair(Identifier<IBreakFixRepair> id, string threeLetterLanguageCode)
        {
            using (var db = _dac.Open())
            {
                // The entity is read directly by the identifier's Id value, and its Description is
                // then replaced in the same way as in the list method.
                var breakFixRepair = db.Read<BreakFixRepair>(id.Id);

                breakFixRepair.Description =
                    VALTEMEX.Client.BELDAVIK.Data.Common.Utility.GetLocalizedDescription(
                        db.Query<BreakFixRepairLocalization>()
                            .Where(x => x.BreakFixRepair.Id == breakFixRepair.Id)
                            .ToList()
                            .Cast<ILocalization>().ToList(), threeLetterLanguageCode);

                return breakFixRepair;
            }
        }

        public IBreakFixRepair GetBreakFixRepairByCode(string code, string threeLetterLanguageCode)
        {
            using (var db = _dac.Open())
            {
                // Only the first repair with this code is used; an unknown code returns null
                // instead of a repair with a blank Description.
                var breakFixRepair = db.Query<BreakFixRepair>().FirstOrDefault(x => x.Code == code);

                if (breakFixRepair == null)
                {
                    return null;
                }

                breakFixRepair.Description =
                    VALTEMEX.Client.BELDAVIK.Data.Common.Utility.GetLocalizedDescription(
                        db.Query<BreakFixRepairLocalization>()
                            .Where(x => x.BreakFixRepair.Id == breakFixRepair.Id)
                            .ToList()
                            .Cast<ILocalization>().ToList(), threeLetterLanguageCode);

                return breakFixRepair;
            }
        }

        public long AddUpdateBreakFixRepairDownload(string code)
        {
            using (var db = _dac.Open())
            {
                var parameters = new List<IParameter>{
                    db.GetParameter("Code", code)
                };

                return db.ExecuteScalar<long>("AddUpdateBreakFixRepairDownload", parameters, true);
            }
        }

        public long AddUpdateBreakFixRepairLocalizationDownload(Tuple<string, string, string> download)
        {
            using (var db = _dac.Open())
            {
                // Tuple positions map to parameters in order: Item1 to ThreeLetterLanguageCode,
                // Item2 to Description and Item3 to BreakFixRepairCode.
                var parameters = new List<IParameter>{
                    db.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    db.GetParameter("Description", download.Item2),
                    db.GetParameter("BreakFixRepairCode", download.Item3)
                };

                return db.ExecuteScalar<long>("AddUpdateBreakFixRepairLocalizationDownload", parameters, true);
            }
        }

        public void DeleteBreakFixRepair(string code)
        {
            using (var db = _dac.Open())
            {
                // Unlike the lookup by code, SingleOrDefault throws when two repairs share the
                // code; when none matches, nothing is deleted.
                var item = db.Query<BreakFixRepair>().Where(m => m.Code == code).SingleOrDefault();

                if (item != null)
                {
                    // The repair's localizations are removed one by one before the repair itself,
                    // so no localization outlives its repair.
                    foreach (var breakFixRepairLocalization in db.Query<BreakFixRepairLocalization>().Where(
                        l => l.BreakFixRepair.Id == item.Id))
                    {
                        db.Delete(breakFixRepairLocalization);
                    }

                    db.Delete(item);
                }
            }
        }

        public void DeleteBreakFixRepairLocalization(string code, string threeLetterLanguageCode)
        {
            using (var db = _dac.Open())
            {
                // Both conditions must match: the repair's code and the language's three-letter
                // code.
                var breakFixRepairLocalization = db.Query<BreakFixRepairLocalization>().Where(
                    m =>
                    m.BreakFixRepair.Code == code &&
                    m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

                if (breakFixRepairLocalization != null)
                {
                    db.Delete(breakFixRepairLocalization);
                }
            }
        }
    }
}
