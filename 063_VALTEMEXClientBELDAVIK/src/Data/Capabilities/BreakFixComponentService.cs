/*
 * Reads and maintains break/fix component records and their per-language localization rows through
 * a data access component given at construction. Every method opens its own session and disposes
 * it when its using block ends. The read methods load components, then fill each Description from
 * that component's localization rows and the caller's three-letter language code. The download
 * methods pass values to named scalar commands and return the long result, and the delete methods
 * remove either a component with its localizations or one localization.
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
    internal class BreakFixComponentService : IBreakFixComponentService
    {
        /// <summary>
        /// Session factory; it is only used to open a fresh session inside each method.
        /// </summary>
        private readonly IDataAccessComponent _dac;
        public BreakFixComponentService(IDataAccessComponent dac) { _dac = dac; }

        public IList<IBreakFixComponent> GetAllBreakFixComponents(string threeLetterLanguageCode)
        {
            using (var db = _dac.Open())
            {
                // The components are materialized into a list before the loop, so the loop works
                // on loaded objects while each iteration runs its own localization query on the
                // same session.
                var breakFixComponentsQuery = db.Query<BreakFixComponent>()
                    .ToList();

                foreach (BreakFixComponent breakFixComponent in breakFixComponentsQuery)
                {
                    // Description is overwritten on the loaded entity itself: the helper receives
                    // every localization row for this component id, cast to ILocalization,
                    // together with the requested language code.
                    breakFixComponent.Description =
                        VALTEMEX.Client.BELDAVIK.Data.Common.Utility.GetLocalizedDescription(
                            db.Query<BreakFixComponentLocalization>()
                                .Where(x => x.BreakFixComponent.Id == breakFixComponent.Id)
                                .ToList()
                                .Cast<ILocalization>()
                                .ToList(), threeLetterLanguageCode);

                }
               
                return breakFixComponentsQuery.ToList().Cast<IBreakFixComponent>().ToList();
            }

        }

        public IBreakFixComponent GetBreakFixComponent(Identifier<IBreakFixComponent> id, string threeLetterLanguageCode)
        {
            using (var db = _dac.Open())
            {
                var breakFixComponent = db.Read<BreakFixComponent>(id.Id);

                breakFixComponent.Description =
                    VALTEMEX.Client.BELDAVIK.Data.Common.Utility.GetLocalizedDescription(
                        db.Query<BreakFixComponentLocalization>()
                            .Where(x => x.BreakFixComponent.Id == breakFixComponent.Id)
                            .ToList()
                            .Cast<ILocalization>().ToList(), threeLetterLanguageCode);

                return breakFixComponent;
            }
        }

        public IBreakFixComponent GetBreakFixComponentByCode(string code, string threeLetterLanguageCode)
        {
            using (var db = _dac.Open())
            {
                // FirstOrDefault takes the first component with a matching code, or null when
                // there is none, and the next check returns that null without any localization
                // lookup.
                var breakFixComponent = db.Query<BreakFixComponent>().FirstOrDefault(x => x.Code == code);

                if (breakFixComponent == null)
                {
                    return null;
                }

                breakFixComponent.Description =
                    VALTEMEX.Client.BELDAVIK.Data.Common.Utility.GetLocalizedDescription(
                        db.Query<BreakFixComponentLocalization>()
                            .Where(x => x.BreakFixComponent.Id == breakFixComponent.Id)
                            .ToList()
                            .Cast<ILocalization>().ToList(), threeLetterLanguageCode);

                return breakFixComponent;
            }
        }

        public long AddUpdateBreakFixComponentDownload(string code)
        {
            using (var db = _dac.Open())
            {
                var parameters = new List<IParameter>{
                    db.GetParameter("Code", code)
                };

                return db.ExecuteScalar<long>("AddUpdateBreakFixComponentDownload", parameters, true);
            }
        }

        public long AddUpdateBreakFixComponentLocalizationDownload(Tuple<string, string, string> download)
        {
            using (var db = _dac.Open())
            {
                // The tuple is positional: Item1 is the language code, Item2 the description and
                // Item3 the component code, so ("ENG", "Hinge", "C01") sends
                // ThreeLetterLanguageCode=ENG, Description=Hinge, BreakFixComponentCode=C01.
                var parameters = new List<IParameter>{
                    db.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    db.GetParameter("Description", download.Item2),
                    db.GetParameter("BreakFixComponentCode", download.Item3)
                };

                return db.ExecuteScalar<long>("AddUpdateBreakFixComponentLocalizationDownload", parameters, true);
            }
        }

        public void DeleteBreakFixComponent(string code)
        {
            using (var db = _dac.Open())
            {
                // SingleOrDefault yields null for an unknown code, which makes the delete a no-op,
                // and throws if more than one component shares the code.
                var bfc = db.Query<BreakFixComponent>().Where(m => m.Code == code).SingleOrDefault();

                if (bfc != null)
                {
                    // Localization rows are deleted before their parent, so none is left referring
                    // to a component that no longer exists.
                    foreach (var breakFixComponentLocalization in db.Query<BreakFixComponentLocalization>().Where(
                        l => l.BreakFixComponent.Id == bfc.Id))
                    {
                        db.Delete(breakFixComponentLocalization);
                    }

                    db.Delete(bfc);
                }
            }
        }

        public void DeleteBreakFixComponentLocalization(string code, string threeLetterLanguageCode)
        {
            using (var db = _dac.Open())
            {
                // The localization is matched through its component's code and its language's
                // three-letter code; a pair that is not found is ignored.
                var bfcl = db.Query<BreakFixComponentLocalization>().Where(
                    m =>
                    m.BreakFixComponent.Code == code &&
                    m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

                if (bfcl != null)
                {
                    db.Delete(bfcl);
                }
            }
        }
    }
}
