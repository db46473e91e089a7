/*
 * Serves assignment types with a description chosen for a requested three-letter language, stores
 * types and their per-language text downloaded from a server, and deletes them. Each method opens
 * and disposes its own session from _dac, so nothing is shared between calls. Reads load the type
 * entities first, then query the AssignmentTypeLocalization rows that point at each type and pass
 * them to Utility.GetLocalizedDescription to fill Description. Types and their localizations are
 * written by separate named scalar commands, and a localization names its type by code rather than
 * by id.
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
    internal class AssignmentTypeService : IAssignmentTypeService
    {
        #region Constructor

        private readonly IDataAccessComponent _dac;

        public AssignmentTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion Constructor

        #region Public

        /// <summary>
        /// Gets the assignment types.
        /// </summary>
        /// <param name="threeLetterLanguageCode">3 letter language code</param>
        public IList<IAssignmentType> GetAllAssignmentTypes(string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // The list is materialized first so the loop below can run its own localization
                // query for each type. For n types this costs n + 1 queries, so 20 types issue 21.
                var ats = da.Query<AssignmentType>().ToList();
                foreach (var assignmentType in ats)
                {
                    // Description is overwritten on the loaded entity itself, so each returned
                    // object carries the text picked for threeLetterLanguageCode.
                    assignmentType.Description = Utility.GetLocalizedDescription(da.Query<AssignmentTypeLocalization>().Where(x => x.AssignmentType.Id == assignmentType.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }
                return ats.ToList<IAssignmentType>();
            }
        }

        /// <summary>
        /// Gets the assignment type by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="threeLetterLanguageCode">3 letter language code</param>
        public IAssignmentType GetAssignmentType(Identifier<IAssignmentType> id, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                var at = da.Read<AssignmentType>(id.Id);
                // Applies the same localization lookup as GetAllAssignmentTypes to the single type
                // that Read returned.
                at.Description = Utility.GetLocalizedDescription(da.Query<AssignmentTypeLocalization>().Where(x => x.AssignmentType.Id == at.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return at;
            }
        }

        /// <summary>
        /// Gets the assignment type by code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="threeLetterLanguageCode">3 letter language code</param>
        public IAssignmentType GetAssignmentTypeByCode(string code, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {

                // FirstOrDefault takes the first match if several types share a code, whereas the
                // delete methods use SingleOrDefault and would throw in that case.
                var at = da.Query<AssignmentType>().FirstOrDefault(x => x.Code == code);
                // An unknown code returns null before any localization query is made.
                if (at == null)
                    return null;
                at.Description = Utility.GetLocalizedDescription(da.Query<AssignmentTypeLocalization>().Where(x => x.AssignmentType.Id == at.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return at;
            }
        }

        /// <summary>
        /// Add or update an assignment type downloaded from server
        /// </summary>
        /// <param name="code">The code.</param>
        public long AddUpdateAssignmentTypeDownload(string code)
        {
            using (var da = _dac.Open())
            {
                //create
                var parms = new List<IParameter>
                            {
                                da.GetParameter("Code", code)                                
                            };
                // Only the code is sent. Descriptions for this type arrive separately through
                // AddUpdateAssignmentTypeLocalizationDownload.
                return da.ExecuteScalar<long>("AddUpdateAssignmentTypeDownload", parms, true);
            }
        }

        /// <summary>
        /// Add or update an assignment type localization downloaded from server
        /// </summary>
        /// <param name="download">The download.</param>
        public long AddUpdateAssignmentTypeLocalizationDownload(System.Tuple<string, string, string> download)
        {
            using (var da = _dac.Open())
            {
                //create
                var parms = new List<IParameter>
                            {
                                da.GetParameter("ThreeLetterLanguageCode", download.Item1),
                                da.GetParameter("Description", download.Item2),
                                da.GetParameter("AssignmentTypeCode", download.Item3)
                            };
                // Tuple order matters: Item1 is the language code, Item2 is the description and
                // Item3 is the code of the owning assignment type.
                return da.ExecuteScalar<long>("AddUpdateAssignmentTypeLocalizationDownload", parms, true);
            }
        }


        public void DeleteAssignmentType(string code)
        {
            using (var da = _dac.Open())
            {
                var at = da.Query<AssignmentType>().Where(m => m.Code == code).SingleOrDefault();
                if (at != null)
                {
                    // Localizations are removed before their parent type, so none is left
                    // referring to a deleted type.
                    foreach (var atl in da.Query<AssignmentTypeLocalization>().Where(l => l.AssignmentType.Id == at.Id))
                    {
                        da.Delete(atl);
                    }
                    da.Delete(at);
                }
            }
        }

        public void DeleteAssignmentTypeLocalization(string code, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // Matches on both the type code and the language code through navigation
                // properties. When nothing matches, nothing is deleted.
                var al = da.Query<AssignmentTypeLocalization>().Where(m => m.AssignmentType.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
                if (al != null)
                    da.Delete(al);
            }
        }

        #endregion Public
    }
}
