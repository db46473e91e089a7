/*
 * Records a sequence number for one data type, together with the territory, service provider id
 * and service tool it belongs to, plus flags for being disabled or bulk loaded. The class holds no
 * logic, so what the numbers mean is decided by the code that reads them.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class DataUpdateTracking : DataEntityBase<IDataUpdateTracking>, IDataUpdateTracking
    {
        #region Properties Implementation
        public virtual string DataType { get; set; }


        /// <summary>
        /// An int, so it reads 0 until set.
        /// </summary>
        public virtual int SequenceNumber { get; set; }


        public virtual ITerritory Territory { get; set; }


        public virtual bool Disabled { get; set; }


        /// <summary>
        /// Kept as a plain string id, while ServiceTool below is a full reference.
        /// </summary>
        public virtual string ServiceProviderId { get; set; }

        public virtual IServiceTool ServiceTool { get; set; }
        public virtual bool BulkLoaded { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DataUpdateTracking() { }
        #endregion
    }
}
