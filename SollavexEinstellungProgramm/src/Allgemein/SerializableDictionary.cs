/*
 * Lets a Dictionary be written and read by XmlSerializer. Each entry becomes an item element
 * holding a key and a value element, each filled by its own XmlSerializer for TKey or TValue.
 * WriteXml and ReadXml must keep this same layout.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Sollavex.Einstellung.Programm.Allgemein
{
  /// <summary>
  /// Dicitonary-Klasse mit IXmlSerializable Unterstützung um man Dicitonarys in de XML-Serialisierung verwenden kann.
  /// </summary>
  /// <typeparam name="TKey">Typ des Schlossels.</typeparam>
  /// <typeparam name="TValue">Typ des Schlossels Wert.</typeparam>
  public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
  {
    #region IXmlSerializable member
    public XmlSchema GetSchema()
    {
      return (null);
    }

    public void ReadXml(XmlReader reader)
    {
      var keySerializer = new XmlSerializer(typeof(TKey));
      var valueSerializer = new XmlSerializer(typeof(TValue));

      // A self-closing wrapper has no end tag, so after stepping past it the method returns before
      // the final ReadEndElement.
      bool wasEmpty = reader.IsEmptyElement;
      reader.Read();

      if (wasEmpty)
        return;

      while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
      {
        reader.ReadStartElement("item");

        reader.ReadStartElement("key");
        var key = (TKey)keySerializer.Deserialize(reader);
        reader.ReadEndElement();

        reader.ReadStartElement("value");
        var value = (TValue)valueSerializer.Deserialize(reader);
        reader.ReadEndElement();

        // Add throws if the XML holds the same key twice.
        this.Add(key, value);

        reader.ReadEndElement();
        // Skips whitespace so the loop test sees the next item or the wrapper's end tag.
        reader.MoveToContent();
      }
      reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
      var keySerializer = new XmlSerializer(typeof(TKey));
      var valueSerializer = new XmlSerializer(typeof(TValue));

      // Only item elements are written here; the enclosing element comes from the caller.
      foreach (TKey key in this.Keys)
      {
        writer.WriteStartElement("item");

        writer.WriteStartElement("key");
        keySerializer.Serialize(writer, key);
        writer.WriteEndElement();

        writer.WriteStartElement("value");
        TValue value = this[key];
        valueSerializer.Serialize(writer, value);
        writer.WriteEndElement();

        writer.WriteEndElement();
      }
    }
    #endregion
  }
}
