/*
 * A named entity whose Key returns Name, so Key is null whenever Name is. Validate accepts every
 * instance without checking Name.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class Family : EntityBase<IFamily>, IFamily
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult {IsValid = true};
        }


        public string Name { get; set; }

        public string Key
        {
            get { return this.Name; }
        }
    }
}
