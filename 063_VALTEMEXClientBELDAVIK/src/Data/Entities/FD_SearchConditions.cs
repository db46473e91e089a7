/*
 * Holds one saved file search: filter strings, an optional modified-date range, a free-text
 * phrase, a result count and an upload flag.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class FD_SearchConditions : DataEntityBase<IFD_SearchConditions>, IFD_SearchConditions
    {
        #region IFD_SearchConditions 成員

        public virtual string FileType { get; set; }
        public virtual string Division { get; set; }
        public virtual string SBU { get; set; }
        public virtual string Model { get; set; }
        public virtual string ServiceType { get; set; }
        /// <summary>
        /// Both bounds are nullable, so either end of the date range can be left open; nothing here
        /// checks that the start comes before the end.
        /// </summary>
        public virtual DateTime? ModifiedOnStart { get; set; }
        public virtual DateTime? ModifiedOnEnd { get; set; }
        public virtual string FreeTextPhrase { get; set; }
        public virtual int ResultsHit { get; set; }
        public virtual bool UploadedToServer { get; set; }

        #endregion
    }
}
