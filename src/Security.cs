using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ProEdit2
{
	/// <summary>
	/// Encrypts column values with AES under a key derived from a text key. The result is base64
	/// (random IV first), so it fits a varchar column and holds no apostrophes.
	/// </summary>
	public class Security
	{
		private static SymmetricAlgorithm Create(string key)
		{
			Aes aes = Aes.Create();
			aes.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
			return aes;
		}

		public static string Encrypt(string value, string key)
		{
			using(SymmetricAlgorithm aes = Create(key))
			{
				aes.GenerateIV();
				byte[] plain = Encoding.UTF8.GetBytes(value);
				byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
				byte[] result = new byte[aes.IV.Length + cipher.Length];
				aes.IV.CopyTo(result, 0);
				cipher.CopyTo(result, aes.IV.Length);
				return Convert.ToBase64String(result);
			}
		}

		/// <summary>
		/// Text that does not decrypt with this key is given back as it is.
		/// </summary>
		public static string Decrypt(string value, string key)
		{
			try
			{
				using(SymmetricAlgorithm aes = Create(key))
				{
					byte[] data = Convert.FromBase64String(value);
					byte[] iv = new byte[aes.BlockSize / 8];
					Array.Copy(data, iv, iv.Length);
					aes.IV = iv;
					byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
					return Encoding.UTF8.GetString(plain);
				}
			}
			catch(Exception)
			{
				return value;
			}
		}
	}
}
