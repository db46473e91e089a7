// Stand-in for QuickConverter's EquationTokenizer: keeps the namespaces (with their assemblies) that converter
// expressions may name, and finds a type by its short name in them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace QuickConverter
{
    public static class EquationTokenizer
    {
        private static readonly List<KeyValuePair<string, Assembly>> Namespaces = new List<KeyValuePair<string, Assembly>>();

        /// <summary>Lets expressions name the types of the given type's namespace.</summary>
        public static void AddNamespace(Type type)
        {
            AddNamespace(type.Namespace, type.Assembly);
        }

        public static void AddNamespace(string ns, Assembly assembly)
        {
            lock (Namespaces)
            {
                var entry = new KeyValuePair<string, Assembly>(ns, assembly);
                if (!Namespaces.Contains(entry)) Namespaces.Add(entry);
            }
        }

        /// <summary>The type with this name in one of the added namespaces, or null.</summary>
        public static Type GetType(string name)
        {
            lock (Namespaces)
            {
                foreach (var ns in Namespaces)
                {
                    var type = ns.Value.GetType(string.IsNullOrEmpty(ns.Key) ? name : ns.Key + "." + name, false);
                    if (type != null) return type;
                }
            }
            return null;
        }
    }
}
