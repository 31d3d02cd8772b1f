/*
 * Hashes text with SHA-256 over its UTF-8 bytes and returns the digest as lower-case hex.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class HashUtils
{
    /// <summary>
    /// SHA-256 of the UTF-8 text, as 64 lower-case hex digits.
    /// </summary>
    public static string CreateSHA256Hash(string text)
    {
        byte[] hash;
        using (SHA256 sha = SHA256.Create())
        {
            hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
        }

        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            // "x2" keeps the leading zero, so byte 10 becomes "0a" and every byte adds exactly two
            // characters.
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
