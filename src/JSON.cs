/*
 * Writes an object as JSON text to a file under the persistent data folder, and reads such a file
 * back into an existing object. Either way, the bytes can pass through a cipher that
 * SerializeTools builds from a company name and a product name. Save always takes those names from
 * Application. The three short Load overloads only build a full path with SerializeTools.FullPath
 * and hand it, with the names, to the six-argument Load, which builds its decryptor from whatever
 * names it receives.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml.Serialization;


using System.Security.Cryptography;


public class JSON : MonoBehaviour
{
	public static void Save<T>(T obj, string fileName, bool useEncryption)
	{
		string path = SerializeTools.PathAndCreate(Application.persistentDataPath, fileName);
		Debug.Log("Saving to " + path);

		// FileMode.Create replaces any existing file of the same name, so each save starts from an
		// empty file.
		FileStream fs = new FileStream(path, FileMode.Create);


		if (useEncryption)
		{
			Debug.Log("Saving with encryption");

			CryptoStream cs = new CryptoStream(fs,
				SerializeTools.CryptoProvider(Application.companyName, Application.productName).CreateEncryptor(),
				CryptoStreamMode.Write);
					
			// CryptoStream works on bytes, so the JSON string is first turned into bytes with
			// SerializeTools' JSON encoding.
			byte[] data = SerializeTools.JSONEncoding().GetBytes(JsonUtility.ToJson(obj));
					
			cs.Write(data, 0, data.Length);
			// FlushFinalBlock pushes the last, padded cipher block out to the file before the
			// streams are closed.
			cs.FlushFinalBlock();
			cs.Close();

		} else {

			Debug.Log("Saving without encryption!");

			StreamWriter sw = new StreamWriter(fs);

			sw.Write(JsonUtility.ToJson(obj));
			sw.Close();
		}
		fs.Close();
	}

	/// <summary>
	/// The names for the path and the key come from Application here, matching the names Save uses
	/// for its encryptor.
	/// </summary>
	public static void Load<T>(ref T obj, string fileName, bool useEncryption)
	{
		Load(ref obj, SerializeTools.FullPath(Application.companyName, Application.productName, Application.bundleIdentifier, fileName), useEncryption, Application.companyName, Application.productName, fileName);
	}

	public static void Load<T>(ref T obj, string devName, string gameName, string fileName, bool useEncryption)
	{
		Load(ref obj, SerializeTools.FullPath(devName, gameName, Application.bundleIdentifier, fileName), useEncryption, devName, gameName, fileName);
	}
	public static void Load<T>(ref T obj, string devName, string gameName, string bundleIdentifier, string fileName, bool useEncryption)
	{
		Load(ref obj, SerializeTools.FullPath(devName, gameName, bundleIdentifier, fileName), useEncryption, devName, gameName, fileName);
	}



	/// <summary>
	/// FromJsonOverwrite fills the object obj already refers to, so obj must exist beforehand, and
	/// fields absent from the file keep their current values. When no file is found, only a message
	/// is logged and obj is left unchanged.
	/// </summary>
	public static void Load<T>(ref T obj, string path, bool useEncryption, string devName, string gameName, string fileName)
	{
        Debug.Log("Loading from " + path);

        if (File.Exists(path))
		{
			FileStream fs = new FileStream(path, FileMode.Open);

			if (useEncryption)
			{
				Debug.Log("Loading with decryption");

				CryptoStream cs = new CryptoStream(fs,
									SerializeTools.CryptoProvider(devName, gameName).CreateDecryptor(),
									CryptoStreamMode.Read);

				StreamReader sr = new StreamReader(cs);
				using (sr)
				{
					JsonUtility.FromJsonOverwrite(sr.ReadToEnd(), obj);
				}
				cs.Close();
				sr.Close();

			} else {

				StreamReader sr = new StreamReader(fs);
				using (sr)
				{
					JsonUtility.FromJsonOverwrite(sr.ReadToEnd(), obj);
				}
				sr.Close();
			}
			fs.Close();
		} else { Debug.Log("File doesn't exist at path " + path + " Make sure file name is correct, and Company Name/Product Name is case-sensitive, too!"); }
		
    }
}
