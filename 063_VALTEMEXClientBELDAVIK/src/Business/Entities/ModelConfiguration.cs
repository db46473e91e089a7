/*
 * Abstract base that gives each model configuration a name, a model and a unit of measure; T ties
 * EntityBase to the derived configuration's own entity interface.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public abstract class ModelConfiguration<T> : EntityBase<T>
        where T : IEntity<T>
    {
        public string Name { get; set; }
        public IModel Model { get; set; }
        public IUnitOfMeasure UnitOfMeasure { get; set; }
    }
}
