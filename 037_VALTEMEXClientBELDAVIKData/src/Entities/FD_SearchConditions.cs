/*
 * Saved filters for a document search: file type, division, SBU, model, service type, a
 * modification-date window and a free-text phrase. It also holds ResultsHit as an int and an
 * uploaded-to-server flag.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class FD_SearchConditions : DataEntityBase<IFD_SearchConditions>, IFD_SearchConditions
    {

        #region Properties
        public virtual string FileType
        {
            get;
            set;
        }

        public virtual string Division
        {
            get;
            set;
        }

        public virtual string SBU
        {
            get;
            set;
        }

        public virtual string Model
        {
            get;
            set;
        }

        public virtual string ServiceType
        {
            get;
            set;
        }

        /// <summary>
        /// Both ends of the window are nullable, so either side can be left open. For example, with
        /// only ModifiedOnStart set, the window has a lower bound and no upper one. Nothing here
        /// checks that the start comes before the end.
        /// </summary>
        public virtual Nullable<DateTime> ModifiedOnStart
        {
            get;
            set;
        }

        public virtual Nullable<DateTime> ModifiedOnEnd
        {
            get;
            set;
        }

        public virtual string FreeTextPhrase
        {
            get;
            set;
        }

        /// <summary>
        /// An int that reads 0 when never set.
        /// </summary>
        public virtual int ResultsHit
        {
            get;
            set;
        }
        #region Hide Not implemented properties or parts of the Complex Property (not possible to hide it with Fluent NHibernate)
        public virtual bool UploadedToServer
        {
            get;
            set;
        }
        #endregion
        #endregion
    }
}
