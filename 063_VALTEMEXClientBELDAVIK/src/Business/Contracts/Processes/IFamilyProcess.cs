namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Represents an interface for the family processes.
    /// </summary>
    public interface IFamilyProcess
    {
        /// <summary>
        /// Gets the given family by its name.
        /// </summary>
        /// <param name="name">The given family name.</param>
        /// <returns>Gets an Family.</returns>
        IFamily GetFamilyByName(string name);
    }
}
