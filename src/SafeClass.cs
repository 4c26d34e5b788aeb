/*
 * Turns hex ciphertext back into UTF-8 text with AES-CBC, keyed by a string's UTF-8 bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace taltanor.system;

public static class SafeClass
{
	public static string default_key = "TaltanorSafeKey1";

	public static string Decrypt(string text, string key)
	{
		using Aes aes = Aes.Create();
		aes.Key = Encoding.UTF8.GetBytes(key);
		// The key bytes double as the IV.
		return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromHexString(text), aes.Key));
	}
}
