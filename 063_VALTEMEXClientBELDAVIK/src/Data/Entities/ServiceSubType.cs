/*
 * Lookup entity for a service sub-type, with a code and description, an Order value and flags for
 * break-fix, hourly and whether it can be added to post-paid.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceSubType : DataEntityBase<IServiceSubType>, IServiceSubType
    {
        #region Properties Implementation
        public virtual String Code { get; set; }


        public virtual String Description { get; set; }


        public virtual bool BreakFixEnabled
        {
            get;
            set;
        }


        /// <summary>
        /// Reads 0 until set, so entries that are not given a value share the same Order.
        /// </summary>
        public virtual int Order
        {
            get;
            set;
        }


        public virtual bool Hourly
        {
            get;
            set;
        }

        /// <summary>
        /// All three flags read false after construction.
        /// </summary>
        public virtual bool CanBeAddedToPostPaid { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceSubType() { }
        #endregion
    }
}
