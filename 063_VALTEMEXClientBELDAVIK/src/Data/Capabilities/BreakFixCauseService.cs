/*
 * Serves break/fix causes with a description picked for a requested three-letter language, stores
 * causes and their per-language text downloaded from a server, and deletes them. Each method opens
 * and disposes its own session from _dac, so no state is shared between calls. Reads load
 * BreakFixCause entities, then query the BreakFixCauseLocalization rows pointing at each one and
 * hand them to Utility.GetLocalizedDescription to set Description. Causes and localizations are
 * written by separate named scalar commands, and a localization names its cause by code. Deleting
 * a cause removes its localizations first.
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
    internal class BreakFixCauseService : IBreakFixCauseService
    {
        #region Constructor

        private readonly IDataAccessComponent _dac;

        public BreakFixCauseService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion Constructor

        #region Public

        /// <summary>
        /// Gets the break fix causes.
        /// </summary>
        /// <param name="threeLetterLanguageCode">3 letter language code</param>
        public IList<IBreakFixCause> GetAllBreakFixCauses(string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // Materializing the causes up front lets the loop run one localization query per
                // cause, so 10 causes cost 11 queries in total.
                var bfcs = da.Query<BreakFixCause>().ToList();
                foreach (var breakFixCause in bfcs)
                {
                    // Description is replaced on the entity object itself, so callers see the text
                    // chosen for threeLetterLanguageCode.
                    breakFixCause.Description = Utility.GetLocalizedDescription(da.Query<BreakFixCauseLocalization>().Where(x => x.BreakFixCause.Id == breakFixCause.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }
                // ToList<BreakFixCause>() copies the list, and Cast plus ToList then return it
                // typed as the interface.
                return bfcs.ToList<BreakFixCause>().Cast<IBreakFixCause>().ToList();
            }
        }

        /// <summary>
        /// Gets the break fix cause by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="threeLetterLanguageCode">3 letter language code</param>
        public IBreakFixCause GetBreakFixCause(Identifier<IBreakFixCause> id, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                var bfc = da.Read<BreakFixCause>(id.Id);
                // Applies the same per-cause localization query as GetAllBreakFixCauses to the
                // entity that Read returned.
                bfc.Description = Utility.GetLocalizedDescription(da.Query<BreakFixCauseLocalization>().Where(x => x.BreakFixCause.Id == bfc.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return bfc;
            }
        }

        /// <summary>
        /// Gets the break fix cause by code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="threeLetterLanguageCode">3 letter language code</param>
        public IBreakFixCause GetBreakFixCauseByCode(string code, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // FirstOrDefault returns the first cause when several share a code, whereas
                // DeleteBreakFixCause uses SingleOrDefault and would throw for them.
                var bfc = da.Query<BreakFixCause>().FirstOrDefault(x => x.Code == code);
                // An unknown code returns null before any localization is queried.
                if (bfc == null)
                    return null;
                bfc.Description = Utility.GetLocalizedDescription(da.Query<BreakFixCauseLocalization>().Where(x => x.BreakFixCause.Id == bfc.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return bfc;
            }

        }

        /// <summary>
        /// Add or update a break/fix cause downloaded from server
        /// </summary>
        /// <param name="code">The code.</param>
        public long AddUpdateBreakFixCauseDownload(string code)
        {
            using (var da = _dac.Open())
            {
                //create
                var parms = new List<IParameter>
                            {
                                da.GetParameter("Code", code)                                
                            };
                // Only the code is sent. Localized descriptions follow through
                // AddUpdateBreakFixCauseLocalizationDownload.
                return da.ExecuteScalar<long>("AddUpdateBreakFixCauseDownload", parms, true);
            }
        }

        /// <summary>
        /// Add or update a break/fix cause localization downloaded from server
        /// </summary>
        /// <param name="download">The download.</param>
        public long AddUpdateBreakFixCauseLocalizationDownload(System.Tuple<string, string, string> download)
        {
            using (var da = _dac.Open())
            {
                //create
                var parms = new List<IParameter>
                            {
                                da.GetParameter("ThreeLetterLanguageCode", download.Item1),
                                da.GetParameter("Description", download.Item2),
                                da.GetParameter("BreakFixCauseCode", download.Item3)
                            };
                // Tuple order matters: Item1 is the language code, Item2 is the description and
                // Item3 is the code of the owning cause, and each is sent under its own parameter
                // name.
                return da.ExecuteScalar<long>("AddUpdateBreakFixCauseLocalizationDownload", parms, true);
            }
        }

        /// <summary>
        /// Deletes break fix cause with the specified code
        /// </summary>
        public void DeleteBreakFixCause(string code)
        {
            using (var da = _dac.Open())
            {
                // SingleOrDefault gives null for an unknown code, which makes the delete a no-op,
                // and it throws if more than one cause has this code.
                var bfc = da.Query<BreakFixCause>().Where(m => m.Code == code).SingleOrDefault();
                if (bfc != null)
                {
                    // Each localization of the cause is deleted before the cause itself, so none
                    // remains referring to a removed cause.
                    foreach (var atl in da.Query<BreakFixCauseLocalization>().Where(l => l.BreakFixCause.Id == bfc.Id))
                    {
                        da.Delete(atl);
                    }
                    da.Delete(bfc);
                }
            }
        }

        /// <summary>
        /// Deletes the break fix cause localization with the specified code and language code
        /// </summary>
        public void DeleteBreakFixCauseLocalization(string code, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // Both the cause code and the language code must match, through the BreakFixCause
                // and Language navigation properties. A pair with no match deletes nothing.
                var al = da.Query<BreakFixCauseLocalization>().Where(m => m.BreakFixCause.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
                if (al != null)
                    da.Delete(al);
            }
        }
        #endregion Public
    }
}
