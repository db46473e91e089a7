// Stand-in for Dapper.Contrib's SqlMapperExtensions: Insert, Update and Delete of one entity, written as
// parameterised T-SQL (the suite's database is SQL Server) and run through Dapper.
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Dapper.Contrib.Extensions
{
    public static class SqlMapperExtensions
    {
        private static readonly ConcurrentDictionary<Type, EntityMap> Maps = new ConcurrentDictionary<Type, EntityMap>();

        /// <summary>Inserts the entity (all columns but the key), sets the key property to the new identity and returns it.</summary>
        public static long Insert<T>(this IDbConnection connection, T entityToInsert, IDbTransaction transaction = null, int? commandTimeout = null)
            where T : class
        {
            // Whatever is passed is mapped as one entity, a list included. Dapper.Contrib instead
            // inserts each element of a list and returns how many rows were inserted.
            var map = MapOf(typeof(T));
            // The SQL is always SQL Server syntax (bracketed names, SCOPE_IDENTITY), whatever the
            // connection's type. Dapper.Contrib picks its SQL adapter from the connection's type.
            var sql = $"INSERT INTO [{map.Table}] ({string.Join(", ", map.Columns.Select(c => "[" + c.Name + "]"))}) " +
                      $"VALUES ({string.Join(", ", map.Columns.Select(c => "@" + c.Name))}); SELECT CAST(SCOPE_IDENTITY() AS BIGINT)";
            var id = connection.ExecuteScalar<long?>(sql, entityToInsert, transaction, commandTimeout) ?? 0;
            if (map.Key != null && map.Key.CanWrite)
            {
                map.Key.SetValue(entityToInsert, Convert.ChangeType(id, Nullable.GetUnderlyingType(map.Key.PropertyType) ?? map.Key.PropertyType));
            }

            return id;
        }

        /// <summary>Updates every column of the row with the entity's key; true when a row was changed.</summary>
        public static bool Update<T>(this IDbConnection connection, T entityToUpdate, IDbTransaction transaction = null, int? commandTimeout = null)
            where T : class
        {
            var map = MapOf(typeof(T));
            var key = KeyOf(map);
            var sql = $"UPDATE [{map.Table}] SET {string.Join(", ", map.Columns.Select(c => "[" + c.Name + "] = @" + c.Name))} " +
                      $"WHERE [{key.Name}] = @{key.Name}";
            return connection.Execute(sql, entityToUpdate, transaction, commandTimeout) > 0;
        }

        /// <summary>Deletes the row with the entity's key; true when a row was deleted.</summary>
        public static bool Delete<T>(this IDbConnection connection, T entityToDelete, IDbTransaction transaction = null, int? commandTimeout = null)
            where T : class
        {
            if (entityToDelete == null)
            {
                throw new ArgumentException("Cannot Delete null Object", nameof(entityToDelete));
            }

            var map = MapOf(typeof(T));
            var key = KeyOf(map);
            var sql = $"DELETE FROM [{map.Table}] WHERE [{key.Name}] = @{key.Name}";
            return connection.Execute(sql, entityToDelete, transaction, commandTimeout) > 0;
        }

        private static PropertyInfo KeyOf(EntityMap map)
        {
            return map.Key ?? throw new ArgumentException($"Entity {map.Table} must have a [Key] property");
        }

        private static EntityMap MapOf(Type type)
        {
            return Maps.GetOrAdd(type, t =>
            {
                var table = t.GetCustomAttribute<TableAttribute>(true)?.Name ?? t.Name + "s";
                // Every public readable property without indexer parameters becomes a column.
                // Dapper.Contrib also leaves out properties marked [Write(false)] or [Computed];
                // this stub defines neither attribute.
                var properties = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                    .ToArray();
                var key = properties.FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>(true) != null)
                          ?? properties.FirstOrDefault(p => string.Equals(p.Name, "Id", StringComparison.OrdinalIgnoreCase));
                return new EntityMap(table, key, properties.Where(p => p != key).ToArray());
            });
        }

        private sealed class EntityMap
        {
            public EntityMap(string table, PropertyInfo key, PropertyInfo[] columns)
            {
                Table = table;
                Key = key;
                Columns = columns;
            }

            public string Table { get; }

            public PropertyInfo Key { get; }

            public PropertyInfo[] Columns { get; }
        }
    }
}
