// Stands in for the platform game-services plugin's friends list (PlayGameServices). Nobody is
// signed in, so loading finds no list; the plugin then tells the game by the message
// "GoogleFriendsAreLoaded", sent to every active object as a native plugin's message is.
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	public class Friend
	{
		public string PlayerId;
		public string DisplayName;
		public bool HasAppInstalled;
	}

	/// <summary>Null until a load finds friends.</summary>
	public static List<Friend> FriendsList { get; private set; }

	public static void LoadFriends()
	{
		var told = new HashSet<GameObject>();
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (told.Add(behaviour.gameObject))
			{
				behaviour.gameObject.SendMessage("GoogleFriendsAreLoaded", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
