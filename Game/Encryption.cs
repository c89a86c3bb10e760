using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-GCM with a fixed key: Base64 of nonce (12 bytes), tag (16) and cipher text. The tag makes
/// DecryptString throw on anything that EncryptString did not produce.
/// </summary>
public static class Encryption
{
	static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("BelbeRia save file key"));

	public static string EncryptString(string str)
	{
		byte[] plain = Encoding.UTF8.GetBytes(str), data = new byte[28 + plain.Length];
		RandomNumberGenerator.Fill(data.AsSpan(0, 12));
		using (AesGcm aes = new AesGcm(key, 16))
			aes.Encrypt(data.AsSpan(0, 12), plain, data.AsSpan(28), data.AsSpan(12, 16));
		return Convert.ToBase64String(data);
	}

	public static string DecryptString(string str)
	{
		byte[] data = Convert.FromBase64String(str), plain = new byte[data.Length - 28];
		using (AesGcm aes = new AesGcm(key, 16))
			aes.Decrypt(data.AsSpan(0, 12), data.AsSpan(28), data.AsSpan(12, 16), plain);
		return Encoding.UTF8.GetString(plain);
	}
}
