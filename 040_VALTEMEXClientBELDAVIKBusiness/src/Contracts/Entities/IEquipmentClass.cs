/*
 * Declares a validatable, named equipment class that belongs to one IEquipmentType; IEquipment
 * references both the class and the type.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface IEquipmentClass : IEntity<IEquipmentClass>, IValidate
    {
        IEquipmentType EquipmentType
        {
            get; set;
        }

        string Name
        {
            get; set;
        }
    }
}
