namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Business process for the family hierarchy. FamilyHierarchyProcess implements it and
    /// declares no operations yet, so neither does this contract.
    /// </summary>
    public interface IFamilyHierarchyProcess
    {
    }
}
