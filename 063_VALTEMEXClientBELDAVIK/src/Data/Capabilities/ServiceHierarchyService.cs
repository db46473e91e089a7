/*
 * Reads service hierarchy records with their descriptions in a requested language, stores
 * downloaded hierarchy and localization rows through named scalar commands, and deletes a
 * hierarchy or one of its localizations by SAP id. Every public method opens its own data access
 * scope from the injected component and disposes it when its using block ends, so calls share no
 * connection. Each reader fills Description the same way: it collects the localization rows linked
 * to the entity and passes them, as ILocalization, to GetLocalizedDescription with the
 * three-letter language code.
 */
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	internal class ServiceHierarchyService : IServiceHierarchyService
	{
		/// <summary>
		/// The factory each method opens a fresh scope from; it is the only state the service
		/// keeps.
		/// </summary>
		private readonly IDataAccessComponent _dac;
		public ServiceHierarchyService(IDataAccessComponent dac)
		{
			_dac = dac;
		}

		public IList<IServiceHierarchy> GetAllServiceHierarchys(string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				var serviceHierarchyList = dataAccess.Query<ServiceHierarchy>().ToList();

				// The hierarchies are materialized first, then one localization query runs per
				// item inside the same open scope, so 5 hierarchies cost 1 + 5 queries.
				foreach (var serviceHierarchy in serviceHierarchyList)
				{
					serviceHierarchy.Description = dataAccess.Query<ServiceHierarchyLocalization>().Where(x => x.ServiceHierarchy.Id == serviceHierarchy.Id).ToList()
						.Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);
				}

				// The concrete entities are handed back as a new list typed by the contract
				// interface.
				return serviceHierarchyList.Cast<IServiceHierarchy>().ToList();

			}
		}

		public IServiceHierarchy GetServiceHierarchy(Identifier<IServiceHierarchy> id, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// Read fetches by the raw key carried inside the typed identifier.
				var serviceHierarchy = dataAccess.Read<ServiceHierarchy>(id.Id);

				serviceHierarchy.Description =
					dataAccess.Query<ServiceHierarchyLocalization>().Where(x => x.ServiceHierarchy.Id == serviceHierarchy.Id).ToList()
						.Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);


				return serviceHierarchy;
			}
		}

		public long AddUpdateServiceHierarchyDownload(Tuple<string, string, string, string, string> download)
		{
			using (var dataAccess = _dac.Open())
			{
				// Tuple items map to parameters by position: Item1 ModelTypeName, Item2 SapId,
				// Item3 Division, Item4 ServiceBusinessUnit, Item5 Level3Description; all are
				// strings, so swapping the caller's order still compiles but fills the wrong
				// columns.
				var parameters = new List<IParameter>()
				{
                dataAccess.GetParameter("ModelTypeName", download.Item1),
				dataAccess.GetParameter("SapId", download.Item2),
				dataAccess.GetParameter("Division", download.Item3),
				dataAccess.GetParameter("ServiceBusinessUnit", download.Item4),
				dataAccess.GetParameter("Level3Description", download.Item5)
				};

				// The command's single scalar result is returned to the caller as a long.
				return dataAccess.ExecuteScalar<long>("AddUpdateServiceHierarchyDownload", parameters, true);
			}
		}

		public long AddUpdateServiceHierarchyLocalizationDownload(Tuple<string, string, string> download)
		{
			using (var dataAccess = _dac.Open())
			{
				// Item1 is the language code, Item2 the text and Item3 the SAP id of the owning
				// hierarchy, so the localization is tied to its parent by SAP id rather than by
				// database key.
				var parameters = new List<IParameter>()
				{
				dataAccess.GetParameter("ThreeLetterLanguageCode", download.Item1),
				dataAccess.GetParameter("Description", download.Item2),
				dataAccess.GetParameter("ServiceHierarchySapId", download.Item3),
				};

				return dataAccess.ExecuteScalar<long>("AddUpdateServiceHierarchyLocalizationDownload", parameters, true);
			}
		}

		public IServiceHierarchy GetServiceHierarchyBySapId(string sapid, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// FirstOrDefault yields null when no hierarchy has this SAP id, and null is
				// then returned.
				var serviceHierarchy = dataAccess.Query<ServiceHierarchy>().FirstOrDefault(x => x.SapId == sapid);
				if (serviceHierarchy == null)
				{
					return null;
				}

				serviceHierarchy.Description =
					dataAccess.Query<ServiceHierarchyLocalization>().Where(x => x.ServiceHierarchy.Id == serviceHierarchy.Id).ToList()
						.Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);


				return serviceHierarchy;
			}

		}

		public void DeleteServiceHierarchy(string sapid)
		{
			using (var dac = _dac.Open())
			{
				// Delete localizations
				var serviceHierarchyLocalizations = dac.Query<ServiceHierarchyLocalization>().Where(l => l.ServiceHierarchy.SapId == sapid);
				// Localizations are removed before the hierarchy they point at, so none is left
				// referring to a deleted parent.
				foreach (var serviceHierarchyLocalization in serviceHierarchyLocalizations)
				{
					dac.Delete(serviceHierarchyLocalization);
				}

				// Delete Itself 
				var serviceHierarchy = dac.Query<ServiceHierarchy>().Where(m => m.SapId == sapid).SingleOrDefault();
				// SingleOrDefault yields null when no hierarchy has the SAP id, in which case
				// nothing more is deleted, and throws if more than one matches.
				if (serviceHierarchy != null)
				{
					dac.Delete(serviceHierarchy);
				}
			}
		}

		public void DeleteServiceHierarchyLocalization(string sapid, string threeLetterLanguageCode)
		{
			using (var dac = _dac.Open())
			{
				// Both the SAP id and the language code must match; when no such pair exists the
				// method does nothing.
				var serviceHierarchyLocalization = dac.Query<ServiceHierarchyLocalization>().Where(m => m.ServiceHierarchy.SapId == sapid && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

				if (serviceHierarchyLocalization != null)
				{
					dac.Delete(serviceHierarchyLocalization);
				}
			}
		}

	}
}
