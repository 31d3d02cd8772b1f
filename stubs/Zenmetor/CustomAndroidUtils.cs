// Stands in for the maker's Android utilities (CustomAndroidUtils): the first-launch flag, and the
// update and query hooks of the app store, which have nothing to do on this machine.
public class CustomAndroidUtils
{
	static CustomAndroidUtils instance;

	public static CustomAndroidUtils Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CustomAndroidUtils();
			}
			return instance;
		}
	}

	/// <summary>True until the game clears it after its first launch.</summary>
	public bool FirstLaunch = true;

	public void HandleUpdates()
	{
	}

	public void SendQueries()
	{
	}
}
