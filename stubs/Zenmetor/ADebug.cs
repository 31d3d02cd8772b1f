// Stands in for the maker's debug-log helper (ADebug): logs through the engine's Debug. This is a
// release build, not a debug one.
public static class ADebug
{
	public static void Log(string message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void LogError(string message)
	{
		UnityEngine.Debug.LogError(message);
	}

	public static bool IsBuildDebug()
	{
		return false;
	}
}
