/*
 * Declares the contact-title operations: add or update a title from its code, text and suffix
 * flag, returning a long; delete a title by code; and list every title.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Business process contract of ContactTitleProcess.
    /// </summary>
    public interface IContactTitleProcess
    {
        long AddUpdateContactTitleDownload(string code, string text, bool isSuffix);
        void DeleteContactTitle(string code);
        IEnumerable<IContactTitle> GetAllContactTitles();
    }
}
