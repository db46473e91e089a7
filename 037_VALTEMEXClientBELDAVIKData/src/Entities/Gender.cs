namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// This <see cref="IGender"/> entity represents the  title that someone has
    ///  and placed in front of his surname.
    ///  This corresponds to <see cref="ContactContract.JobTitle"/>
    /// </summary>
    public class Gender : DataEntityBase<IGender>, IGender
    {
        /// <summary>
        /// Code identifying the entry.
        /// </summary>
        public virtual string Code { get; set; }

        public virtual string Description { get; set; }
    }
}
