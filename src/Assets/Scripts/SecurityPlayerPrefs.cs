/*
 * Stores a string in PlayerPrefs AES-encrypted and Base64-encoded, and reads it back with the same
 * secret. The secret is assigned as both key and IV, so it must be 16 bytes, the IV length.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class SecurityPlayerPrefs {

	public static void SetString (string key, string value, byte[] secret) {
		using (Aes aes = Cipher(secret)) {
			byte[] plain = Encoding.UTF8.GetBytes(value);
			PlayerPrefs.SetString(key, Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length)));
		}
	}

	public static string GetString (string key, byte[] secret) {
		string stored = PlayerPrefs.GetString(key, "");
		// A key with nothing stored skips decryption entirely.
		if (stored == "") return "";
		using (Aes aes = Cipher(secret)) {
			byte[] data = Convert.FromBase64String(stored);
			return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
		}
	}

	static Aes Cipher (byte[] secret) {
		Aes aes = Aes.Create();
		aes.Key = secret;
		aes.IV = secret;
		return aes;
	}
}
