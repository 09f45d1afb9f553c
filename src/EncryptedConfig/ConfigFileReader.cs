/*
 * Reads a text file, takes the first line containing "Config", Base64-decodes and AES-CBC decrypts
 * the text after its first '=', then copies the DbHost and DbPassword entries from the
 * comma-separated plaintext into DbCredentials. The key is derived with PBKDF2 from the passphrase
 * and salt set in the constructor.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EncryptedConfig
{
	internal class ConfigFileReader
	{
		private string iv;

		private string passphrase;

		private string salt;

		public void LoadConfigFile(string path)
		{
			string encryptedValue = "";
			string[] lines = File.ReadAllLines(path);
			if (lines.Length != 0)
			{
				int lineIndex = 0;
				while (lineIndex < lines.Length)
				{
					string line = lines[lineIndex];
					// Only the first matching line is used; the loop exits after it even if its
					// value is empty.
					if (line.Contains("Config"))
					{
						int equalsIndex = line.IndexOf('=');
						// With no '=' on the line, IndexOf returns -1 and Substring(0) keeps the
						// whole line.
						encryptedValue = line.Substring(equalsIndex + 1).Trim();
						if (encryptedValue.Length > 0)
						{
							string[] fields = this.Decrypt(encryptedValue).Split(new char[] { ',' });
							for (int i = 0; i < fields.Length; i++)
							{
								string field = fields[i];
								if (field.Contains("DbHost"))
								{
									string[] hostParts = field.Split(new char[] { ':' });
									DatabaseCredentials.DbCredentials.SetDbHost(hostParts[1].Trim().Replace("\"", ""));
								}
								if (field.Contains("DbPassword"))
								{
									// Limiting the split to two parts keeps any ':' inside the
									// password, whereas the host split is unlimited, so
									// "DbHost":"h:5432" yields only h.
									string[] passwordParts = field.Split(new char[] { ':' }, 2);
									DatabaseCredentials.DbCredentials.SetDbPassword(passwordParts[1].Trim().Replace("\"", ""));
								}
								// Stops once both values are non-empty, which also counts values
								// left over from an earlier load.
								if (!string.IsNullOrEmpty(DatabaseCredentials.DbCredentials.GetDbHost()) & !string.IsNullOrEmpty(DatabaseCredentials.DbCredentials.GetDbPassword()))
								{
									break;
								}
							}
						}
						break;
					}
					else
					{
						lineIndex++;
					}
				}
			}
		}

		private string Decrypt(string encryptedText)
		{
			string plainText;
			using (AesCryptoServiceProvider aesCryptoServiceProvider = new AesCryptoServiceProvider())
			{
				ICryptoTransform cryptoTransform = this.CreateTransform(aesCryptoServiceProvider, false);
				byte[] encryptedBytes = Convert.FromBase64String(encryptedText);
				plainText = Encoding.UTF8.GetString(cryptoTransform.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length));
			}
			return plainText;
		}

		private ICryptoTransform CreateTransform(AesCryptoServiceProvider aes, bool encrypt)
		{
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			// 65536 iterations; the 16 bytes taken below give an AES-128 key.
			Rfc2898DeriveBytes keyDerivation = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(this.passphrase), Encoding.UTF8.GetBytes(this.salt), 65536);
			// The iv string must encode to exactly 16 UTF-8 bytes, the AES block size, or this
			// assignment throws.
			aes.IV = Encoding.UTF8.GetBytes(this.iv);
			aes.Key = keyDerivation.GetBytes(16);
			return (encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor());
		}

		public ConfigFileReader() {
			this.iv = "YOUR_IV_16_CHARS";
			this.passphrase = "YOUR_PASSPHRASE";
			this.salt = "YOUR_SALT_VALUE";
		}
	}
}
