/*
 * Models one node of a family tree: a name plus a Parent link to another node of the same type.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class FamilyHierarchy : EntityBase<IFamilyHierarchy>, IFamilyHierarchy
    {
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            result.IsValid = true; 
            return result;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Parent may be null, and the class does not check the link it is given.
        /// </summary>
        public IFamilyHierarchy Parent
        {
            get;
            set;
        }
    }
}
