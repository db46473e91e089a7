/*
 * Declares a technician task: its file path, type, name and result as strings, plus flags for
 * whether it completed and whether an error occurred.
 */
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TechnicianTask entity.
    /// </summary>
    public interface ITechnicianTask : IEntity, IEntity<ITechnicianTask>
    {
        string FilePath { get; set; }
        string Type { get; set; }
        string Name { get; set; }
        string Result { get; set; }
        bool ErrorOccurred { get; set; }
        bool Complete { get; set; }
    }
}
