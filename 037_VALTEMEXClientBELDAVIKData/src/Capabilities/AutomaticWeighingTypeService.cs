using System;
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
    /// <summary>
    /// Catalogue service for automatic weighing types; each call opens its own data access scope
    /// and disposes it before returning, so returned entities are detached from that scope.
    /// </summary>
    class AutomaticWeighingTypeService : IAutomaticWeighingTypeService
    {
        #region Private Members
        private readonly IDataAccessComponent _dac;
        #endregion // Private Members

        #region Constructor
        public AutomaticWeighingTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        #endregion // Constructor

        #region Public Methods
        /// <summary>
        /// Get all of the Automatic Weighing Types
        /// </summary>
        /// <returns>List of all of the Automatic Weighing Types</returns>
        public IList<IAutomaticWeighingType> GetAllAutomaticWeighingTypes(string threeLetterLanguageCode)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Localizations are then queried once per type, so a catalogue of N types costs N
                // + 1 queries within the same scope.
                List<AutomaticWeighingType> types = dataAccess.Query<AutomaticWeighingType>().ToList();
                foreach (AutomaticWeighingType type in types)
                {
                    // Description is overwritten on the loaded entity with the text Utility picks
                    // for the requested language; the localization list passed in may be empty
                    // when a type has no translations.
                    type.Description = Utility.GetLocalizedDescription(dataAccess.Query<AutomaticWeighingTypeLocalization>().Where(x => x.AutomaticWeighingType.Id == type.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }

                // Returns a new list typed to the interface; the entities are the same objects
                // whose Description was just set.
                return types.ToList<IAutomaticWeighingType>().ToList();
            }
        }
        /// <summary>
        /// Get an Automatic Weighing Type by its id
        /// </summary>
        /// <param name="id">Identifier for the type</param>
        /// <returns>The Automatic Weighing Type</returns>
        public IAutomaticWeighingType GetAutomaticWeighingType(Identifier<IAutomaticWeighingType> id, string threeLetterLanguageCode)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // The Description assignment below reads type.Id straight after Read, so it
                // assumes Read returns an entity for the given id.
                AutomaticWeighingType type = dataAccess.Read<AutomaticWeighingType>(id.Id);
                type.Description = Utility.GetLocalizedDescription(dataAccess.Query<AutomaticWeighingTypeLocalization>().Where(x => x.AutomaticWeighingType.Id == type.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return type;
            }
        }
        /// <summary>
        /// Get automatic weighing type by automatic weighing code
        /// </summary>
        /// <param name="code">Automatic weighing type code</param>
        /// <returns>Automatic weighing type</returns>
        public IAutomaticWeighingType GetAutomaticWeighingTypeByCode(string code, string threeLetterLanguageCode)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Returns null when no type has this code; FirstOrDefault takes the first match if
                // several share the code.
                AutomaticWeighingType type = dataAccess.Query<AutomaticWeighingType>().FirstOrDefault(x => x.Code == code);
                if (type != null)
                {
                    // Localization lookup is skipped for a missing type so that null is returned
                    // without touching it.
                    type.Description = Utility.GetLocalizedDescription(dataAccess.Query<AutomaticWeighingTypeLocalization>().Where(x => x.AutomaticWeighingType.Id == type.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }
                return type;
            }
        }

        /// <summary>
        /// Add/update an automatic weighing type download
        /// </summary>
        /// <param name="code">Automatic weighing type code</param>
        /// <returns>RecId of download row</returns>
        public long AddUpdateAutomaticWeighingTypeDownload(string code)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // The parameter name must match the stored procedure's parameter.
                List<IParameter> paramList = new List<IParameter>
                {
                    dataAccess.GetParameter("Code", code),
                };

                // The stored procedure decides whether to add or update; its scalar result is read
                // as a long record id.
                return dataAccess.ExecuteScalar<long>("AddUpdateAutomaticWeighingTypeDownload", paramList);
            }
        }

        /// <summary>
        /// Add/update an automatic weighing type localization download
        /// </summary>
        /// <param name="download">Download to be added/updated containing Item1: three letter language code; Item2: translated description; Item3: automatic weighing type code</param>
        /// <returns>RecId of download row</returns>
        public long AddUpdateAutomaticWeighingTypeLocalizationDownload(Tuple<string, string, string> download)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Tuple items map by position: Item1 language, Item2 description, Item3 type code,
                // matching the procedure's named parameters.
                List<IParameter> paramList = new List<IParameter>
                {
                    dataAccess.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    dataAccess.GetParameter("Description", download.Item2),
                    dataAccess.GetParameter("AutomaticWeighingTypeCode", download.Item3)
                };

                return dataAccess.ExecuteScalar<long>("AddUpdateAutomaticWeighingTypeLocalizationDownload", paramList);
            }
        }

        /// <summary>
        /// Delete an automatic weighing type
        /// </summary>
        /// <param name="code">Code of automatic weighing type to delete</param>
        public void DeleteAutomaticWeighingType(string code)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // SingleOrDefault throws if more than one type has this code; when none has it the
                // delete is skipped silently.
                AutomaticWeighingType type = dataAccess.Query<AutomaticWeighingType>().Where(m => m.Code == code).SingleOrDefault();

                if (type != null)
                {
                    dataAccess.Delete<AutomaticWeighingType>(type);
                }
            }
        }

        /// <summary>
        /// Delete an automatic weighing type localization
        /// </summary>
        /// <param name="code">Automatic weighing type code</param>
        /// <param name="threeLetterLanguageCode">Language code of the localization to be deleted</param>
        public void DeleteAutomaticWeighingTypeLocalization(string code, string threeLetterLanguageCode)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // The match needs both the type code and the three-letter language code; more than
                // one match throws, and none makes this a no-op.
                AutomaticWeighingTypeLocalization localization = dataAccess.Query<AutomaticWeighingTypeLocalization>().Where(m => m.AutomaticWeighingType.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

                if (localization != null)
                {
                    dataAccess.Delete<AutomaticWeighingTypeLocalization>(localization);
                }
            }
        }
        #endregion // Public Methods
    }
}
