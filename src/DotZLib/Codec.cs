using System;

namespace DotZLib
{
	/// <summary>
	/// Defines constants for the various flush types used with zlib
	/// </summary>
	internal enum FlushTypes
	{
		/// <summary>
		/// Values 0 to 5 line up with zlib's flush constants Z_NO_FLUSH to Z_BLOCK.
		/// </summary>
		None, Partial, Sync, Full, Finish, Block
	}
	/// <summary>
	/// Handler for the event raised when transformed data is available.
	/// </summary>
	public delegate void DataAvailableHandler( byte[] data, int startIndex, int count );

	/// <summary>
	/// Defines the interface for checksum generators to implement.
	/// </summary>
	public interface ChecksumGenerator
	{
		/// <summary>
		/// Gets the current value of the checksum.
		/// </summary>
		uint Value { get; }

		/// <summary>
		/// Resets the checksum generator to its initial value.
		/// </summary>
		void Reset();

		/// <summary>
		/// Updates the current checksum with part of an array of bytes.
		/// </summary>
		/// <param name="data">
		/// The source of the data to update with.
		/// </param>
		/// <param name="offset">
		/// Where in <paramref>data</paramref> to start updating.
		/// </param>
		/// <param name="count">
		/// The number of bytes from <paramref>data</paramref> to use.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Occurs when <paramref name="data"/> is null.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Occurs when <paramref name="offset"/> is out of range.  
		/// i.e. less than 0 or greater than data.Length.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Occurs when <paramref name="count"/> is less than 0.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Occurs when <paramref name="offset"/> and <paramref name="count"/> 
		/// do not denote a valid range of <paramref name="data"/>.
		/// </exception>
		void Update(byte[] data, int offset, int count);

		/// <summary>
		/// Updates the current checksum with an array of bytes.
		/// </summary>
		/// <param name="data">
		/// The data to update the checksum with.
		/// </param>
		void Update(byte[] data);

		/// <summary>
		/// Updates the current checksum with the data from a string.
		/// </summary>
		/// <param name="data">
		/// The string to update the checksum with.
		/// </param>
		/// <remarks>
		/// The characters in the string are converted to bytes via the UTF-8
		/// encoding.
		/// </remarks>
		void Update(string data);

		/// <summary>
		/// Updates the current checksum with the data from a string, using a 
		/// specific encoding.
		/// </summary>
		/// <param name="data">
		/// The string to update the checkum with.
		/// </param>
		/// <param name="encoding">
		/// The encoding to use.
		/// </param>
		void Update(string data, System.Text.Encoding encoding);
	}

	/// <summary>
	/// Defines the compress levels that can be used when compressing data with a 
	/// <see cref="Codec"/>
	/// </summary>
	public enum CompressLevel
	{
		/// <summary> Don't compress at all.</summary>
		None = 0,
		/// <summary>Compress the data as fast as possible.</summary>
		Fastest = 1,
		/// <summary>Compress the data as much as possible.</summary>
		Best = 9,
		/// <summary>Use the default compression level.</summary>
		Default = -1
	}

	/// <summary>
	/// Defines the interface that all Codec's must implement.  
	/// </summary>
	/// <remarks>
	/// The Codec class's provide a single interface for compressing and 
	/// decompressing blocks of data.
	/// </remarks>
	public interface Codec
	{
		/// <summary>
		/// Event that gets raised when compressed or decompressed data is available
		/// to be consumed.
		/// </summary>
		event DataAvailableHandler DataAvailable;

		/// <summary>
		/// Adds a block of data to be transformed by the codec.
		/// </summary>
		/// <param name="data">
		/// A bytes array containing the input data.
		/// </param>
		/// <param name="offset">
		/// The offset within the <paramref>data</paramref> to start reading from.
		/// </param>
		/// <param name="count">
		/// The number of bytes to read from <paramref>data</paramref>
		/// </param>
		/// <exception cref ="ArgumentNullException">
		/// The data is null.
		/// </exception>
		/// <exception cref ="ArgumentOutOfRangeException">
		/// Occurs when offset or count are invalid.  i.e less than 0 or greater
		/// than data.Length
		/// </exception>
		void Add(byte[] data, int offset, int count);

		/// <summary>
		/// Add a block of data to be transformed by the codec.
		/// </summary>
		/// <param name="data">
		/// A byte array containing the input data.
		/// </param>
		/// <exception cref ="ArgumentNullException">
		/// The value of data is null.
		/// </exception>
		void Add(byte[] data);

		/// <summary>
		/// Finish up the transformation process.
		/// </summary>
		/// <remarks>
		/// This must be called when all input has been provided via calls the 
		/// Add. If you are using the <see cref="DataAvailable"/> event to
		/// retrieve the output data it is possible that you will not get all be 
		/// of the output with just calls to Add().  This function will ensure
		/// that all output has been sent to the client before returning.
		/// </remarks>
		void Finish();

		/// <summary>
		/// Gets the checksum of all data that has been added via calls to 
		/// <see cref="Add(byte[])"/> or one of its overloads.
		/// </summary>
		uint Checksum { get; }
	}	
}
