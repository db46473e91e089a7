/*
 * Stores one set of search conditions: file type, division, SBU, model, service type, an optional
 * modified-on date range, free text, a hit count and an upload flag.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IFD_SearchConditions : IEntity, IEntity<IFD_SearchConditions>
    {
        string FileType { get; set; }
        string Division { get; set; }
        string SBU { get; set; }
        string Model { get; set; }
        string ServiceType { get; set; }
        DateTime? ModifiedOnStart { get; set; }
        DateTime? ModifiedOnEnd { get; set; }
        string FreeTextPhrase { get; set; }
        int ResultsHit { get; set; }
        bool UploadedToServer { get; set; }
    }
}
