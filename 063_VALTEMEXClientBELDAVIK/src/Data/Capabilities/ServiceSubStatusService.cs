/*
 * Reads service sub-statuses with names localized to a requested language, stores downloaded
 * sub-status and localization rows through named scalar commands, and deletes a sub-status by its
 * SAPZ code or a single localization by name and language. Each method opens and disposes its own
 * data access scope from the injected component, so nothing is shared between calls. Unlike the
 * hierarchy and sub-type readers, the localized text is written into Name rather than Description.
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
	internal class ServiceSubStatusService : IServiceSubStatusService
	{
		private readonly IDataAccessComponent _dac;
		public ServiceSubStatusService(IDataAccessComponent dac)
		{
			_dac = dac;
		}

		public IList<IServiceSubStatus> GetAllServiceSubStatuses(string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// Results are sorted by ascending Priority before localization, so callers receive
				// them in priority order.
				var serviceSubStatusList = dataAccess.Query<ServiceSubStatus>().OrderBy(x=>x.Priority).ToList();

				foreach (var serviceSubStatus in serviceSubStatusList)
				{
					// One localization query runs per sub-status, and the resolved text overwrites
					// Name on the loaded entity; 3 sub-statuses mean 1 + 3 queries.
					serviceSubStatus.Name = dataAccess.Query<ServiceSubStatusLocalization>().Where(x => x.ServiceSubStatus.Id == serviceSubStatus.Id).ToList()
						.Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);

				}

				return serviceSubStatusList.Cast<IServiceSubStatus>().ToList();

			}
		}

		public IServiceSubStatus GetServiceSubStatus(Identifier<IServiceSubStatus> id, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// Read fetches by the key carried inside the typed identifier.
				var serviceSubStatus = dataAccess.Read<ServiceSubStatus>(id.Id);


				serviceSubStatus.Name =
					dataAccess.Query<ServiceSubStatusLocalization>().Where(x => x.ServiceSubStatus.Id == serviceSubStatus.Id).ToList()
						.Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);


				return serviceSubStatus;
			}
		}

		public long AddUpdateServiceServiceSubStatusLocalizationDownload(Tuple<string, string, string> download)
		{
			using (var dataAccess = _dac.Open())
			{
				// Item1 is the language code, Item2 the text and Item3 the owning sub-status name,
				// which is how the parent is identified.
				var parameters = new List<IParameter>()
				{
					dataAccess.GetParameter("ThreeLetterLanguageCode", download.Item1),
					dataAccess.GetParameter("Description", download.Item2),
					dataAccess.GetParameter("ServiceSubStatusName", download.Item3),
				};

				return dataAccess.ExecuteScalar<long>("AddUpdateServiceSubStatusLocalizationDownload", parameters, true);
			}
		}

		public void DeleteServiceSubStatusByCode(string statusCode)
		{
			using (var dac = _dac.Open())
			{
				// Delete localizations
				var serviceSubStatusLocalizations = dac.Query<ServiceSubStatusLocalization>().Where(l => l.ServiceSubStatus.SAPZCode == statusCode);
				// Localizations are removed before their sub-status so none is left pointing at a
				// deleted parent.
				foreach (var serviceSubStatusLocalization in serviceSubStatusLocalizations)
				{
					dac.Delete(serviceSubStatusLocalization);
				}

				// Delete Itself 
				var serviceSubStatus = dac.Query<ServiceSubStatus>().Where(s => s.SAPZCode == statusCode).SingleOrDefault();
				// SingleOrDefault returns null when no sub-status carries the code, leaving
				// nothing to delete, and throws if several do.
				if (serviceSubStatus != null)
				{
					dac.Delete(serviceSubStatus);
				}
			}

		}

		public void DeleteServiceSubStatusLocalization(string name, string threeLetterLanguageCode)
		{
			using (var dac = _dac.Open())
			{
				// The parent is matched by Name here, while DeleteServiceSubStatusByCode matches
				// it by SAPZ code; a missing pair is a no-op.
				var serviceSubStatusLocalization = dac.Query<ServiceSubStatusLocalization>().Where(s => s.ServiceSubStatus.Name == name && s.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

				if (serviceSubStatusLocalization != null)
				{
					dac.Delete(serviceSubStatusLocalization);
				}
			}
		}

		public long AddUpdateServiceServiceSubStatusDownload(Tuple<bool, bool, string, int, string> download)
		{
			// The tuple is unpacked into named locals in this order: serviced flag, completed
			// flag, SAPZ code, priority and description, which must match the caller's tuple
			// layout.
			var isServiced = download.Item1;
			var isCompleted = download.Item2;
			var sapzCode = download.Item3;
			var priority = download.Item4;
			var description = download.Item5;

			using (var dataAccess = _dac.Open())
			{
				var parameters = new List<IParameter>()
				{
					dataAccess.GetParameter("IsServiced", isServiced),
					dataAccess.GetParameter("IsCompleted", isCompleted),
					dataAccess.GetParameter("SAPZCode", sapzCode),
					dataAccess.GetParameter("Priority", priority),
					dataAccess.GetParameter("Description", description)
				};

				return dataAccess.ExecuteScalar<long>("AddUpdateServiceSubStatusDownload", parameters, true);
			}
		}
	}
}
