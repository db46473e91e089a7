/*
 * Captures one set of file search criteria: file type, division, SBU, model, service type, an
 * optional modified-on date pair, a free-text phrase, a hit count and an UploadedToServer flag.
 * All are virtual auto-properties. Nothing here requires ModifiedOnStart to precede ModifiedOnEnd,
 * and either may be null.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class FD_SearchConditions : DataChangedEntityBase<IFD_SearchConditions>, IFD_SearchConditions
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        public virtual string FileType { get; set; }
        public virtual string Division { get; set; }
        public virtual string SBU { get; set; }
        public virtual string Model { get; set; }
        public virtual string ServiceType { get; set; }
        public virtual DateTime? ModifiedOnStart { get; set; }
        public virtual DateTime? ModifiedOnEnd { get; set; }
        public virtual string FreeTextPhrase { get; set; }
        public virtual int ResultsHit { get; set; }
        public virtual bool UploadedToServer { get; set; }
    }
}
