/*
 * Entity pairing a service territory with a service provider, both plain strings, with its Id
 * inherited from DataEntityBase.
 */
#region Using Statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Territory : DataEntityBase<ITerritory>, ITerritory
    {
        public virtual string ServiceTerritory { get; set; }
        public virtual string ServiceProvider { get; set; }
    }
}
