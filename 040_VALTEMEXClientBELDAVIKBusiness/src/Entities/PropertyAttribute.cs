using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Marks an entity property with how change tracking treats it: whether it takes part in
    /// data comparison, whether it is saved, and whether it is the key of the record.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PropertyAttribute : Attribute
    {
        public bool CanCompareData { get; set; }
        public bool CanSaveData { get; set; }
        public bool IsPrimaryKey { get; set; }
    }
}
