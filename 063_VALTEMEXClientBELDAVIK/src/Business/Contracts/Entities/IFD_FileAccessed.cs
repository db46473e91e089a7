/*
 * Contract for a record of an accessed file: its name, its server id, and whether it was uploaded.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IFD_FileAccessed : IEntity<IFD_FileAccessed>
    {
        string FileName { get; set; }
        long FileServerId { get; set; }
        Boolean UploadedToServer { get; set; }
    }
}
