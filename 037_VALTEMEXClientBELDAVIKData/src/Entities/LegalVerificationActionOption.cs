/*
 * Describes one option of a legal verification action: its name, description, declared data type
 * as a string, whether it is required, and an optional default parameter.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class LegalVerificationActionOption : DataEntityBase<ILegalVerificationActionOption>, ILegalVerificationActionOption
    {
        #region Properties

        /// <summary>
        /// Several options can reference the same action through this link.
        /// </summary>
        public virtual ILegalVerificationAction LegalVerificationAction
        {
            get;
            set;
        }

        public virtual string Name
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        public virtual string DataType
        {
            get;
            set;
        }

        public virtual bool Required
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable; null means no default is set, which differs from a default of 0.
        /// </summary>
        public virtual int? DefaultValueParameter
        {
            get;
            set;
        }

        #endregion
    }
}
