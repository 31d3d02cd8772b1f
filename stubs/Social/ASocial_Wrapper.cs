// Stands in for the maker's social plugin wrapper (ASocial_Wrapper: game services, app invites,
// Facebook). Nothing is ever signed in: no services, no friends, no invites or requests are sent.
using System.Collections.Generic;
using Zenmetor.Plugins.ASocial;

public class ASocial_Wrapper
{
	public static readonly ASocial_Wrapper Instance = new ASocial_Wrapper();

	public readonly GameServices AndroidGameServices = new GameServices();
	public readonly Invites AppInvites = new Invites();
	public readonly FacebookSocial Facebook = new FacebookSocial();

	/// <summary>The platform game services (leaderboards, achievements, friends).</summary>
	public class GameServices
	{
		public bool IsPgsSupported { get { return false; } }
		public bool IsSignedIn { get { return false; } }
		public string DisplayName { get { return string.Empty; } }

		/// <summary>Set when a sign-in is for showing the friends dialog afterwards.</summary>
		public bool ShowFriendDialog { get; set; }

		/// <summary>The sign-in fails; a caller waiting for the friends dialog gets the no-friends answer.</summary>
		public void SignIn()
		{
			if (ShowFriendDialog)
			{
				ShowFriendDialog = false;
				PlayGameServices.LoadFriends();
			}
		}

		public void SignOut()
		{
		}

		public void ShowAchievements()
		{
		}

		public void ShowLeaderboards()
		{
		}

		public void GetCurrentLeaderboardValues()
		{
		}

		public void IncrementLeaderboardScore(System.Enum leaderboard, int amount)
		{
		}

		/// <summary>The achievement is the game's own type, taken as object.</summary>
		public void UpdateAchievementIncremental(object achievement, int value)
		{
		}
	}

	public class Invites
	{
		public void ShowAppInviteDialog()
		{
		}
	}

	/// <summary>The sign-in handed to the game server SDK; it stays NOT_STARTED.</summary>
	public class FacebookSocial : zenmetor.Telbeto.FacebookWrapper
	{
		public zenmetor.Telbeto.FacebookStatus status { get { return zenmetor.Telbeto.FacebookStatus.NOT_STARTED; } }

		public IList<FacebookUser> GetFriends(bool appUsers)
		{
			return new List<FacebookUser>();
		}

		public void SendAppRequest(List<string> friendIds, bool filterAppUsers)
		{
		}

		/// <summary>The friend is the game's own type, taken as object.</summary>
		public void SendAppRequest(object friend)
		{
		}
	}
}
