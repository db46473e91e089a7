/*
 * Describes one service hierarchy entry for a model type, with a string id, a division, a business
 * unit and two description strings.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceHierarchy : DataEntityBase<IServiceHierarchy>, IServiceHierarchy
    {
        #region Properties Implementation
        public virtual IModelType ModelType { get; set; }


        /// <summary>
        /// A string id, so letters and leading zeros are kept as given.
        /// </summary>
        public virtual String SapId { get; set; }


        public virtual String Division { get; set; }


        public virtual String ServiceBusinessUnit { get; set; }


        public virtual String Description { get; set; }


        /// <summary>
        /// A second description beside Description; translated text for this entity is kept in
        /// ServiceHierarchyLocalization.
        /// </summary>
        public virtual String Level3Description { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceHierarchy() { }
        #endregion
    }
}
