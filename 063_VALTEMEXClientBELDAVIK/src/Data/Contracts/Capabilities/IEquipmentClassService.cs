/*
 * Equipment classes are listed, read by typed identifier, and added or updated from a download.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IEquipmentClassService
    {
        IList<IEquipmentClass> GetAllEquipmentClasss();

        IEquipmentClass GetEquipmentClass(Identifier<IEquipmentClass> id);

        /// <summary>
        /// The two tuple items are unnamed strings, so their meaning rests on position.
        /// </summary>
        long AddUpdateEquipmentClassDownload(Tuple<string, string> download);
    }
}
