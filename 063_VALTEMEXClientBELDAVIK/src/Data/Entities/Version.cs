/*
 * Entity holding only a name. Inside this namespace the name Version means this class, not
 * System.Version, even though using System is in scope.
 */
#region Using Statements
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Version : DataEntityBase<IVersion>, IVersion
    {
        public virtual string Name { get; set; }
    }
}
