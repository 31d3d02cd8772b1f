using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// Stats per player, keyed by player ID. A player or stat never set reads as 0. Saved as one
/// &lt;Player ID="..."&gt; child per player, holding that player's Stat elements.
/// </summary>
[Serializable]
[XmlRoot("DictionaryOfStats")]
public class DictionaryOfStats : Serializable<DictionaryOfStats>, IXmlSerializable
{
	private Dictionary<string, Stats> items = new Dictionary<string, Stats>();

	public Dictionary<string, Stats> Items {
		get { return items; }
	}

	public int Get(string ID, EStats stat) {
		Stats stats;
		if (ID != null && items.TryGetValue(ID, out stats)) {
			return stats.Get(stat);
		}
		return 0;
	}

	/// <summary>
	/// Creates the player's entry when it is missing.
	/// </summary>
	public void Set(string ID, EStats stat, int value) {
		GetOrAdd(ID).Set(stat, value);
	}

	public void AddTo(string ID, EStats stat, int amount) {
		GetOrAdd(ID).AddTo(stat, amount);
	}

	private Stats GetOrAdd(string ID) {
		Stats stats;
		if (!items.TryGetValue(ID, out stats)) {
			stats = new Stats();
			items.Add(ID, stats);
		}
		return stats;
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
			string ID = reader.GetAttribute("ID");
			if (reader.LocalName == "Player" && ID != null) {
				Stats stats = new Stats();
				stats.ReadXml(reader);
				items[ID] = stats;
			}
			else {
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	public void WriteXml(XmlWriter writer) {
		foreach (KeyValuePair<string, Stats> item in items) {
			writer.WriteStartElement("Player");
			writer.WriteAttributeString("ID", item.Key);
			item.Value.WriteXml(writer);
			writer.WriteEndElement();
		}
	}
}
