/*
 * Maps between a class T and OData entities by name. The constructor reads T's attributes once
 * into an entity type name and a table from class property names to OData names. MapEntityToOData
 * and MapODataToEntity then copy values for every property found on both sides through
 * MatchProperties, and copy the fields of complex OData properties through ODataPropertyAttribute
 * paths of the form "Complex/Field".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SAP.Data.OData;

namespace ODataIntegration
{
    internal class ODataToEntityMap<T> : IDisposable
    {
        /// <summary>
        /// Joins a complex property's name and a field name into the path an ODataPropertyAttribute
        /// must give, e.g. "Address/City".
        /// </summary>
        private readonly string complexTypeSeparator = "/";
        public ODataToEntityMap()
        {
            var type = typeof(T);
            var typeAttributes = type.GetCustomAttributes(true);

            // Without ODataEntityTypeAttribute the class name is used, so class Order maps to
            // entity type "Order".
            ODataEntityTypeName = (typeAttributes.FirstOrDefault(x => x is ODataEntityTypeAttribute)
                                   as ODataEntityTypeAttribute)?.EntityType ?? type.Name;

            // Properties with ODataIgnoreAttribute are dropped; the rest map to their
            // ODataPropertyAttribute name or their own name, so Id with [ODataProperty("OrderID")]
            // gives key "Id" and value "OrderID".
            var res = type.GetProperties()
                .Select(p => new
                {
                    p,
                    attributes = p.GetCustomAttributes(true)
                })
                .Select(p => new
                {
                    p,
                    ignoreAttr = p.attributes.FirstOrDefault(x => x is ODataIgnoreAttribute) as ODataIgnoreAttribute
                })
                .Where(p => p.ignoreAttr == null)
                .Select(p => new
                {
                    p,
                    nameAttr = p.p.attributes.FirstOrDefault(x => x is ODataPropertyAttribute) as ODataPropertyAttribute
                })
                .Select(p => new
                {
                    ODataProperty = p.nameAttr?.PropertyName ?? p.p.p.p.Name,
                    ClassProperty = p.p.p.p.Name
                });

            ODataToEntityMapDictionary = new Dictionary<string, string>(res.ToDictionary(key => key.ClassProperty, value => value.ODataProperty));
        }


        public string ODataEntityTypeName { get; private set; }

        public Dictionary<string, string> ODataToEntityMapDictionary { get; private set; }

        /// <summary>
        /// After Dispose the mapper cannot map, as the name table is gone.
        /// </summary>
        public void Dispose()
        {
            ODataEntityTypeName = null;
            ODataToEntityMapDictionary = null;
        }

        public void MapEntityToOData(IODataEntity oData, T entity)
        {
            foreach (var p in MatchProperties(oData, entity))
            {
                p.ODataProperty.Value = p.EntityProperty.GetValue(entity, null);
            }

            // Complex types

            foreach (var complexType in oData.Properties.Where(x => x.IsComplex))
            {
                // Fields of a complex value are matched only through ODataPropertyAttribute paths,
                // looked up on the entity's runtime type.
                foreach (IODataProperty cp in complexType.Value as ODataPropertyMap)
                {
                    string propertyName = String.Join(complexTypeSeparator, complexType.Name, cp.Name);

                    var customProperty = GetCustomProperty(entity, propertyName);

                    if (customProperty != null)
                        cp.Value = customProperty.GetValue(entity);
                }
            }
        }

        public void MapODataToEntity(IODataEntity oData, T entity)
        {
            foreach (var p in MatchProperties(oData, entity))
            {
                p.EntityProperty.SetValue(entity, p.ODataProperty.Value);
            }

            // Complex types

            foreach (var complexType in oData.Properties.Where(x => x.IsComplex))
            {
                foreach (IODataProperty cp in complexType.Value as ODataPropertyMap)
                {
                    string propertyName = complexType.Name + complexTypeSeparator + cp.Name;

                    var customProperty = GetCustomProperty(entity, propertyName);

                    if (customProperty != null)
                        customProperty.SetValue(entity, cp.Value);
                }
            }
        }

        /// <summary>
        /// Returns the first property of the entity's runtime type whose ODataPropertyAttribute
        /// name equals the path, or null if there is none.
        /// </summary>
        private static PropertyInfo GetCustomProperty(T entity, string propertyName)
        {
            return entity.GetType()
                .GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(ODataPropertyAttribute), true).Any(ca => ((ODataPropertyAttribute)ca).PropertyName == propertyName))
                .ToList().FirstOrDefault();
        }

        /// <summary>
        /// Pairs OData properties with T's properties in two joins: OData name to table value, then
        /// table key to property name. Only properties present on both sides under the mapped names
        /// are copied, and unmatched ones on either side are left alone.
        /// </summary>
        private IEnumerable<ODataPropertyMatch> MatchProperties(IODataEntity oData, T entity)
        {
            return oData.Properties
                        .Join(ODataToEntityMapDictionary, oProperty => oProperty.Name, eMap => eMap.Value, (oProperty, eMap) => new { oProperty, eMap })
                        .Join(typeof(T).GetProperties(), p => p.eMap.Key, eProperty => eProperty.Name, (p, eProperty) => new ODataPropertyMatch(p.oProperty, eProperty));
        }
    }
}
