using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceTool entity, written from the members of Data/Entities/ServiceTool.cs.
    /// </summary>
    public interface IServiceTool : IEntity, IEntity<IServiceTool>
    {
        string Name { get; set; }
        bool PatchReady { get; set; }
        string PatchMessage { get; set; }
    }
}
