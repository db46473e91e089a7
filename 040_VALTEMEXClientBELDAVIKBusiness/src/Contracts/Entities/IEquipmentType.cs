/*
 * Declares a validatable, named equipment type used by both IEquipment and IEquipmentClass.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface IEquipmentType : IEntity<IEquipmentType>, IValidate
    {
        string Name
        {
            get; set;
        }
    }
}
