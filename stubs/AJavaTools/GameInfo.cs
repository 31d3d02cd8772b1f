// Stands in for the maker's Android app-info helper (AJavaTools.GameInfo): package name and the
// app's files folders, here under the machine's temp folder.
using System.IO;

namespace AJavaTools
{
	public static class GameInfo
	{
		public static string GetPackageName()
		{
			return "local.baseball";
		}

		public static string GetFilesPath()
		{
			return Folder("files");
		}

		/// <summary>Ends with a separator: callers append names to it directly.</summary>
		public static string GetExternalFilesPath()
		{
			return Folder("external") + Path.DirectorySeparatorChar;
		}

		static string Folder(string name)
		{
			string path = Path.Combine(Path.GetTempPath(), GetPackageName(), name);
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
