// Stands in for the common SerializableDictionary helper: a Dictionary that XmlSerializer can write
// and read back (IXmlSerializable), used in the game's saved data. Each pair is written as
// <item><key>..</key><value>..</value></item>, key and value by XmlSerializer of their types.
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
	static readonly XmlSerializerNamespaces NoNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

	public XmlSchema GetSchema()
	{
		return null;
	}

	public void ReadXml(XmlReader reader)
	{
		var keySerializer = new XmlSerializer(typeof(TKey));
		var valueSerializer = new XmlSerializer(typeof(TValue));
		bool empty = reader.IsEmptyElement;
		reader.Read();
		if (empty)
		{
			return;
		}
		while (reader.MoveToContent() != XmlNodeType.EndElement)
		{
			reader.ReadStartElement("item");
			reader.ReadStartElement("key");
			TKey key = (TKey)keySerializer.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadStartElement("value");
			TValue value = (TValue)valueSerializer.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadEndElement();
			this[key] = value;
		}
		reader.ReadEndElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		var keySerializer = new XmlSerializer(typeof(TKey));
		var valueSerializer = new XmlSerializer(typeof(TValue));
		foreach (KeyValuePair<TKey, TValue> pair in this)
		{
			writer.WriteStartElement("item");
			writer.WriteStartElement("key");
			keySerializer.Serialize(writer, pair.Key, NoNamespaces);
			writer.WriteEndElement();
			writer.WriteStartElement("value");
			valueSerializer.Serialize(writer, pair.Value, NoNamespaces);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}
}
