/*
 * Finds a family by a name string.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IFamilyService
    {
        IFamily GetFamilyByName(string name);
    }
}
