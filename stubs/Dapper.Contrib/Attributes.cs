// Stand-in for Dapper.Contrib's mapping attributes: [Table] names the table of an entity class, [Key] marks the
// database-generated key property that an insert leaves out and fills from the new row.
using System;

namespace Dapper.Contrib.Extensions
{
    /// <summary>Names the table an entity class is stored in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string tableName)
        {
            Name = tableName;
        }

        public string Name { get; }
    }

    /// <summary>Marks the key property that the database generates (an identity column).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }
}
