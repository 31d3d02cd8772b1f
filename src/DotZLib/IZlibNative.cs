using System;

namespace DotZLib
{
	/// <summary>
	/// Defines the native zlib entry points.
	/// </summary>
	public interface IZlibNative
	{
		/// <summary>
		/// Buffer arguments are passed as addresses, so the data must stay pinned for the length of
		/// each call.
		/// </summary>
		uint Native_zlibCompileFlags();
		IntPtr Native_zlibVersion();

		IntPtr Native_gzopen(string name, string mode);
		int Native_gzclose(IntPtr gzFile);
		int Native_gzwrite(IntPtr gzFile, IntPtr data, int length);
		int Native_gzread(IntPtr gzFile, IntPtr data, int length);
		int Native_gzgetc(IntPtr gzFile);
		int Native_gzputc(IntPtr gzFile, int c);

		/// <summary>
		/// vs and size are the zlib version string and the ZStream size, which zlib checks against
		/// its own build.
		/// </summary>
		int Native_inflateInit_(ref ZStream sz, string vs, int size);
		int Native_inflateInit2_(ref ZStream sz, int winBits, string vs, int size);
		int Native_inflate(ref ZStream sz, int flush);
		int Native_inflateReset(ref ZStream sz);
		int Native_inflateEnd(ref ZStream sz);

		int Native_deflateInit_(ref ZStream sz, int level, string vs, int size);
		int Native_deflate(ref ZStream sz, int flush);
		int Native_deflateReset(ref ZStream sz);
		int Native_deflateEnd(ref ZStream sz);

		uint Native_crc32(uint crc, IntPtr data, uint length);
		uint Native_adler32(uint adler, IntPtr data, uint length);
	}
}
