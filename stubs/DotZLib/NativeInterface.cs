// Stands in for DotZLib's NativeInterface: the zlib binding (DotZLib.IZlibNative) in use.
// Compiled into the game's assembly, beside src/DotZLib/.
namespace DotZLib
{
	public static class NativeInterface
	{
		public static IZlibNative Current { get; set; }
	}
}
