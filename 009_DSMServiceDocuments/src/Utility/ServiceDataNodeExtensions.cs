using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace DSMServiceDocuments.Utility
{
    /// <summary>
    /// Lets the service document code walk an input file the same way whether it was read as XML
    /// (XmlNode) or as JSON (JToken). Paths are the simple XPath form the callers use: "//A" finds
    /// the first A anywhere, "A/B" goes down by name; a JSON array stands for repeated elements.
    /// </summary>
    public static class ServiceDataNodeExtensions
    {
        public static object SelectSingleNode(this object node, string path)
        {
            if (node is XmlNode xmlNode)
            {
                return xmlNode.SelectSingleNode(path);
            }

            return node is JToken token ? SelectTokens(token, path).FirstOrDefault() : null;
        }

        public static IEnumerable SelectNodes(this object node, string path)
        {
            if (node is XmlNode xmlNode)
            {
                return xmlNode.SelectNodes(path)?.Cast<XmlNode>().ToList() ?? new List<XmlNode>();
            }

            return node is JToken token ? SelectTokens(token, path).ToList() : new List<JToken>();
        }

        public static string GetNodeInnerText(this object node)
        {
            if (node is XmlNode xmlNode)
            {
                return xmlNode.InnerText;
            }

            if (node is JValue value)
            {
                return value.Value?.ToString();
            }

            return (node as JToken)?.ToString();
        }

        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        private static IEnumerable<JToken> SelectTokens(JToken token, string path)
        {
            bool anywhere = path.StartsWith("//", StringComparison.Ordinal);
            var names = path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            IEnumerable<JToken> current = new[] { token };

            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];
                current = i == 0 && anywhere
                    ? current.SelectMany(t => t.SelectTokens("$.." + name))
                    : current.SelectMany(t => t is JObject o && o.TryGetValue(name, out var child) ? new[] { child } : Enumerable.Empty<JToken>());
                current = current.SelectMany(t => t is JArray array ? array.Children() : (IEnumerable<JToken>)new[] { t }).ToList();
            }

            return current;
        }
    }
}
