/*
 * Code and Description lookup for a contact's function, reached from ContactChange through
 * ContactChange_Function links. Validate reports every instance valid without looking at its
 * fields.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ContactFunction : EntityBase<IContactFunction>, IContactFunction
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
                       {
                           IsValid = true,
                       };
        }

        #region IContactFunction Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
