/*
 * Reads and maintains legal verification actions, their options and their per-language
 * descriptions. Each public method opens its own IDataAccess from the shared component and
 * disposes it before returning. Read methods load entities first, then run one localization query
 * per entity and pass those rows and a three-letter language code to
 * Utility.GetLocalizedDescription to fill Description. The "Download" methods hand names and a
 * sales org code to stored procedures and return the long scalar they produce. Delete methods find
 * rows by name and sales org code and remove localization rows before the row they belong to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Exceptions;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	/// <summary>
	/// Write and delete paths identify actions and options by name plus sales org code, while read
	/// paths use the numeric Id.
	/// </summary>
	internal class LegalVerificationActionService : ILegalVerificationActionService
	{
		public LegalVerificationActionService(IDataAccessComponent dac)
		{
			// A null component fails here, at construction, so the other methods can call
			// _dac.Open() without checking it.
			_dac = dac ?? throw new ArgumentNullException("dac");
		}

		public IList<ILegalVerificationAction> GetAllLegalVerificationActions(string threeLetterLanguageCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// ToList loads every action while the scope is open. The loop then issues one
				// localization query per action, so 20 actions mean 21 queries.
				var legalVerificationActions = dal.Query<LegalVerificationAction>().Cast<ILegalVerificationAction>().ToList();
				foreach(ILegalVerificationAction legalVerification in legalVerificationActions)
				{
					// Only localization rows whose LegalVerificationAction Id equals this action's
					// Id are passed in, and the language code decides which description is chosen.
					legalVerification.Description = Utility.GetLocalizedDescription(dal.Query<LegalVerificationActionLocalization>()
						.Where(x => x.LegalVerificationAction.Id == legalVerification.Id).Cast<ILocalization>().ToList(), threeLetterLanguageCode);
				}
				return legalVerificationActions;
			}
		}

		public IList<ILegalVerificationAction> GetAllLegalVerificationActionsForSalesOrg(string salesOrgCode, string threeLetterLanguageCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// Only actions whose SalesOrg.Code equals salesOrgCode are kept. An unknown code
				// gives an empty list and no localization queries.
				var legalVerificationActions = dal.Query<LegalVerificationAction>().Where(a => (a.SalesOrg.Code == salesOrgCode)).Cast<ILegalVerificationAction>().ToList();
				foreach (ILegalVerificationAction legalVerification in legalVerificationActions)
				{
					legalVerification.Description = Utility.GetLocalizedDescription(dal.Query<LegalVerificationActionLocalization>()
						.Where(x => x.LegalVerificationAction.Id == legalVerification.Id).Cast<ILocalization>().ToList(), threeLetterLanguageCode);
				}
				return legalVerificationActions;
			}
		}

		public ILegalVerificationAction GetLegalVerificationAction(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// A missing Id makes Read return null, which is turned into
				// ArgumentOutOfRangeException carrying the id. The list methods instead just
				// return fewer items.
				LegalVerificationAction legalVerificationAction = dal.Read<LegalVerificationAction>(id.Id);
				if (legalVerificationAction == null)
				{
					throw new ArgumentOutOfRangeException("id", id.Id, string.Format("{0} {1}", ErrorMessages.NoLegalVerificationActionForId, id.Id));
				}

				// Here Description is set on the concrete entity rather than through the
				// interface, using the same per-Id localization filter as the list methods.
				legalVerificationAction.Description = Utility.GetLocalizedDescription(dal.Query<LegalVerificationActionLocalization>()
						.Where(x => x.LegalVerificationAction.Id == legalVerificationAction.Id).Cast<ILocalization>().ToList(), threeLetterLanguageCode);
				return legalVerificationAction;
			}

		}

		public long AddUpdateLegalVerificationActionDownload(string name, string salesOrgCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				List<IParameter> parameters = new List<IParameter>
				{
					dal.GetParameter("Name", name),
					dal.GetParameter("SalesOrgCode", salesOrgCode)
				};
				// Nothing is loaded or validated in this method. Any check of name or sales org
				// happens in the stored procedure, and its scalar result is returned unchanged.
				return dal.ExecuteScalar<long>("AddLegalVerificationActionDownload", parameters, true);
			}
		}

		public long AddUpdateLegalVerificationActionLocalizationDownload(string threeLetterLanguageCode, string description,
			string legalVerificationActionName, string salesOrgCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// The parameter names must match the ones the stored procedure expects, because
				// they are bound by name.
				List<IParameter> parameters = new List<IParameter>
				{
					dal.GetParameter("ThreeLetterLanguageCode", threeLetterLanguageCode),
					dal.GetParameter("Description", description),
					dal.GetParameter("LegalVerificationActionName", legalVerificationActionName),
					dal.GetParameter("SalesOrgCode", salesOrgCode)
				};
				return dal.ExecuteScalar<long>("AddUpdateLegalVerificationActionLocalizationDownload", parameters, true);
			}
		}

		public long AddUpdateLegalVerificationActionOptionDownload(string legalVerificationActionName, 
			string name, string dataType, bool required, int? defaultValueParameter, string salesOrgCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// DefaultValueParameter is given an explicit NHibernateUtil.Int32 type, so a null
				// int? is still sent as a typed Int32 parameter.
				List<IParameter> parameters = new List<IParameter>
				{
					dal.GetParameter("LegalVerificationActionName", legalVerificationActionName),
					dal.GetParameter("Name", name),
					dal.GetParameter("DataType", dataType),
					dal.GetParameter("Required", required),
					dal.GetParameter("DefaultValueParameter", defaultValueParameter, NHibernateUtil.Int32),
					dal.GetParameter("SalesOrgCode", salesOrgCode)
				};
				return dal.ExecuteScalar<long>("AddUpdateLegalVerificationActionOptionDownLoad", parameters, true);
			}
		}

		public long AddUpdateLegalVerificationActionOptionLocalizationDownload(string threeLetterLanguageCode,
			string description, string legalVerificationActionOptionName, string legalVerificationActionName, string salesOrgCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				List<IParameter> parameters = new List<IParameter>
				{
					dal.GetParameter("ThreeLetterLanguageCode", threeLetterLanguageCode),
					dal.GetParameter("Description", description),
					dal.GetParameter("LegalVerificationActionOptionName", legalVerificationActionOptionName),
					dal.GetParameter("LegalVerificationActionName", legalVerificationActionName),
					dal.GetParameter("SalesOrgCode", salesOrgCode)
				};
				return dal.ExecuteScalar<long>("AddUpdateLegalVerificationActionOptionLocalizationDownload", parameters, true);
			}
		}

		public void DeleteLegalVerificationAction(string actionName, string salesOrgCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// FirstOrDefault means that if several actions share a name and sales org, only
				// the first one found is deleted. No match throws instead of doing nothing.
				LegalVerificationAction legalVerificationAction = dal.Query<LegalVerificationAction>().FirstOrDefault(x => x.Name == actionName && x.SalesOrg.Code == salesOrgCode);
				if (legalVerificationAction == null)
				{
					throw new ArgumentOutOfRangeException("actionName", actionName, "No LegalVerificationAction found with Name " + actionName + " for Sales Organization with Code " + salesOrgCode);
				}

				// Localization rows refer to the action through LegalVerificationAction, so they
				// are deleted before it. They are matched by name and sales org, not by the found
				// entity's Id. This method does not touch the action's options.
				var legalVerificationActionLocalizationList = dal.Query<LegalVerificationActionLocalization>().Where(x => x.LegalVerificationAction.Name == actionName && x.LegalVerificationAction.SalesOrg.Code == salesOrgCode);
				foreach (var legalVerificationActionLocalization in legalVerificationActionLocalizationList)
				{
					dal.Delete(legalVerificationActionLocalization);
				}
				dal.Delete(legalVerificationAction);
			}
		}

		public void DeleteLegalVerificationActionLocalization(string actionName, string threeLetterLanguageCode, string salesOrgCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// SingleOrDefault returns null when no row matches, and nothing is deleted. More
				// than one match for the same action, sales org and language makes LINQ throw.
				var legalVerificationActionLocalizationList =
					dal.Query<LegalVerificationActionLocalization>()
						.Where(x => x.LegalVerificationAction.Name == actionName && x.LegalVerificationAction.SalesOrg.Code == salesOrgCode && x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
				// A missing localization is a silent no-op, unlike a missing action or option,
				// which throws.
				if (legalVerificationActionLocalizationList != null)
				{
					dal.Delete(legalVerificationActionLocalizationList);
				}
			}
		}

		public void DeleteLegalVerificationActionOption(string optionName, string actionName, string salesOrgCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// The option is matched by its own name together with its action's name and sales
				// org code. No match leads to the exception below.
				LegalVerificationActionOption legalVerificationActionOption = 
					dal.Query<LegalVerificationActionOption>().FirstOrDefault(x => x.Name == optionName && x.LegalVerificationAction.Name == actionName && x.LegalVerificationAction.SalesOrg.Code == salesOrgCode);
				if (legalVerificationActionOption == null)
				{
					throw new ArgumentOutOfRangeException("actionName", actionName, "No LegalVerificationActionOption found with Option Name " + optionName + " and Action Name " + actionName + " for Sales Organization with Code " + salesOrgCode);
				}

				// Option localizations are removed before the option itself, matched by the same
				// three names rather than by the option's Id.
				var legalVerificationActionOptionLocalizationList = dal.Query<LegalVerificationActionOptionLocalization>()
					.Where(x => x.LegalVerificationActionOption.Name == optionName &&
					x.LegalVerificationActionOption.LegalVerificationAction.Name == actionName && x.LegalVerificationActionOption.LegalVerificationAction.SalesOrg.Code == salesOrgCode);
				foreach (var legalVerificationActionOptionLocalization in legalVerificationActionOptionLocalizationList)
				{
					dal.Delete(legalVerificationActionOptionLocalization);
				}
				dal.Delete(legalVerificationActionOption);
			}
		}

		public void DeleteLegalVerificationActionOptionLocalization(string optionName, string actionName, string threeLetterLanguageCode, string salesOrgCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// The same rules apply as for action localizations: no match deletes nothing, and
				// duplicates make SingleOrDefault throw.
				var legalVerificationActionOptionLocalizationList =
					dal.Query<LegalVerificationActionOptionLocalization>()
						.Where(x => x.LegalVerificationActionOption.Name == optionName && 
						x.LegalVerificationActionOption.LegalVerificationAction.Name == actionName && 
						x.LegalVerificationActionOption.LegalVerificationAction.SalesOrg.Code == salesOrgCode && 
						x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
				if (legalVerificationActionOptionLocalizationList != null)
				{
					dal.Delete(legalVerificationActionOptionLocalizationList);
				}
			}
		}

		public IList<ILegalVerificationActionOption> GetAllLegalVerificationActionOptions(string threeLetterLanguageCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// This covers every option of every action, with one extra localization query per
				// option.
				var legalVerificationOptions = dal.Query<LegalVerificationActionOption>().Cast<ILegalVerificationActionOption>().ToList();
				foreach (ILegalVerificationActionOption legalVerificationOption in legalVerificationOptions)
				{
					legalVerificationOption.Description = Utility.GetLocalizedDescription(dal.Query<LegalVerificationActionOptionLocalization>()
						.Where(x => x.LegalVerificationActionOption.Id == legalVerificationOption.Id).Cast<ILocalization>().ToList(), threeLetterLanguageCode);
				}
				return legalVerificationOptions;
			}
		}

		public IList<ILegalVerificationActionOption> GetLegalVerificationActionOptions(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode)
		{
			using (IDataAccess dal = _dac.Open())
			{
				// Options are filtered by the action's Id. An unknown Id gives an empty list
				// rather than the exception GetLegalVerificationAction throws.
				var legalVerificationOptions = dal.Query<LegalVerificationActionOption>().Where(z => (z.LegalVerificationAction.Id == id.Id)).Cast<ILegalVerificationActionOption>().ToList();
				foreach (ILegalVerificationActionOption legalVerificationOption in legalVerificationOptions)
				{
					legalVerificationOption.Description = Utility.GetLocalizedDescription(dal.Query<LegalVerificationActionOptionLocalization>()
						.Where(x => x.LegalVerificationActionOption.Id == legalVerificationOption.Id).Cast<ILocalization>().ToList(), threeLetterLanguageCode);
				}
				return legalVerificationOptions;
			}
		}

		/// <summary>
		/// This component is shared by all methods. It is never used directly for queries; each
		/// call opens and disposes its own IDataAccess from it.
		/// </summary>
		private readonly IDataAccessComponent _dac;
	}
}
