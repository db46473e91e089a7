/*
 * Records one task run for a technician: a file path, a type and a name, a result text, and flags
 * for an error and for completion.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TechnicianTask : DataEntityBase<ITechnicianTask>, ITechnicianTask
    {

        #region Properties Implementation
        public virtual string FilePath { get; set; }

        public virtual string Type { get; set; }


        public virtual string Name { get; set; }


        public virtual string Result { get; set; }


        /// <summary>
        /// Two independent flags that both start as false, so a task can be marked Complete while
        /// ErrorOccurred is also true.
        /// </summary>
        public virtual bool ErrorOccurred { get; set; }


        public virtual bool Complete { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TechnicianTask() { }
        #endregion
    }
}
