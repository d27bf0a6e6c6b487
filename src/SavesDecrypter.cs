/*
 * Decrypts the UTF-8 text of data.json in the persistent data folder and writes the result beside
 * it as out.json; does nothing when data.json is absent.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class SavesDecrypter 
{
	public void Decrypt()
	{
		if (File.Exists(Application.persistentDataPath + "/data.json"))
		{
			var json = Encoding.UTF8.GetString(File.ReadAllBytes(Application.persistentDataPath + "/data.json"));
			json = EncryptStringSample.StringCipher.Decrypt(json, "<SAVES_ENCRYPTION_KEY>");
			File.WriteAllText(Application.persistentDataPath + "/out.json", json);
		}
	}
}
