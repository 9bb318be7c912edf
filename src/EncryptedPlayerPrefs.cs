/*
 * Stores ints and floats in PlayerPrefs under a hashed name, encrypted with AES-CBC. Write
 * prefixes each value with its key and Read checks that prefix. Any missing, malformed or foreign
 * entry makes Read return null, and the Get methods then fall back to their default.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with keys hashed and values encrypted, each value bound to its key. A value that
/// does not decrypt, or was made for another key, reads as the default.
/// </summary>
public static class EncryptedPlayerPrefs {

	/// <summary>
	/// The 32-byte SHA-256 digest serves as the AES key, so the cipher runs as AES-256.
	/// </summary>
	private static readonly byte[] secret = SHA256.HashData(Encoding.UTF8.GetBytes("EncryptedPlayerPrefs secret"));

	private static string HashKey(string key) {
		// The stored name is a hex SHA-256 digest, so the same key always maps to the same name
		// and a second Write replaces the first.
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key + Convert.ToBase64String(secret))));
	}

	private static byte[] Iv(string key) {
		// The MD5 digest is 16 bytes, the AES block size. The IV depends only on the key, so Read
		// can rebuild it without storing it.
		return MD5.HashData(Encoding.UTF8.GetBytes(key));
	}

	private static void Write(string key, string value) {
		using (Aes aes = Aes.Create()) {
			aes.Key = secret;
			// Because the key is inside the ciphertext, an entry copied under another key's name
			// fails the prefix check in Read.
			byte[] plain = Encoding.UTF8.GetBytes(key + "|" + value);
			PlayerPrefs.SetString(HashKey(key), Convert.ToBase64String(aes.EncryptCbc(plain, Iv(key))));
		}
	}

	private static string Read(string key) {
		string stored = PlayerPrefs.GetString(HashKey(key), null);
		if (stored == null) {
			return null;
		}
		try {
			using (Aes aes = Aes.Create()) {
				aes.Key = secret;
				string plain = Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(stored), Iv(key)));
				return plain.StartsWith(key + "|", StringComparison.Ordinal) ? plain.Substring(key.Length + 1) : null;
			}
		} catch (FormatException) {
			return null;
		} catch (CryptographicException) {
			return null;
		}
	}

	public static int GetInt(string key, int defaultValue) {
		int value;
		// TryParse returns false for the null that Read gives on failure, which yields
		// defaultValue.
		return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value) {
		Write(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static float GetFloat(string key, float defaultValue) {
		float value;
		return float.TryParse(Read(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetFloat(string key, float value) {
		// The "R" format round-trips, so GetFloat returns exactly the float that was set.
		Write(key, value.ToString("R", CultureInfo.InvariantCulture));
	}
}
