/*
 * Contract for a stored set of search conditions: string filters, a modified-on date window, a
 * free-text phrase, the hit count and an upload flag.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IFD_SearchConditions : IEntity<IFD_SearchConditions>
    {
        string FileType { get; set; }
        string Division { get; set; }
        string SBU { get; set; }
        string Model { get; set; }
        string ServiceType { get; set; }
        /// <summary>
        /// Either bound of the modified-on window may be null.
        /// </summary>
        Nullable<DateTime> ModifiedOnStart { get; set; }
        Nullable<DateTime> ModifiedOnEnd { get; set; }
        string FreeTextPhrase { get; set; }
        int ResultsHit { get; set; }
        Boolean UploadedToServer { get; set; }
    }
}
