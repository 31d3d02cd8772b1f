using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// Counting stats of one team or one player, keyed by EStats. A stat never set reads as 0. Saved
/// as one &lt;Stat Key="Hits" Value="3" /&gt; child per stored stat; a key this build does not know
/// is skipped when loading.
/// </summary>
[Serializable]
[XmlRoot("Stats")]
public class Stats : Serializable<Stats>, IXmlSerializable
{
	private Dictionary<EStats, int> items = new Dictionary<EStats, int>();

	public Dictionary<EStats, int> Items {
		get { return items; }
	}

	public int Get(EStats stat) {
		int value;
		items.TryGetValue(stat, out value);
		return value;
	}

	public void Set(EStats stat, int value) {
		items[stat] = value;
	}

	/// <summary>
	/// Negative amounts subtract, e.g. taking back an at-bat for a sacrifice fly.
	/// </summary>
	public void AddTo(EStats stat, int amount) {
		items[stat] = Get(stat) + amount;
	}

	public XmlSchema GetSchema() {
		return null;
	}

	public void ReadXml(XmlReader reader) {
		items.Clear();
		bool isEmpty = reader.IsEmptyElement;
		reader.ReadStartElement();
		if (isEmpty) {
			return;
		}

		while (reader.MoveToContent() == XmlNodeType.Element) {
			EStats stat;
			if (reader.LocalName == "Stat" && Enum.TryParse(reader.GetAttribute("Key"), out stat)) {
				items[stat] = XmlConvert.ToInt32(reader.GetAttribute("Value"));
			}
			reader.Skip();
		}
		reader.ReadEndElement();
	}

	public void WriteXml(XmlWriter writer) {
		foreach (KeyValuePair<EStats, int> item in items) {
			writer.WriteStartElement("Stat");
			writer.WriteAttributeString("Key", item.Key.ToString());
			writer.WriteAttributeString("Value", XmlConvert.ToString(item.Value));
			writer.WriteEndElement();
		}
	}
}
