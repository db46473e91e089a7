namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Data service for the family hierarchy. FamilyHierarchyService implements it and declares
    /// no operations yet, so neither does this contract.
    /// </summary>
    public interface IFamilyHierarchyService
    {
    }
}
