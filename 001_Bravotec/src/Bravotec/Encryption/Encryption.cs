using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Bravotec.Interfaces;

namespace Bravotec.Encryption
{
	/// <summary>
	/// DES text of the server messages and saved preferences: the password's 8 bytes are key and IV,
	/// the cipher is sent as Base64.
	/// </summary>
	public class Encryption : IEncryption
	{
		public string DESEncrypt(string textToEncrypt, string password)
		{
			using (DES des = Create(password))
			using (MemoryStream ms = new MemoryStream())
			{
				// Disposing the CryptoStream flushes the final padded block, so ToArray must come
				// after this block.
				using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
				{
					byte[] plain = Encoding.UTF8.GetBytes(textToEncrypt ?? string.Empty);
					cs.Write(plain, 0, plain.Length);
				}
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public bool Decrypt(string textToDecrypt, string password, out string plainText)
		{
			plainText = null;
			if (string.IsNullOrEmpty(textToDecrypt))
				return false;
			// Bad Base64, a wrong key or bad padding gives false, with plainText left null.
			try
			{
				using (DES des = Create(password))
				{
					byte[] cipher = Convert.FromBase64String(textToDecrypt);
					plainText = Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
					return true;
				}
			}
			catch (FormatException) { return false; }
			catch (CryptographicException) { return false; }
		}

		public static string GenerateMD5(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash)
					sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}

		private static DES Create(string password)
		{
			byte[] key = new byte[8];
			// Only the password's first 8 UTF-8 bytes count; shorter ones are zero-filled.
			Array.Copy(Encoding.UTF8.GetBytes(password), key, Math.Min(8, Encoding.UTF8.GetByteCount(password)));
			DES des = DES.Create();
			des.Key = key;
			// The key is also the IV, so one text and password always give the same cipher text.
			des.IV = key;
			return des;
		}
	}
}
