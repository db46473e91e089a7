/*
 * Lookup entity for a service sub-status, with a name, a code, a priority and flags for serviced
 * and completed.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceSubStatus : DataEntityBase<IServiceSubStatus>, IServiceSubStatus
    {
        #region Properties Implementation
        /// <summary>
        /// Both flags read false by default and are set separately, so nothing here makes completed
        /// imply serviced.
        /// </summary>
        public virtual bool IsServiced { get; set; }


        public virtual bool IsCompleted
        {
            get;
            set;
        }


        public virtual string SAPZCode { get; set; }


        /// <summary>
        /// An int that reads 0 until set; this class does not decide whether lower or higher values
        /// rank first.
        /// </summary>
        public virtual int Priority
        {
            get;
            set;
        }


        public virtual string Name { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceSubStatus() { }
        #endregion
    }
}
