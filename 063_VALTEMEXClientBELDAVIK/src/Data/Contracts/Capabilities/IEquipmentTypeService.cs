/*
 * Equipment types are listed, read by typed identifier, and added or updated by name, which
 * returns a long.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IEquipmentTypeService
    {
        IList<IEquipmentType> GetAllEquipmentTypes();

        IEquipmentType GetEquipmentType(Identifier<IEquipmentType> id);

        long AddUpdateEquipmentTypeDownload(string name);
    }
}
