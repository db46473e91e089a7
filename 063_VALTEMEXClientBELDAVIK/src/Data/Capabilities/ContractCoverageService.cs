/*
 * Reads contract coverages with a description in one language and writes or removes coverages and
 * their localizations by code. Each method opens and disposes its own data-access scope. Writes
 * hand flat values to named scalar commands and return the long they yield, and deletes remove
 * localizations before the coverage they belong to.
 */
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System.Collections.Generic;
using System.Linq;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	internal class ContractCoverageService : IContractCoverageService
	{
		private readonly IDataAccessComponent _dac;

		public ContractCoverageService(IDataAccessComponent dac)
		{
			_dac = dac;
		}

		public IList<IContractCoverage> GetAllContractCoverages(string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				var contractCoverages = dataAccess.Query<ContractCoverage>();

				foreach (var cc in contractCoverages)
				{
					// Each coverage's localization rows are loaded, viewed as ILocalization, and
					// GetLocalizedDescription picks the text for the requested language; one extra
					// query runs per coverage.
					cc.Description = dataAccess.Query<ContractCoverageLocalization>().Where(x => x.ContractCoverage.Id == cc.Id).ToList().Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);
				}
				
				return contractCoverages.ToList().Cast<IContractCoverage>().ToList();
			}
		}

		public long AddUpdateContractCoverageDownload(Tuple<string> download)
		{
			using (var dataAccess = _dac.Open())
			{
				// The single-item tuple carries only the coverage code.
				var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>{
					dataAccess.GetParameter("Code", download.Item1),                
                };

				return dataAccess.ExecuteScalar<long>("AddUpdateContractCoverageDownload", parameters, true);
			}
		}

		public long AddUpdateContractCoverageLocalizationDownload(Tuple<string, string, string> download)
		{
			using (var dataAccess = _dac.Open())
			{
				// Item1 is the language code, Item2 the description and Item3 the owning
				// coverage's code, sent in that order.
				var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>{                    
					dataAccess.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    dataAccess.GetParameter("Description", download.Item2),
                    dataAccess.GetParameter("ContractCoverageCode", download.Item3),
                };

				return dataAccess.ExecuteScalar<long>("AddUpdateContractCoverageLocalizationDownload", parameters, true);
			}
		}

		public void DeleteContractCoverage(string code)
		{
			using (var dataAccess = _dac.Open())
			{
				// Localizations are removed first, and even when no coverage with this code
				// exists.
				foreach (var contractCoverageLocalization in dataAccess.Query<ContractCoverageLocalization>().Where(l => l.ContractCoverage.Code == code))
				{
					dataAccess.Delete(contractCoverageLocalization);
				}
				
				// SingleOrDefault gives null for an unknown code and throws when the code is
				// duplicated.
				var contractCoverage = dataAccess.Query<ContractCoverage>().Where(m => m.Code == code).SingleOrDefault();

				if (contractCoverage != null) dataAccess.Delete(contractCoverage);
			}
		}

		public void DeleteContractCoverageLocalization(string code, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// Both codes must match; if none does, nothing is deleted.
				var contractCoverageLocalization = dataAccess.Query<ContractCoverageLocalization>().Where(m => m.ContractCoverage.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

				if (contractCoverageLocalization != null) dataAccess.Delete(contractCoverageLocalization);
			}
		}
	}
}
