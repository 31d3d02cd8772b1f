/*
 * Compresses strings with LZ4 and restores them, logging sizes around each step. Strings are
 * turned into raw UTF-16 bytes, two per character, so only the matching DecompressString reads the
 * output back correctly.
 */
using UnityEngine;
using System;
using LZ4Sharp;

public static class DataCompression
{
	public static byte[] CompressString(string text)
	{
		// This logs characters, not bytes; 100 characters feed 200 bytes to LZ4.
		Debug.Log("Size before Compression: " + text.Length);
		
		byte[] compressedData = LZ4.Compress(GetBytes(text));
		
		Debug.Log("Size After Compression: " + compressedData.Length);
		
		return compressedData;
	}
	
	public static string DecompressString(byte[] compressedData)
	{
		Debug.Log("Size before Decompression: " + compressedData.Length);
		
		string decompressedText = GetString(LZ4.Decompress(compressedData));
		
		Debug.Log("Size after Decompression: " + decompressedText.Length);
		
		return decompressedText;
	}
	
	private static byte[] GetBytes(string str) 
	{
		var bytes = new Byte[str.Length * sizeof(char)];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}

	private static string GetString(byte[] bytes) 
	{
		// Expects an even byte count, as GetBytes produces.
		var chars = new char[bytes.Length / sizeof(char)];
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}
}
