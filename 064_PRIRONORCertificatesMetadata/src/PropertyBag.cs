/*
 * A string-to-string dictionary whose keys must look like XML element names, so it can round-trip
 * through XML as one child element per entry. WriteXml emits each pair as an element named by the
 * key with the value as text, and ReadXml reads such children back until the wrapper's end tag.
 * Every path that adds or sets a key runs the name check; lookups and removals do not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Metadata
{
    public class PropertyBag : IDictionary<string, string>, IXmlSerializable
    {
        /// <summary>
        /// Keys must start with a letter or underscore and go on with letters, digits, dots,
        /// underscores or hyphens; "Unit.Serial-2" passes, while "2nd" and "a b" fail.
        /// </summary>
        private static readonly Regex XmlNameRegex = new Regex(@"^[a-zA-Z_][a-zA-Z0-9\._-]*$");

        private readonly Dictionary<string, string> _dictionary = new Dictionary<string, string>();

        /// <summary>
        /// Returning null means the bag supplies no schema of its own to XmlSerializer.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the reader on the wrapper element. An empty wrapper is consumed and leaves the
        /// bag unchanged. Entries are added to what the bag already holds, and a repeated key keeps
        /// the last value.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));

            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty)
                return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                ReadEntry(reader);
                // Skips whitespace and comments between children, so the loop test sees the next
                // element or the closing tag.
                reader.MoveToContent();
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// Walks one child element: its name becomes the key and its text the value. An empty child
        /// such as &lt;Color/&gt; adds nothing. Text met before any element name throws, since
        /// there is no key to store it under.
        /// </summary>
        private void ReadEntry(XmlReader reader)
        {
            string key = null;
            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        key = reader.Name;
                        if (reader.IsEmptyElement)
                        {
                            reader.Read();
                            return;
                        }
                        break;
                    case XmlNodeType.Text:
                        if (string.IsNullOrEmpty(key))
                            throw new InvalidOperationException(ErrorMessages.PropertyBagIncorrectXml);
                        this[key] = reader.Value;
                        break;
                    // Consuming the child's end tag leaves the reader on the next sibling for
                    // ReadXml.
                    case XmlNodeType.EndElement:
                        reader.ReadEndElement();
                        return;
                }
            } while (reader.Read());
        }

        /// <summary>
        /// Writes only the entries, not a wrapper element, which the caller or XmlSerializer
        /// writes. Keys passed the name check when stored, so each works as an element name.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));

            foreach (var item in this)
            {
                writer.WriteStartElement(item.Key);
                writer.WriteString(item.Value);
                writer.WriteEndElement();
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A duplicate key throws from the underlying dictionary.
        /// </summary>
        public void Add(KeyValuePair<string, string> item)
        {
            VerifyKey(item.Key);
            ((ICollection<KeyValuePair<string, string>>) _dictionary).Add(item);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        /// <summary>
        /// True only when an entry matches on both key and value.
        /// </summary>
        public bool Contains(KeyValuePair<string, string> item)
        {
            return ((ICollection<KeyValuePair<string, string>>) _dictionary).Contains(item);
        }

        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, string>>) _dictionary).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, string> item)
        {
            return ((ICollection<KeyValuePair<string, string>>) _dictionary).Remove(item);
        }

        public int Count => _dictionary.Count;

        public bool IsReadOnly => ((ICollection<KeyValuePair<string, string>>) _dictionary).IsReadOnly;

        public bool ContainsKey(string key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// A null or empty key throws ArgumentNullException before the name check runs; a duplicate
        /// key throws ArgumentException from the dictionary.
        /// </summary>
        public void Add(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));

            VerifyKey(key);

            _dictionary.Add(key, value);
        }

        private static void VerifyKey(string key)
        {
            if (!XmlNameRegex.IsMatch(key))
                throw new ArgumentException(ErrorMessages.PropertyBagIncorrectKey);
        }

        public bool Remove(string key)
        {
            return _dictionary.Remove(key);
        }

        /// <summary>
        /// Unlike ContainsKey and Remove, this rejects an empty key with ArgumentNullException.
        /// </summary>
        public bool TryGetValue(string key, out string value)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));

            return _dictionary.TryGetValue(key, out value);
        }

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException; setting verifies the key and
        /// overwrites any existing value.
        /// </summary>
        public string this[string key]
        {
            get { return _dictionary[key]; }
            set
            {
                VerifyKey(key);
                _dictionary[key] = value;
            }
        }

        public ICollection<string> Keys => _dictionary.Keys;

        public ICollection<string> Values => _dictionary.Values;
    }
}
