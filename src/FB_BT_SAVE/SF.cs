using System.Security.Cryptography;

namespace FB_BT_SAVE
{
/// <summary>
/// The cipher of the save file im_0.dat and its Base64 save code (SAVELOAD_0): AES-128 in CBC mode
/// with PKCS7 padding, under a fixed key and IV of this project's own (the original ones aren't here).
/// </summary>
public static class SF
{
	static readonly byte[] KEY = { 0x3c, 0x91, 0x5e, 0x07, 0xd4, 0x6a, 0xb2, 0x18, 0x8f, 0x43, 0xe9, 0x25, 0x70, 0xcd, 0x1b, 0xa6 };
	static readonly byte[] IV = { 0x52, 0x0e, 0xc7, 0x99, 0x34, 0xfa, 0x61, 0x8d, 0x2b, 0xb4, 0x05, 0x7e, 0xe3, 0x46, 0xd0, 0x1f };

	public static byte[] EncryptByte(byte[] data)
	{
		using (Aes aes = CreateAes())
		using (ICryptoTransform tr = aes.CreateEncryptor())
		{
			return tr.TransformFinalBlock(data, 0, data.Length);
		}
	}

	/// <summary>
	/// Throws CryptographicException when the bytes were not written by EncryptByte.
	/// </summary>
	public static byte[] DecryptByte(byte[] data)
	{
		using (Aes aes = CreateAes())
		using (ICryptoTransform tr = aes.CreateDecryptor())
		{
			return tr.TransformFinalBlock(data, 0, data.Length);
		}
	}

	static Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = KEY;
		aes.IV = IV;
		return aes;
	}
}
}
