using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceTool entity.
    /// </summary>
    public interface IServiceTool : IEntity, IEntity<IServiceTool>
    {
        string Name { get; set; }
        bool PatchReady { get; set; }
        string PatchMessage { get; set; }
    }
}
