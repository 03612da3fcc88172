// Replacement for the SerializableDictionary plug-in: a Dictionary that XmlSerializer saves as
// <item><key/><value/></item> elements and reads back.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
	public XmlSchema GetSchema() { return null; }

	public void ReadXml(XmlReader reader)
	{
		XmlSerializer keys = new XmlSerializer(typeof(TKey)), values = new XmlSerializer(typeof(TValue));
		bool empty = reader.IsEmptyElement;
		reader.Read();
		if (empty) return;
		reader.MoveToContent();
		while (reader.NodeType != XmlNodeType.EndElement)
		{
			reader.ReadStartElement("item");
			reader.ReadStartElement("key");
			TKey key = (TKey)keys.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadStartElement("value");
			TValue value = (TValue)values.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadEndElement();
			this[key] = value;
			reader.MoveToContent();
		}
		reader.ReadEndElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		XmlSerializer keys = new XmlSerializer(typeof(TKey)), values = new XmlSerializer(typeof(TValue));
		foreach (KeyValuePair<TKey, TValue> pair in this)
		{
			writer.WriteStartElement("item");
			writer.WriteStartElement("key");
			keys.Serialize(writer, pair.Key);
			writer.WriteEndElement();
			writer.WriteStartElement("value");
			values.Serialize(writer, pair.Value);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}
}
