/*
 * Declares adding or updating a contact title from its code, text and suffix flag, deleting one by
 * code, and listing all titles.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IContactTitleService
	{
		long AddUpdateContactTitleDownload(string contactTitleCode, string text, bool isSuffix);
		void DeleteContactTitle(string contactTitleCode);

		IEnumerable<IContactTitle> GetAllContactTitles();

	}
}
