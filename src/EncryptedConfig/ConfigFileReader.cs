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
			string str = "";
			string[] strArrays = File.ReadAllLines(path);
			if ((int)strArrays.Length != 0)
			{
				string[] strArrays1 = strArrays;
				int num = 0;
				while (num < (int)strArrays1.Length)
				{
					string str1 = strArrays1[num];
					if (str1.Contains("Config"))
					{
						int num1 = str1.IndexOf('=');
						str = str1.Substring(num1 + 1).Trim();
						if (str.Length > 0)
						{
							string[] strArrays2 = this.Decrypt(str).Split(new char[] { ',' });
							string[] strArrays3 = strArrays2;
							for (int i = 0; i < (int)strArrays3.Length; i++)
							{
								string str2 = strArrays3[i];
								if (str2.Contains("DbHost"))
								{
									string[] strArrays4 = str2.Split(new char[] { ':' });
									DatabaseCredentials.DbCredentials.SetDbHost(strArrays4[1].Trim().Replace("\"", ""));
								}
								if (str2.Contains("DbPassword"))
								{
									string[] strArrays5 = str2.Split(new char[] { ':' }, 2);
									DatabaseCredentials.DbCredentials.SetDbPassword(strArrays5[1].Trim().Replace("\"", ""));
								}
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
						num++;
					}
				}
			}
		}

		private string Decrypt(string encryptedText)
		{
			string @string;
			using (AesCryptoServiceProvider aesCryptoServiceProvider = new AesCryptoServiceProvider())
			{
				ICryptoTransform cryptoTransform = this.CreateTransform(aesCryptoServiceProvider, false);
				byte[] numArray = Convert.FromBase64String(encryptedText);
				@string = Encoding.UTF8.GetString(cryptoTransform.TransformFinalBlock(numArray, 0, (int)numArray.Length));
			}
			return @string;
		}

		private ICryptoTransform CreateTransform(AesCryptoServiceProvider aes, bool encrypt)
		{
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			Rfc2898DeriveBytes rfc2898DeriveByte = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(this.passphrase), Encoding.UTF8.GetBytes(this.salt), 65536);
			aes.IV = Encoding.UTF8.GetBytes(this.iv);
			aes.Key = rfc2898DeriveByte.GetBytes(16);
			return (encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor());
		}

		public ConfigFileReader() {
			this.iv = "YOUR_IV_16_CHARS";
			this.passphrase = "YOUR_PASSPHRASE";
			this.salt = "YOUR_SALT_VALUE";
		}
	}
}
