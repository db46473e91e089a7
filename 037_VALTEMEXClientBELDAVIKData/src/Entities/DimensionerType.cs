namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System;

    /// <summary>
    /// If this type needs to be localized we should use a <see cref="DimensionerTypeLocalization"/>.
    /// </summary>
    public class DimensionerType : DataEntityBase<IDimensionerType>, IDimensionerType
    {
        /// <summary>
        /// Type name text of the dimensioner.
        /// </summary>
        public virtual string Type { get; set; }

        public virtual String Description { get; set; }
    }
}
