/*
 * Named service tool with a PatchReady flag and a patch message. FileDownloadData records point to
 * a tool through IServiceTool.
 */
#region Using Statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceTool : DataEntityBase<IServiceTool>, IServiceTool
    {
        public virtual string Name { get; set; }
        public virtual bool PatchReady { get; set; }
        public virtual string PatchMessage { get; set; }
    }
}
