/*
 * A named entity whose Key simply returns Name, so two instances with the same Name share a Key.
 * Validate accepts every instance, including one with a null Name.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class Class : EntityBase<IClass>, IClass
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
