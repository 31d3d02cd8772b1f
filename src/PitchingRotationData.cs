using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's rotation: a running game number and, per starting pitcher, the number of the last
/// game he started. A pitcher who never started reads as game 0.
/// </summary>
[Serializable]
[XmlType("PitchingRotationData")]
public class PitchingRotationData : Serializable<PitchingRotationData>
{
	/// <summary>
	/// One pitcher and the number of the last game he started.
	/// </summary>
	[XmlType("PitcherLastGame")]
	public class PitcherLastGame
	{
		[XmlAttribute("ID")]
		public string ID { get; set; }

		[XmlAttribute("GameNumber")]
		public int GameNumber { get; set; }
	}

	[XmlAttribute("NextGameNumber")]
	public int NextGameNumber { get; set; }

	[XmlElement("Pitcher")]
	public List<PitcherLastGame> Pitchers { get; set; }

	public PitchingRotationData() {
		Pitchers = new List<PitcherLastGame>();
	}

	public int Get(string ID) {
		PitcherLastGame entry = Pitchers.Find(p => p.ID == ID);
		if (entry != null) {
			return entry.GameNumber;
		}
		return 0;
	}

	public void Set(string ID, int gameNumber) {
		PitcherLastGame entry = Pitchers.Find(p => p.ID == ID);
		if (entry == null) {
			entry = new PitcherLastGame();
			entry.ID = ID;
			Pitchers.Add(entry);
		}
		entry.GameNumber = gameNumber;
	}
}
