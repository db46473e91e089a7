using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class EvnovikDataUpdateTracking : DataEntityBase<IEvnovikDataUpdateTracking>, IEvnovikDataUpdateTracking
    {
        #region Implementation of IEvnovikDataUpdateTracking

        public virtual string DataType
        {
            get;
            set;
        }
        public virtual string CustomerLocationNumber
        {
            get;
            set;
        }
        public virtual int SequenceNumber
        {
            get;
            set;
        }
        public virtual DateTime? TimeStamp
        {
            get;
            set;
        }

        #endregion
    }
}
