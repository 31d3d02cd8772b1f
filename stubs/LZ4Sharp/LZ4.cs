// Stands in for LZ4Sharp's LZ4 (the block compressor DataCompression uses for game blobs).
// Hands on to NuGet K4os.Compression.LZ4; the pickle format stores the original length, so
// Decompress needs no length from the caller.
using K4os.Compression.LZ4;

namespace LZ4Sharp
{
	public static class LZ4
	{
		public static byte[] Compress(byte[] input)
		{
			return LZ4Pickler.Pickle(input);
		}

		public static byte[] Decompress(byte[] input)
		{
			return LZ4Pickler.Unpickle(input);
		}
	}
}
