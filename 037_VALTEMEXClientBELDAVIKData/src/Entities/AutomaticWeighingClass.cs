/*
 * Persisted entity for automatic weighing classes; it adds only a name to what the data entity
 * base provides.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System;

    public class AutomaticWeighingClass : DataEntityBase<IAutomaticWeighingClass>, IAutomaticWeighingClass
    {
        public virtual String Name { get; set; }
    }
}
