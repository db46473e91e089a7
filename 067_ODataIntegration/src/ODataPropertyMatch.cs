/*
 * Pairs one OData property with the class property it maps to, as produced by
 * ODataToEntityMap.MatchProperties for copying values either way.
 */
using System.Reflection;
using SAP.Data.OData;

namespace ODataIntegration
{
    public class ODataPropertyMatch
    {
        public ODataPropertyMatch(IODataProperty oDataProperty, PropertyInfo entityProperty)
        {
            ODataProperty = oDataProperty;
            EntityProperty = entityProperty;
        }

        public PropertyInfo EntityProperty { get; set; }

        public IODataProperty ODataProperty { get; set; }
    }
}
