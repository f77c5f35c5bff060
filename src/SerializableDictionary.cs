/*
 * Lets a dictionary be written and read by XmlSerializer through IXmlSerializable. Each entry
 * becomes an item element holding a key element and a value element. Their contents come from
 * separate XmlSerializer instances for the key type and the value type. WriteXml emits only the
 * items, while the enclosing element, named Dictionary by default, is written by the caller.
 * ReadXml consumes that element's start and end tags.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Brarovo.Front.ConfigManagement.Common
{
    /// <summary>
    /// Dictionary for serialization
    /// </summary>
    [Serializable]
    [XmlRoot("Dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable 
    {
        /// <summary>
        /// GetSchema
        /// </summary>
        public XmlSchema GetSchema() {
            return null;
        }
        /// <summary>
        /// Deserializes object using XmlReader
        /// </summary>
        /// <param name="reader">XmlReader to deserialize from</param>
        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // An empty element such as <Dictionary/> has no end tag, so after stepping past it the
            // method returns without reading further.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                // Expected layout of each entry, e.g.
                // <item><key><string>a</string></key><value><string>b</string></value></item> for
                // string keys and values.
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // A repeated key makes Add throw ArgumentException, which stops the read with the
                // entries added so far kept.
                this.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace between items so that the loop condition sees the dictionary's
                // closing tag.
                reader.MoveToContent();
            }
            // Consumes the dictionary's own end tag, leaving the reader on the following node.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Serializes object using XmlWriter
        /// </summary>
        /// <param name="writer">XmlWriter to serialize to</param>
        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (var key in Keys) {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, this[key]);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
    }
}
