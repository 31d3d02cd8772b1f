using System;
using System.Runtime.InteropServices;

namespace DotZLib
{
	/// <summary>
	/// The zlib stream state passed to the native functions.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ZStream
	{
		public IntPtr next_in;
		/// <summary>
		/// 32-bit to match the native uInt field on every platform.
		/// </summary>
		public uint avail_in;
		public IntPtr total_in;

		public IntPtr next_out;
		public uint avail_out;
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
