/*
 * A cacheable service tool with a name, a PatchReady flag and a PatchMessage text.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IServiceTool : IEntity<IServiceTool>, ICacheable
    {
        string Name { get; set; }

        bool PatchReady { get; set; }

        string PatchMessage { get; set; }
    }
}
