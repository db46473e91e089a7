/*
 * Reads legal verification actions and their options through a data access session, filling each
 * entity's Description from its localization rows for a requested three-letter language code. It
 * also writes download data for actions, options and their localizations, and deletes localization
 * rows. Each public method opens its own session from the injected component and disposes it
 * before returning, so no session is shared between calls. The read methods query the localization
 * table once per returned entity and pass those rows to Utility.GetLocalizedDescription to choose
 * the text. The download methods pass tuple values to named scalar database commands that return a
 * long.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using NHibernate;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class LegalVerificationActionService : ILegalVerificationActionService
    {
        /// <summary>
        /// Source of data access sessions; every method opens a new one and disposes it at the end
        /// of its using block.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public LegalVerificationActionService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<ILegalVerificationAction> GetAllILegalVerificationActions(string threeLetterLanguageCode)
        {
            IList<ILegalVerificationAction> actions;
            using (var da = _dac.Open())
            {
                // Loads every action first, then runs one localization query per action, so the
                // number of queries grows with the number of rows.
                var lvas = da.Query<LegalVerificationAction>().ToList();
                foreach (var legalVerification in lvas)
                {
                    // Description is assigned onto the loaded entity; the localization rows are
                    // cast to ILocalization, which throws InvalidCastException if that entity type
                    // does not implement it.
                    legalVerification.Description = Utility.GetLocalizedDescription(da.Query<LegalVerificationActionLocalization>().Where(x => x.LegalVerificationAction.Id == legalVerification.Id)
                        .ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }
                // Built before the session closes; the returned objects are the same entities
                // loaded above, cast to the interface.
                actions = lvas.ToList().Cast<ILegalVerificationAction>().ToList();
            }
            return actions;
        }

        public ILegalVerificationAction GetLegalVerificationAction(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // The entity is read by the raw value inside the identifier, and the localization
                // filter below uses the Id of the entity that was read.
                var lvas = da.Read<LegalVerificationAction>(id.Id);
                lvas.Description = Utility.GetLocalizedDescription(da.Query<LegalVerificationActionLocalization>().Where(x => x.LegalVerificationAction.Id == lvas.Id)
                    .ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                return lvas;
            }
        }

        /// <summary>
        /// Item1 of the one-element tuple is sent as the Name parameter; the long returned by the
        /// named command is passed back unchanged.
        /// </summary>
        public long AddUpdateLegalVerificationActionDownload(Tuple<string> download)
        {
            using (var da = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    da.GetParameter("Name", download.Item1)
                };
                return da.ExecuteScalar<long>("AddLegalVerificationActionDownload", parameters);
            }
        }

        public long AddUpdateLegalVerificationActionLocalizationDownload(Tuple<string, string, string> download)
        {
            using (var da = _dac.Open())
            {
                // Parameters follow the tuple order: Item1 is the language code, Item2 the
                // description and Item3 the name of the owning action.
                var parameters = new List<IParameter>
                {
                    da.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    da.GetParameter("Description", download.Item2),
                    da.GetParameter("LegalVerificationActionName", download.Item3),
                };
                return da.ExecuteScalar<long>("AddUpdateLegalVerificationActionLocalizationDownload", parameters);
            }
        }

		public void DeleteLegalVerificationActionLocalization(string name, string threeLetterLanguageCode)
		{
			using (var da = _dac.Open())
			{
				// SingleOrDefault returns null when nothing matches, which makes the delete a
				// no-op, and throws if more than one row has the same action name and language.
				var r = da.Query<LegalVerificationActionLocalization>().Where(s => s.LegalVerificationAction.Name == name && s.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
				if (r != null)
				{
					da.Delete(r);
				}
			}
		}
        public IList<ILegalVerificationActionOption> GetAllLegalVerificationActionOptions(string threeLetterLanguageCode)
        {
            IList<ILegalVerificationActionOption> action;
            using (var da = _dac.Open())
            {
                var lvas = da.Query<LegalVerificationActionOption>().ToList();
                foreach (var legalVerificationOption in lvas)
                {
                    legalVerificationOption.Description = Utility.GetLocalizedDescription(da.Query<LegalVerificationActionOptionLocalization>().Where(x => x.LegalVerificationActionOption.Id == legalVerificationOption.Id)
                        .ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }
                action = lvas.ToList().Cast<ILegalVerificationActionOption>().ToList();
            }
            return action;
        }

        public IList<ILegalVerificationActionOption> GetLegalVerificationActionOptions(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
            {
                // Unlike GetAllLegalVerificationActionOptions, this loads only the options whose
                // parent action has the given id before localizing them.
                var options = da.Query<LegalVerificationActionOption>().Where(z => z.LegalVerificationAction.Id == id.Id).ToList();
                foreach (var legalVerificationOption in options)
                {
                    legalVerificationOption.Description = Utility.GetLocalizedDescription(da.Query<LegalVerificationActionOptionLocalization>().Where(x => x.LegalVerificationActionOption.Id == legalVerificationOption.Id)
                        .ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);
                }
                return options.ToList().Cast<ILegalVerificationActionOption>().ToList();
            }
        }

        public long AddUpdateLegalVerificationActionOptionDownload(Tuple<string, string,  string, bool, int?> download)
        {
            using (var da = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    da.GetParameter("LegalVerificationActionName", download.Item1),
                    da.GetParameter("Name", download.Item2),
                    da.GetParameter("DataType", download.Item3),
                    da.GetParameter("Required", download.Item4),
                    da.GetParameter("DefaultValueParameter", download.Item5, NHibernateUtil.Int32),
                };
                return da.ExecuteScalar<long>("AddUpdateLegalVerificationActionOptionDownLoad", parameters);
            }
        }

        public long AddUpdateLegalVerificationActionOptionLocalizationDownload(Tuple<string, string, string, string> download)
        {
            using (var da = _dac.Open())
            {
                // Item3 names the option and Item4 names its parent action, so the option name is
                // sent together with the action it belongs to.
                var parameters = new List<IParameter>
                {
                    da.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    da.GetParameter("Description", download.Item2),
                    da.GetParameter("LegalVerificationActionOptionName", download.Item3),
					da.GetParameter("LegalVerificationActionName", download.Item4),
                };
                return da.ExecuteScalar<long>("AddUpdateLegalVerificationActionOptionLocalizationDownload", parameters);
            }
        }

		public void DeleteLegalVerificationActionOptionLocalization(string name, string threeLetterLanguageCode)
		{
			using (var da = _dac.Open())
			{
				// The match is on option name and language only, not on the parent action, so
				// SingleOrDefault throws if options under different actions share a name and each
				// has a localization in this language.
				var r = da.Query<LegalVerificationActionOptionLocalization>().Where(s => s.LegalVerificationActionOption.Name == name && s.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
				if (r != null)
				{
					da.Delete(r);
				}
			}
		}
    }
}
