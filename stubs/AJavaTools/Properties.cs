// Stands in for the maker's Android build-properties helper (AJavaTools.Properties). No properties
// file ships with this build, so every property gives the caller's default; the build is not the
// Amazon one.
namespace AJavaTools
{
	public static class Properties
	{
		public static int GetPropertyInt(string name, int defaultValue)
		{
			return defaultValue;
		}

		public static bool GetPropertyBool(string name, bool defaultValue)
		{
			return defaultValue;
		}

		public static string GetBuildTag()
		{
			return Zenmetor.UnityBuildSystem.BuildInfo.buildTag;
		}

		public static bool IsBuildAmazon()
		{
			return false;
		}
	}
}
