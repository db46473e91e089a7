/*
 * Code and Description lookup for gender, referenced by ContactChange.Gender. Validate returns
 * valid for every instance without reading Code or Description.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class Gender : EntityBase<IGender>, IGender
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
                       {
                           IsValid = true,
                       };
        }

        #region IGender Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
