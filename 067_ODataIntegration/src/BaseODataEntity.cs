/*
 * Abstract base for mapped entity classes, carrying the delta token and deleted-entity list that
 * ODataCommand fills on each set read; neither is mapped.
 */
using System;
using System.Collections.Generic;

namespace ODataIntegration
{
    [Serializable]
    public abstract class BaseODataEntity
    {
        [ODataIgnore]
        public List<string> DeletedEntities { get; set; } = new List<string>();

        public BaseODataEntity()
        {
        }

        [ODataIgnore]
        public string DeltaToken { get; set; }
    }
}
