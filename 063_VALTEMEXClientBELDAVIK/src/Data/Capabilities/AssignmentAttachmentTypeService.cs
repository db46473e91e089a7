/*
 * Loads attachment types, puts per-language Description and Source text on them, and writes or
 * removes types and their localizations by code. Every method opens its own data-access scope from
 * the injected component and disposes it before returning, so no session is shared between calls.
 * Reads follow one pattern: fetch the type rows, fetch that type's localization rows, pick one for
 * the requested three-letter language, and copy its text onto the entity. When no localization is
 * picked, fixed placeholder strings are used instead. Writes pass flat values to named scalar
 * commands and return the long they yield.
 */
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	internal class AssignmentAttachmentTypeService : IAssignmentAttachmentTypeService
	{
		private readonly IDataAccessComponent _dac;
		
		public AssignmentAttachmentTypeService(IDataAccessComponent dac)
		{
			_dac = dac;
		}

		public IList<IAssignmentAttachmentType> GetAllAssignmentAttachmentTypes(string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// ToList loads all types before the loop, so each pass can run its own
				// localization query; one query runs per type, so 20 types cost 21 queries.
				var assignmentAttachmentTypes = dataAccess.Query<AssignmentAttachmentType>().ToList();

				foreach (var assignmentAttachmentType in assignmentAttachmentTypes)
				{
					// This type's localization rows are pulled into memory and
					// GetLocalizedProperties chooses among them by language; a null result leads
					// to the placeholder text below.
					var localization = dataAccess.Query<AssignmentAttachmentTypeLocalization>()
						.Where(x => x.AssignmentAttachmentType.Id == assignmentAttachmentType.Id).ToList()
						.GetLocalizedProperties(threeLetterLanguageCode);

					// The text is written onto the loaded entity object, which is what the caller
					// receives, so each returned type carries the requested language's text.
					assignmentAttachmentType.Description = localization == null ? "Description Unavailable" : localization.Description;
					assignmentAttachmentType.Source = localization == null ? "Source Unavailable" : localization.Source;
				}

				return assignmentAttachmentTypes.Cast<IAssignmentAttachmentType>().ToList();
			}
		}

		public IAssignmentAttachmentType GetAssignmentAttachmentType(VALTEMEX.Core.Identifier<IAssignmentAttachmentType> id, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// Read uses the numeric Id held inside the typed identifier.
				var assignmentAttachmentType = dataAccess.Read<AssignmentAttachmentType>(id.Id);
				
				var localization = dataAccess.Query<AssignmentAttachmentTypeLocalization>()
					.Where(x => x.AssignmentAttachmentType.Id == assignmentAttachmentType.Id).ToList()
					.GetLocalizedProperties(threeLetterLanguageCode);

				assignmentAttachmentType.Description = localization == null ? "Description Unavailable" : localization.Description;
				assignmentAttachmentType.Source = localization == null ? "Source Unavailable" : localization.Source;
				
				return assignmentAttachmentType;
			}
		}

		public IAssignmentAttachmentType GetAssignmentAttachmentTypeByCode(string code, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// FirstOrDefault gives null for an unknown code, and null is then returned to the caller.
				var assignmentAttachmentType = dataAccess.Query<AssignmentAttachmentType>()
					.FirstOrDefault(x => x.Code == code);

				// Returning here keeps the localization query below from reading Id on a null
				// entity.
				if (assignmentAttachmentType == null) return null;

				var localization = dataAccess.Query<AssignmentAttachmentTypeLocalization>()
					.Where(x => x.AssignmentAttachmentType.Id == assignmentAttachmentType.Id).ToList()
					.GetLocalizedProperties(threeLetterLanguageCode);

				assignmentAttachmentType.Description = localization == null ? "Description Unavailable" : localization.Description;
				assignmentAttachmentType.Source = localization == null ? "Source Unavailable" : localization.Source;

				return assignmentAttachmentType;
			}
		}

		public long AddUpdateAssignmentAttachmentTypeDownload(string code)
		{
			using (var dataAccess = _dac.Open())
			{
				var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>{
					dataAccess.GetParameter("Code", code),                
                };

				// The code is the only parameter, and the long the command yields is returned
				// unchanged.
				return dataAccess.ExecuteScalar<long>("AddUpdateAssignmentAttachmentTypeDownload", parameters, true);
			}
		}

		public long AddUpdateAssignmentAttachmentTypeLocalizationDownload(Tuple<string, string, string, string> download)
		{
			using (var dataAccess = _dac.Open())
			{
				// Tuple items map by position: Item1 is the language, Item2 the Description, Item3
				// the Source and Item4 the owning type's code, so swapping them sends values under
				// the wrong parameter names.
				var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>{                    
					dataAccess.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    dataAccess.GetParameter("Description", download.Item2),
                    dataAccess.GetParameter("Source", download.Item3),
                    dataAccess.GetParameter("AssignmentAttachmentTypeCode", download.Item4),
                };

				return dataAccess.ExecuteScalar<long>("AddUpdateAssignmentAttachmentTypeLocalizationDownload", parameters, true);
			}
		}

		public void DeleteAssignmentAttachmentType(string code)
		{
			using (var dataAccess = _dac.Open())
			{
				// Localizations go before the type they refer to, so none is left pointing at a
				// removed type; they are deleted even when no type with this code exists.
				foreach (var assignmentAttachmentTypeLocalization in dataAccess.Query<AssignmentAttachmentTypeLocalization>().Where(l => l.AssignmentAttachmentType.Code == code))
				{
					dataAccess.Delete(assignmentAttachmentTypeLocalization);
				}

				// SingleOrDefault yields null when nothing matches and throws when two rows share
				// the code, which happens after the localizations are already deleted.
				var assignmentAttachmentType = dataAccess.Query<AssignmentAttachmentType>().Where(m => m.Code == code).SingleOrDefault();

				if (assignmentAttachmentType != null) dataAccess.Delete(assignmentAttachmentType);
			}
		}

		public void DeleteAssignmentAttachmentTypeLocalization(string code, string threeLetterLanguageCode)
		{
			using (var dataAccess = _dac.Open())
			{
				// Both the type code and the language code must match; a missing pair deletes
				// nothing, and two matches make SingleOrDefault throw.
				var assignmentAttachmentTypeLocalization = dataAccess.Query<AssignmentAttachmentTypeLocalization>().Where(m => m.AssignmentAttachmentType.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

				if (assignmentAttachmentTypeLocalization != null) dataAccess.Delete(assignmentAttachmentTypeLocalization);
			}
		}
	}
}
