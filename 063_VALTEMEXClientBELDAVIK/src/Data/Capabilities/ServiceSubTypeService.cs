/*
 * Reads service sub-types with descriptions in a requested language, by id, by code or all at
 * once, stores downloaded sub-type and localization rows through named scalar commands, and
 * deletes a sub-type or one of its localizations by code. Each method opens its own data access
 * scope from the injected component and disposes it at the end of its using block. Localized text
 * is found by querying the localization rows linked to the sub-type and passing them to
 * GetLocalizedDescription with the three-letter language code.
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
	internal class ServiceSubTypeService : IServiceSubTypeService
	{
		private readonly IDataAccessComponent _dac;
		public ServiceSubTypeService(IDataAccessComponent dac)
		{
			_dac = dac;
		}

		public IList<IServiceSubType> GetAllServiceSubTypes(string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// Loads every sub-type without ordering.
				var serviceSubTypeList = dataAccess.Query<ServiceSubType>().ToList();

				// One localization query runs per item, so 4 sub-types mean 1 + 4 queries.
				foreach (var serviceSubType in serviceSubTypeList)
				{
					serviceSubType.Description = dataAccess.Query<ServiceSubTypeLocalization>().Where(x => x.ServiceSubType.Id == serviceSubType.Id).ToList()
						.Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);
				}

				return serviceSubTypeList.Cast<IServiceSubType>().ToList();

			}
		}

		public IServiceSubType GetServiceSubType(Identifier<IServiceSubType> id, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// Read fetches by the key carried inside the typed identifier.
				var serviceSubType = dataAccess.Read<ServiceSubType>(id.Id);


				serviceSubType.Description =
					dataAccess.Query<ServiceSubTypeLocalization>().Where(x => x.ServiceSubType.Id == serviceSubType.Id).ToList()
						.Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);


				return serviceSubType;
			}
		}

		public IServiceSubType GetServiceSubTypeByCode(string code, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// FirstOrDefault returns null for an unknown code, and null is then returned.
				var serviceSubType = dataAccess.Query<ServiceSubType>().FirstOrDefault(x => x.Code == code);
				if (serviceSubType == null)
				{
					return null;
				}


				serviceSubType.Description =
					dataAccess.Query<ServiceSubTypeLocalization>().Where(x => x.ServiceSubType.Id == serviceSubType.Id).ToList()
						.Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);


				return serviceSubType;
			}
		}

		public long AddUpdateServiceSubTypeDownload(Tuple<string, bool, int, bool, bool> download)
		{
			using (var dataAccess = _dac.Open())
			{
				// Tuple positions map to parameters: Item1 Code, Item2 BreakFixEnabled, Item3
				// Order, Item4 Hourly, Item5 CanBeAddedToPostPaid; the three bool items are easy
				// to confuse, since a caller that reorders them still compiles.
				var parameters = new List<IParameter>()
				{
				dataAccess.GetParameter("Code", download.Item1),
				dataAccess.GetParameter("BreakFixEnabled", download.Item2),
				dataAccess.GetParameter("Order", download.Item3),
				dataAccess.GetParameter("Hourly", download.Item4),
				dataAccess.GetParameter("CanBeAddedToPostPaid", download.Item5)
				};

				// The command's scalar result is returned as a long.
				return dataAccess.ExecuteScalar<long>("AddUpdateServiceSubTypeDownload", parameters, true);
			}
		}

		public long AddUpdateServiceSubTypeLocalizationDownload(Tuple<string, string, string> download)
		{
			using (var dataAccess = _dac.Open())
			{
				// The owning sub-type is identified by its code in Item3, not by database key.
				var parameters = new List<IParameter>()
				{
				dataAccess.GetParameter("ThreeLetterLanguageCode", download.Item1),
				dataAccess.GetParameter("Description", download.Item2),
				dataAccess.GetParameter("ServiceSubTypeCode", download.Item3)
				};

				return dataAccess.ExecuteScalar<long>("AddUpdateServiceSubTypeLocalizationDownload", parameters, true);
			}
		}

		public void DeleteServiceSubType(string code)
		{
			using (var dac = _dac.Open())
			{
				// Delete localizations
				var serviceSubTypeLocalizations = dac.Query<ServiceSubTypeLocalization>().Where(l => l.ServiceSubType.Code == code);
				// Localizations go before the sub-type itself so none is left linked to a deleted
				// parent.
				foreach (var serviceSubTypeLocalization in serviceSubTypeLocalizations)
				{
					dac.Delete(serviceSubTypeLocalization);
				}

				// Delete Itself 
				var serviceSubType = dac.Query<ServiceSubType>().Where(m => m.Code == code).SingleOrDefault();
				// Null from SingleOrDefault means no sub-type has the code and nothing more
				// happens; more than one match throws.
				if (serviceSubType != null)
				{
					dac.Delete(serviceSubType);
				}
			}
		}

		public void DeleteServiceSubTypeLocalization(string code, string threeLetterLanguageCode)
		{
			using (var dac = _dac.Open())
			{
				// Only the localization matching both the sub-type code and the language code is
				// removed; no match is a no-op.
				var serviceSubTypeLocalization = dac.Query<ServiceSubTypeLocalization>().Where(m => m.ServiceSubType.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

				if (serviceSubTypeLocalization != null)
				{
					dac.Delete(serviceSubTypeLocalization);
				}
			}
		}

	}
}
