using System;
using System.Xml.Serialization;

/// <summary>
/// The users of DebugUserDataList.xml, which LocalStorageManager plays against without a server;
/// each UserData child element becomes one entry.
/// </summary>
[Serializable]
[XmlTypeAttribute("UserDataList")]
public class UserDataList
{
	[XmlElementAttribute("UserData")]
	public UserData[] Users { get; set; }

	/// <summary>
	/// Null when no user has this ID.
	/// </summary>
	public UserData getByID(string ID) {
		if (Users == null) {
			return null;
		}
		return Array.Find(Users, user => user.ID == ID);
	}

	/// <summary>
	/// Matches the team name exactly; null when none does.
	/// </summary>
	public UserData getByName(string name) {
		if (Users == null) {
			return null;
		}
		return Array.Find(Users, user => user.Name == name);
	}
}
