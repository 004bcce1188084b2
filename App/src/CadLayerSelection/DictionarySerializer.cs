/*
 * Stores a Dictionary through XmlSerializer, which cannot handle types that implement IDictionary,
 * by turning it into a list of key/value entry structs and back. Each Serialize overload writes
 * that list to a writer or stream, and each Deserialize overload reads it back and rebuilds the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace CadLayerSelection
{
    public sealed class DictionarySerializer<T, U>
    {
        public void Serialize(Dictionary<T, U> dictionary, System.Xml.XmlWriter xmlWriter)
        {
            this.serializer.Serialize(xmlWriter, this.ToEntries(dictionary));
        }

        public void Serialize(Dictionary<T, U> dictionary, TextWriter textWriter)
        {
            this.serializer.Serialize(textWriter, this.ToEntries(dictionary));
        }

        public void Serialize(Dictionary<T, U> dictionary, Stream stream)
        {
            this.serializer.Serialize(stream, this.ToEntries(dictionary));
        }

        private List<SerializableEntry<T, U>> ToEntries(Dictionary<T, U> dictionary)
        {
            // Entries follow the dictionary's enumeration order.
            List<SerializableEntry<T, U>> list = new List<SerializableEntry<T, U>>();
            foreach (KeyValuePair<T, U> pair in dictionary)
            {
                list.Add(new SerializableEntry<T, U>(pair));
            }
            return list;
        }

        public Dictionary<T, U> Deserialize(System.Xml.XmlReader xmlReader)
        {
            List<SerializableEntry<T, U>> entries = this.serializer.Deserialize(xmlReader) as List<SerializableEntry<T, U>>;
            return this.ToDictionary(entries);
        }

        public Dictionary<T, U> Deserialize(TextReader textReader)
        {
            List<SerializableEntry<T, U>> entries = this.serializer.Deserialize(textReader) as List<SerializableEntry<T, U>>;
            return this.ToDictionary(entries);
        }

        public Dictionary<T, U> Deserialize(Stream stream)
        {
            List<SerializableEntry<T, U>> entries = this.serializer.Deserialize(stream) as List<SerializableEntry<T, U>>;
            return this.ToDictionary(entries);
        }

        private Dictionary<T, U> ToDictionary(List<SerializableEntry<T, U>> entries)
        {
            // Capacity is preset to the entry count; Add throws ArgumentException if the XML holds
            // the same key twice.
            Dictionary<T, U> dictionary = new Dictionary<T, U>(entries.Count);
            foreach (SerializableEntry<T, U> structure in entries)
            {
                dictionary.Add(structure.Key, structure.Value);
            }
            return dictionary;
        }

        /// <summary>
        /// XmlSerializer reads and writes public fields of a public type, so Key and Value must
        /// stay public; a struct always has the parameterless constructor it needs.
        /// </summary>
        public struct SerializableEntry<V, W>
        {
            public SerializableEntry(KeyValuePair<V, W> keyValuePair)
            {
                this.Key = keyValuePair.Key;
                this.Value = keyValuePair.Value;
            }

            public V Key;
            public W Value;
        }

        /// <summary>
        /// Built once per instance for exactly the List type that ToEntries produces and the
        /// Deserialize methods cast to.
        /// </summary>
        private XmlSerializer serializer = new XmlSerializer(typeof(List<DictionarySerializer<T, U>.SerializableEntry<T,U>>));
    }
}
