/*
 * Saves an object to a file as XML with XmlSerializer and loads it back, optionally through a
 * cipher that SerializeTools builds from a company and a product name. Save writes under
 * Application.persistentDataPath and takes the cipher names from Application. The short Load
 * overloads build a full path with SerializeTools.FullPath and pass it to the six-argument Load.
 * That Load replaces obj with a newly deserialized instance instead of filling the existing one.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


using System.Security.Cryptography;

public class XML : MonoBehaviour
{

	public static void Save<T>(T obj, string fileName, bool useEncryption)
    {
        // The serializer follows the runtime type of obj, so a derived instance is written with
        // its own fields; a null obj would throw here.
        XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
        string path = SerializeTools.PathAndCreate(Application.persistentDataPath, fileName);
		Debug.Log("Saving to " + path);

		FileStream fileStream = new FileStream(path, FileMode.Create);


		// encrypted version
		if (useEncryption)
		{
			Debug.Log("Saving with encryption");
			using (CryptoStream encrStream = new CryptoStream(fileStream,
							SerializeTools.CryptoProvider(Application.companyName, Application.productName).CreateEncryptor(),
							CryptoStreamMode.Write))
			{
	            // The serializer's output goes, in SerializeTools' XML encoding, straight into the
	            // cipher stream, which the using block closes once writing ends.
	            XmlTextWriter writer = new XmlTextWriter(encrStream, SerializeTools.XMLEncoding());
	            xmlSerializer.Serialize(writer, obj);
	            writer.Close();
	        }
		
		// non-encrypted version
		} else {

			Debug.Log("Saving without encryption!");
			using (fileStream)
			{
	            XmlTextWriter writer = new XmlTextWriter(fileStream, SerializeTools.XMLEncoding());
	            xmlSerializer.Serialize(writer, obj);
	            writer.Close();
	 		}
	 	}

		fileStream.Close();
        fileStream.Dispose();
    }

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

	// this is what actually loads the file out
    public static void Load<T>(ref T obj, string path, bool useEncryption, string devName, string gameName, string fileName)
    {
		Debug.Log("Loading from " + path);

        // When no file is found, only a message is logged, and obj keeps whatever it held.
        if (File.Exists(path))
        {
            // With a null obj, the declared type T decides the XML shape; otherwise the runtime
            // type of obj does, as in Save.
            XmlSerializer xmlSerializer = new XmlSerializer(obj == null ? typeof(T) : obj.GetType());
            FileStream fileStream = new FileStream(path, FileMode.Open);

            if (useEncryption)
			{
				Debug.Log("Loading with decryption");

				using (CryptoStream encrStream = new CryptoStream(fileStream,
									SerializeTools.CryptoProvider(devName, gameName).CreateDecryptor(),
									CryptoStreamMode.Read))
					{
						// Deserialize builds a new object, and the ref parameter lets the caller's
						// variable point to it, dropping the previous instance.
						obj = (T)xmlSerializer.Deserialize(encrStream);
					}
			} else {
				using (fileStream)
				{
					obj = (T)xmlSerializer.Deserialize(fileStream);
				}
			}
			fileStream.Close();
        } else { Debug.Log("File doesn't exist at path " + path + " Make sure file name is correct, and Company Name/Product Name is case-sensitive, too!"); }
    }
}
