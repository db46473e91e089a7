// Stand-in for ExpressMapper's Mapper (not served): a small reflection mapper written from the suite's callers.
// Properties of the same name are copied; a registration adds Member (value from a source expression) and Ignore
// rules; a nested value whose types differ goes through the registration or custom mapper for that pair of types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace ExpressMapper
{
    public interface IMappingContext<TSrc, TDest>
    {
        TSrc Source { get; }
        TDest Destination { get; }
    }

    public interface ICustomTypeMapper<TSrc, TDest>
    {
        TDest Map(IMappingContext<TSrc, TDest> context);
    }

    public interface IMemberConfiguration<TSrc, TDest>
    {
        IMemberConfiguration<TSrc, TDest> Member<TMember, TSrcMember>(Expression<Func<TDest, TMember>> dest, Expression<Func<TSrc, TSrcMember>> src);
        IMemberConfiguration<TSrc, TDest> Ignore<TMember>(Expression<Func<TDest, TMember>> dest);
    }

    internal class MappingContext<TSrc, TDest> : IMappingContext<TSrc, TDest>
    {
        public TSrc Source { get; set; }
        public TDest Destination { get; set; }
    }

    internal class TypeMap
    {
        public readonly Dictionary<string, Func<object, object>> Members = new Dictionary<string, Func<object, object>>();
        public readonly HashSet<string> Ignored = new HashSet<string>();
        public Func<object, object, object> Custom;
    }

    internal class MemberConfiguration<TSrc, TDest> : IMemberConfiguration<TSrc, TDest>
    {
        private readonly TypeMap _map;
        public MemberConfiguration(TypeMap map) { _map = map; }

        public IMemberConfiguration<TSrc, TDest> Member<TMember, TSrcMember>(Expression<Func<TDest, TMember>> dest, Expression<Func<TSrc, TSrcMember>> src)
        {
            var read = src.Compile();
            var name = MemberName(dest);
            _map.Ignored.Remove(name);
            _map.Members[name] = s => read((TSrc)s);
            return this;
        }

        public IMemberConfiguration<TSrc, TDest> Ignore<TMember>(Expression<Func<TDest, TMember>> dest)
        {
            var name = MemberName(dest);
            _map.Members.Remove(name);
            _map.Ignored.Add(name);
            return this;
        }

        private static string MemberName(LambdaExpression expression)
        {
            var body = expression.Body;
            if (body is UnaryExpression unary) body = unary.Operand;
            if (body is MemberExpression member) return member.Member.Name;
            throw new ArgumentException("A destination member expression is expected: " + expression);
        }
    }

    public static class Mapper
    {
        private static readonly Dictionary<Tuple<Type, Type>, TypeMap> Maps = new Dictionary<Tuple<Type, Type>, TypeMap>();

        public static IMemberConfiguration<TSrc, TDest> Register<TSrc, TDest>()
        {
            var map = new TypeMap();
            Maps[Tuple.Create(typeof(TSrc), typeof(TDest))] = map;
            return new MemberConfiguration<TSrc, TDest>(map);
        }

        public static void RegisterCustom<TSrc, TDest, TMapper>() where TMapper : ICustomTypeMapper<TSrc, TDest>, new()
        {
            var mapper = new TMapper();
            Maps[Tuple.Create(typeof(TSrc), typeof(TDest))] = new TypeMap
            {
                Custom = (s, d) => mapper.Map(new MappingContext<TSrc, TDest> { Source = (TSrc)s, Destination = d == null ? default(TDest) : (TDest)d })
            };
        }

        /// <summary>Registrations take effect at once here; Compile only keeps the callers' order of calls.</summary>
        public static void Compile() { }

        public static void Reset() { Maps.Clear(); }

        public static TDest Map<TSrc, TDest>(TSrc src)
        {
            return (TDest)Map(src, null, typeof(TSrc), typeof(TDest));
        }

        public static TDest Map<TSrc, TDest>(TSrc src, TDest dest)
        {
            return (TDest)Map(src, dest, typeof(TSrc), typeof(TDest));
        }

        private static TypeMap Find(Type srcType, Type destType, Type runtimeSrcType)
        {
            TypeMap map;
            if (Maps.TryGetValue(Tuple.Create(srcType, destType), out map)) return map;
            if (runtimeSrcType != null && Maps.TryGetValue(Tuple.Create(runtimeSrcType, destType), out map)) return map;
            return Maps.Where(m => m.Key.Item2 == destType && runtimeSrcType != null && m.Key.Item1.IsAssignableFrom(runtimeSrcType))
                .Select(m => m.Value).FirstOrDefault();
        }

        private static object Map(object src, object dest, Type srcType, Type destType)
        {
            if (src == null) return dest;
            var map = Find(srcType, destType, src.GetType());
            if (map?.Custom != null) return map.Custom(src, dest);

            if (dest == null)
            {
                var createType = destType;
                if (createType.IsInterface || createType.IsAbstract)
                    throw new InvalidOperationException($"No mapping creates a {destType} from {srcType}.");
                dest = Activator.CreateInstance(createType, true);
            }

            var sourceProperties = AllProperties(src.GetType()).Concat(AllProperties(srcType))
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());

            foreach (var target in AllProperties(dest.GetType()).Where(p => p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                         .GroupBy(p => p.Name).Select(g => g.First()))
            {
                if (map != null && map.Ignored.Contains(target.Name)) continue;

                object value;
                Type valueType;
                if (map != null && map.Members.TryGetValue(target.Name, out var read))
                {
                    value = read(src);
                    valueType = value?.GetType();
                }
                else if (sourceProperties.TryGetValue(target.Name, out var source))
                {
                    value = source.GetValue(src, null);
                    valueType = source.PropertyType;
                }
                else
                {
                    continue;
                }

                var converted = Convert(value, valueType, target.PropertyType);
                if (converted != Skip) target.SetValue(dest, converted, null);
            }
            return dest;
        }

        private static object Convert(object value, Type valueType, Type targetType)
        {
            if (value == null)
                return targetType.IsValueType && Nullable.GetUnderlyingType(targetType) == null ? Activator.CreateInstance(targetType) : null;
            var runtimeType = value.GetType();
            if (Find(valueType ?? runtimeType, targetType, runtimeType) != null)
                return Map(value, null, valueType ?? runtimeType, targetType);
            if (targetType.IsAssignableFrom(runtimeType)) return value;
            var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (underlying.IsEnum) return Enum.ToObject(underlying, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying))
                return System.Convert.ChangeType(value, underlying);
            // An array target has no parameterless constructor, so a value for it that needs
            // converting is skipped and the property is left as it was.
            if (targetType.IsInterface || targetType.IsAbstract || targetType.GetConstructor(Type.EmptyTypes) == null) return Skip;
            // A collection target such as List<T> is created new and filled only by matching
            // property names, so the source's elements are not carried over. ExpressMapper maps
            // collections element by element.
            return Map(value, null, runtimeType, targetType);
        }

        private static readonly object Skip = new object();

        private static IEnumerable<PropertyInfo> AllProperties(Type type)
        {
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).AsEnumerable();
            if (type.IsInterface)
                properties = properties.Concat(type.GetInterfaces().SelectMany(i => i.GetProperties(BindingFlags.Public | BindingFlags.Instance)));
            return properties;
        }
    }
}
