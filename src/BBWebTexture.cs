/*
 * Downloads a texture into this object's UITexture, reading a PNG cache under the persistent data
 * path when a file for that URL's name exists and writing one after each successful load.
 * setTextureURL or loadTexture derive the cache filename first, then start the download coroutine,
 * which notifies completionDelegate on success and destroys the spinner either way.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class BBWebTexture : MonoBehaviour
{
	public string defaultURL = "http://promo-cdn.example/crossPromo/images/GA1WebIcon.jpeg";
	public string textureName ;
	public GameObject spinner;
	public GameObject completionDelegate;
	
	public void setTextureURL(string newURL)
	{
		defaultURL = newURL;
		loadTexture(defaultURL);
	}
	
	public void loadTexture(string url)
	{
		// generate a filename from the url
		string[] nameBits = url.Split("/"[0]);
		
		// The last two path segments form the name, so a URL ending in images/icon.png gives
		// images_icon.png; the URL must contain at least one slash or this indexing fails.
		textureName = nameBits[nameBits.Length-2] + "_" + nameBits[nameBits.Length-1];
		
		textureName= WWW.UnEscapeURL(textureName);
		textureName = toFileName(textureName);
		
		StartCoroutine(doWebload(url));
	}
	
	private static string toFileName(string name)
	{
		foreach (char c in Path.GetInvalidFileNameChars())
		{
			// Every character the platform forbids in file names, plus both directory separators
			// and backslash, becomes an underscore.
			name = name.Replace(c, '_');
		}
		return name.Replace(Path.DirectorySeparatorChar, '_').Replace(Path.AltDirectorySeparatorChar, '_').Replace('\\', '_');
	}
	
	private IEnumerator doWebload(string url)
	{
		// A cached file replaces the URL with a file URL, so the same download code loads from
		// disk or network.
		if( System.IO.File.Exists( Application.persistentDataPath+"/promoCache/"+textureName+".png" ) )
		{
			Debug.Log( "CROSSPROMO: load cached version: "+textureName );
			url = "file://"+Application.persistentDataPath+"/promoCache/"+textureName+".png" ;//cached version
		}
		Debug.Log( "CROSSPROMO: no cached version, loading: "+url );
		
		WWW www = new WWW(url+"?p="+System.DateTime.UtcNow.Ticks );
		yield return www;
		
		if (www.error == null)
		{
			UITexture myTexture = GetComponent<UITexture>();
			myTexture.mainTexture = www.texture;
			myTexture.mainTexture.wrapMode = TextureWrapMode.Clamp;

			completionDelegate.SendMessage("webTextureDidFinish", SendMessageOptions.DontRequireReceiver);
			// The cache is rewritten after every successful load, including loads that came from
			// the cache itself.
			cacheTextureToDisk();
		}
		else
		{
			Debug.Log ("CROSSPROMO: load error: "+ www.error);	
			
			if( System.IO.File.Exists( Application.persistentDataPath+"/promoCache/"+textureName+".png" ) )
			{
				// Removing the cached file after a failed load means the next attempt for this
				// name goes to the network.
				System.IO.File.Delete( Application.persistentDataPath+"/promoCache/"+textureName+".png" ); // delete texture if it errors
			}
			
		}
		
		Destroy(spinner);
		spinner =null;
	}
	
	public void cacheTextureToDisk()
	{
		if ( !Directory.Exists( Application.persistentDataPath+"/promoCache") )
		{
			Directory.CreateDirectory( Application.persistentDataPath+"/promoCache");
		}
		
		UITexture myTexture = GetComponent<UITexture>();
		
		Texture2D tex2d = myTexture.mainTexture as Texture2D;
		Debug.Log( "CROSSPROMO: Cache file: "+textureName );
		FileStream saveFile = new FileStream( Application.persistentDataPath+"/promoCache/"+textureName+".png", FileMode.Create );
		
		BinaryWriter binaryWriter = new BinaryWriter(saveFile);
		// The PNG is re-encoded from the UITexture's current texture rather than copied from the
		// downloaded bytes.
		binaryWriter.Write( tex2d.EncodeToPNG() );
		binaryWriter.Close();
		
		saveFile.Close();
	}
}
