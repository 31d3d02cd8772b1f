using System;
using System.Runtime.InteropServices;

namespace DotZLib
{
	/// <summary>
	/// The zlib stream state passed to the native functions.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct ZStream
	{
		public IntPtr next_in;
		/// <summary>
		/// IntPtr-sized so the field width follows the platform pointer size, matching native
		/// unsigned long on common 32-bit and LP64 builds.
		/// </summary>
		public IntPtr avail_in;
		public IntPtr total_in;

		public IntPtr next_out;
		public IntPtr avail_out;
		public IntPtr total_out;

		private IntPtr msg;
		private IntPtr state;

		private IntPtr zalloc;
		private IntPtr zfree;
		private IntPtr opaque;

		private IntPtr data_type;
		public IntPtr adler;
		private IntPtr reserved;
	}
}
