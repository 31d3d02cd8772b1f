// Stands in for DotZLib's ZlibNativeIos, the IZlibNative that binds to the platform's built-in zlib.
// Here it binds to this machine's zlib (libz.so.1) through DllImport. Compiled into the game's
// assembly, beside src/DotZLib/.
using System;
using System.Runtime.InteropServices;

namespace DotZLib
{
	/// <summary>
	/// Each Native_ method passes its arguments to the libz export of the same name and returns
	/// that function's result. zlibCompileFlags, crc32 and adler32 deal in zlib's uLong, which is
	/// 64-bit on 64-bit Linux, so they are declared with nuint and their results are cut to uint
	/// for IZlibNative. The int lengths are cast to zlib's uInt.
	/// </summary>
	public class ZlibNativeIos : IZlibNative
	{
		const string Lib = "libz.so.1";

		[DllImport(Lib)] static extern nuint zlibCompileFlags();
		[DllImport(Lib)] static extern IntPtr zlibVersion();
		[DllImport(Lib)] static extern IntPtr gzopen(string name, string mode);
		[DllImport(Lib)] static extern int gzclose(IntPtr gzFile);
		[DllImport(Lib)] static extern int gzwrite(IntPtr gzFile, IntPtr data, uint length);
		[DllImport(Lib)] static extern int gzread(IntPtr gzFile, IntPtr data, uint length);
		[DllImport(Lib)] static extern int gzgetc(IntPtr gzFile);
		[DllImport(Lib)] static extern int gzputc(IntPtr gzFile, int c);
		[DllImport(Lib)] static extern int inflateInit_(ref ZStream sz, string vs, int size);
		[DllImport(Lib)] static extern int inflateInit2_(ref ZStream sz, int winBits, string vs, int size);
		[DllImport(Lib)] static extern int inflate(ref ZStream sz, int flush);
		[DllImport(Lib)] static extern int inflateReset(ref ZStream sz);
		[DllImport(Lib)] static extern int inflateEnd(ref ZStream sz);
		[DllImport(Lib)] static extern int deflateInit_(ref ZStream sz, int level, string vs, int size);
		[DllImport(Lib)] static extern int deflate(ref ZStream sz, int flush);
		[DllImport(Lib)] static extern int deflateReset(ref ZStream sz);
		[DllImport(Lib)] static extern int deflateEnd(ref ZStream sz);
		[DllImport(Lib)] static extern nuint crc32(nuint crc, IntPtr data, uint length);
		[DllImport(Lib)] static extern nuint adler32(nuint adler, IntPtr data, uint length);

		public uint Native_zlibCompileFlags() { return (uint)zlibCompileFlags(); }
		public IntPtr Native_zlibVersion() { return zlibVersion(); }

		public IntPtr Native_gzopen(string name, string mode) { return gzopen(name, mode); }
		public int Native_gzclose(IntPtr gzFile) { return gzclose(gzFile); }
		public int Native_gzwrite(IntPtr gzFile, IntPtr data, int length) { return gzwrite(gzFile, data, (uint)length); }
		public int Native_gzread(IntPtr gzFile, IntPtr data, int length) { return gzread(gzFile, data, (uint)length); }
		public int Native_gzgetc(IntPtr gzFile) { return gzgetc(gzFile); }
		public int Native_gzputc(IntPtr gzFile, int c) { return gzputc(gzFile, c); }

		public int Native_inflateInit_(ref ZStream sz, string vs, int size) { return inflateInit_(ref sz, vs, size); }
		public int Native_inflateInit2_(ref ZStream sz, int winBits, string vs, int size) { return inflateInit2_(ref sz, winBits, vs, size); }
		public int Native_inflate(ref ZStream sz, int flush) { return inflate(ref sz, flush); }
		public int Native_inflateReset(ref ZStream sz) { return inflateReset(ref sz); }
		public int Native_inflateEnd(ref ZStream sz) { return inflateEnd(ref sz); }

		public int Native_deflateInit_(ref ZStream sz, int level, string vs, int size) { return deflateInit_(ref sz, level, vs, size); }
		public int Native_deflate(ref ZStream sz, int flush) { return deflate(ref sz, flush); }
		public int Native_deflateReset(ref ZStream sz) { return deflateReset(ref sz); }
		public int Native_deflateEnd(ref ZStream sz) { return deflateEnd(ref sz); }

		public uint Native_crc32(uint crc, IntPtr data, uint length) { return (uint)crc32(crc, data, length); }
		public uint Native_adler32(uint adler, IntPtr data, uint length) { return (uint)adler32(adler, data, length); }
	}
}
