/*
 * Lookup entity holding only a family name. Model points to it through its Family property.
 */
#region Using Statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Family : DataEntityBase<IFamily>, IFamily
    {
        public virtual string Name { get; set; }
    }
}
