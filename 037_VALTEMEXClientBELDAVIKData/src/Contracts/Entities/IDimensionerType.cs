/*
 * Dimensioner type lookup entry made of a type string and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDimensionerType : IEntity, IEntity<IDimensionerType>
    {
        string Type { get; set; }
        string Description { get; set; }
    }
}
