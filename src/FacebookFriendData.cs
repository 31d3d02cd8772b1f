/// <summary>
/// A Facebook friend as listed by the friend picker: installed is true for friends who already
/// play, false for friends who can be invited.
/// </summary>
public class FacebookFriendData
{
	public string id;
	public string name;
	public string pictureUrl;
	public bool installed;
}
