/*
 * Encrypts strings with DES and decrypts them again, taking the key and IV from two public static
 * fields that every call reads. Encrypt turns UTF-8 text into Base64 ciphertext and Decrypt
 * reverses those steps, so a value decrypts only while both fields hold what they held when it was
 * encrypted.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace MivoZa
{
	public class StringEncrypt
	{
		/// <summary>
		/// DES needs an 8-byte key and IV, so each field must encode to exactly 8 ASCII bytes;
		/// other lengths make the Key or IV setter throw.
		/// </summary>
		public static string cryptoKey = "CHANGEME";
		public static string cryptoIV = "CHANGEIV"; //IV長度為8 bytes, 64 bits

		/// <summary>
		/// 使用DES加密法加密字串
		/// </summary>
		/// <param name="plain">原始字串</param>
		/// <returns>加密後字串</returns>
		public static string Encrypt(string plain)
		{
			DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
			byte[] desKeyWord = Encoding.ASCII.GetBytes(cryptoKey);
			byte[] desIV = Encoding.ASCII.GetBytes(cryptoIV);

			byte[] plainByte = Encoding.UTF8.GetBytes(plain);

			desProvider.Key = desKeyWord;
			desProvider.IV = desIV;

			string encrypted = "";
			using (MemoryStream msEncrypt = new MemoryStream())
			using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, desProvider.CreateEncryptor(), CryptoStreamMode.Write))
			{
				csEncrypt.Write(plainByte, 0, plainByte.Length);
				// FlushFinalBlock writes the padded last block, and it must run before the stream
				// is read.
				csEncrypt.FlushFinalBlock();
				encrypted = Convert.ToBase64String(msEncrypt.ToArray());
			}

			return encrypted;
		}

		/// <summary>
		/// 使用DES加密法解密字串
		/// </summary>
		/// <param name="encrypted">加密字串</param>
		/// <returns>原始字串</returns>
		public static string Decrypt(string encrypted)
		{
			DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
			byte[] desKeyWord = Encoding.ASCII.GetBytes(cryptoKey);
			byte[] desIV = Encoding.ASCII.GetBytes(cryptoIV); //IV長度為8 bytes, 64 bits

			desProvider.Key = desKeyWord;
			desProvider.IV = desIV;

			// Bad Base64 throws FormatException here, and a wrong key, IV or damaged data throws
			// CryptographicException at FlushFinalBlock.
			byte[] encryptByte = Convert.FromBase64String(encrypted);
			using (MemoryStream msDecrypt = new MemoryStream())
			using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, desProvider.CreateDecryptor(), CryptoStreamMode.Write))
			{
				csDecrypt.Write(encryptByte, 0, encryptByte.Length);
				csDecrypt.FlushFinalBlock();
				return Encoding.UTF8.GetString(msDecrypt.ToArray());
			}
		}
	}
}
