using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VALTEMEX.WPF.Core.Common
{
    /// <summary>
    /// A dictionary that tells bindings when it changes (CollectionChanged, and PropertyChanged for
    /// Count, Keys, Values and the indexer). It writes itself to XML as item elements holding a key
    /// and a value, so XmlSerializer can take it.
    /// </summary>
    [Serializable]
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged, IXmlSerializable
    {
        private const string IndexerName = "Item[]";
        private readonly Dictionary<TKey, TValue> _dictionary;

        public ObservableDictionary()
        {
            _dictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// Starts with a copy of the given entries.
        /// </summary>
        public ObservableDictionary(IDictionary<TKey, TValue> dictionary)
        {
            _dictionary = new Dictionary<TKey, TValue>(dictionary);
        }

        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public TValue this[TKey key]
        {
            get => _dictionary[key];
            set
            {
                if (_dictionary.TryGetValue(key, out var oldValue))
                {
                    _dictionary[key] = value;
                    OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, oldValue)));
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        public ICollection<TKey> Keys => _dictionary.Keys;

        public ICollection<TValue> Values => _dictionary.Values;

        public int Count => _dictionary.Count;

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            _dictionary.Add(key, value);
            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Remove(TKey key)
        {
            if (!_dictionary.TryGetValue(key, out var value) || !_dictionary.Remove(key))
                return false;

            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, value)));
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

        public void Clear()
        {
            _dictionary.Clear();
            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => _dictionary.ContainsKey(key);

        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item);

        public bool TryGetValue(TKey key, out TValue value) => _dictionary.TryGetValue(key, out value);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dictionary.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _dictionary.GetEnumerator();

        private void OnChanged(NotifyCollectionChangedEventArgs args)
        {
            CollectionChanged?.Invoke(this, args);
            var propertyChanged = PropertyChanged;
            if (propertyChanged == null)
                return;

            propertyChanged(this, new PropertyChangedEventArgs(nameof(Count)));
            propertyChanged(this, new PropertyChangedEventArgs(IndexerName));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Keys)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Values)));
        }

        #region IXmlSerializable

        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Reads item elements, each with a key and a value element, into the dictionary.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey), new XmlRootAttribute("key"));
            var valueSerializer = new XmlSerializer(typeof(TValue), new XmlRootAttribute("value"));

            var isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
                return;

            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                reader.ReadStartElement("item");
                reader.MoveToContent();
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.MoveToContent();
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.MoveToContent();
                reader.ReadEndElement();
                reader.MoveToContent();
                Add(key, value);
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey), new XmlRootAttribute("key"));
            var valueSerializer = new XmlSerializer(typeof(TValue), new XmlRootAttribute("value"));
            var namespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

            foreach (var pair in _dictionary)
            {
                writer.WriteStartElement("item");
                keySerializer.Serialize(writer, pair.Key, namespaces);
                valueSerializer.Serialize(writer, pair.Value, namespaces);
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
