namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// Family service interface contract.
    /// </summary>
    public interface IFamilyService
    {
        /// <summary>
        /// Gets an family with the specified name.
        /// </summary>
        /// <param name="name">The family name.</param>
        /// <returns>Returns an family found by the name.</returns>
        IFamily GetFamilyByName(string name);
    }
}
