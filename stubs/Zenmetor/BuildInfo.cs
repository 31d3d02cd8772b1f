// Stands in for the maker's build system info (Zenmetor.UnityBuildSystem.BuildInfo): the tag of
// this build, a local one.
namespace Zenmetor.UnityBuildSystem
{
	public static class BuildInfo
	{
		public static readonly string buildTag = "local";
	}
}
