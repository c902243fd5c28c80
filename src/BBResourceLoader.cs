using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBResourceLoader : MonoBehaviour
{
	static private Texture2D sharedTexture = null;
	static private Texture2D sharedLowrezTexture;

	/// <summary>
	/// Strips .png, .jpg and .jpeg from the name, because Resources paths carry no extension. If
	/// nothing is found it falls back to the "placeholder" resource; for example, "map.png" loads
	/// dir+"map".
	/// </summary>
	static public Texture lowrezImageWithName(string name)
	{	
		Debug.Log("'destroy' lowrez shared texture");
		sharedLowrezTexture = null;
		Debug.Log("find image "+name);
		
		if (BBGameController.instance.book == null) {
			BBGameController.loadMainBook();
		}	
		
		string dir = BBGameController.instance.book.imagesDirectoryLowrez();
		string fileName = name.Replace(".png", string.Empty).Replace(".jpg", string.Empty).Replace(".jpeg", string.Empty);		
		Debug.Log(dir + fileName);
		
		sharedLowrezTexture = Resources.Load(dir + fileName) as Texture2D;
		
		if (sharedLowrezTexture==null) {
			sharedLowrezTexture = Resources.Load("placeholder") as Texture2D;
		}
		
		return sharedLowrezTexture;
	}
	
	static public void findFullRezImage(MonoBehaviour script, string name, Material material, float loadDelay)
	{
		Debug.Log("findFullRezImage");
		Debug.Log("findFullRezImage:set low rez placeholder");
		material.mainTexture = lowrezImageWithName(name);
		
		if (BBOrientationController.instance.resolutionMode == OrientationResolution.Low) {
			return;	
		}
		
		Debug.Log("start loading high rez");
		script.StartCoroutine(loadFullRezImage(name, material, loadDelay));
	}
	
	static public void resetSharedTexture()
	{
		Debug.Log("destroying shared texture "+sharedTexture);
		
		if (sharedTexture == null) return;
		
		Destroy(sharedTexture);
		sharedTexture = null;
	}
	
	static private IEnumerator loadFullRezImage(string name, Material material, float loadDelay)
	{		
		resetSharedTexture();
		
		if (loadDelay > 0) {
			yield return new WaitForSeconds(loadDelay);
		}
		
		yield return null;
		
		sharedTexture = Resources.Load(name) as Texture2D;
		
		if (sharedTexture != null) {
			material.mainTexture = sharedTexture;
			yield break;
		}
		
		string strippedName = name.Replace(".png", string.Empty).Replace(".jpg", string.Empty).Replace(".jpeg", string.Empty);
		string bookName 	= BBConfigManager.instance.stringForKey("gamebookPrefix");
		
		if (BBGameController.instance.book == null) {
			BBGameController.loadMainBook();
		}	
		
		// try loading from the resources
		string dir = null;
		if (BBOrientationController.instance.resolutionMode == OrientationResolution.High) {
			dir = BBGameController.instance.book.imagesDirectoryHighrez();
		}
		else {
			dir = BBGameController.instance.book.imagesDirectory();		
		}
		// Falls back to a path built from the configured gamebookPrefix when the book gives no
		// directory.
		if (dir == null) {
			dir = "GAML/"+bookName+"Images/";
		}
		Debug.Log(dir+strippedName);
		sharedTexture = Resources.Load(dir + strippedName) as Texture2D;
		
		if (sharedTexture != null) {
			
			material.mainTexture = sharedTexture;
			yield break;
		}
		else {					
			// load it from streaming assets
			
			string streamingAssetPath = BBSystemHelper.streamingAssetsDirectory()+dir+strippedName+".jpg";
			WWW www = new WWW(streamingAssetPath);
		     
			yield return www;
		
		    // On a failed download the material keeps the low-resolution texture set by
		    // findFullRezImage.
		    if (www.error != null) {
		      Debug.Log("Error loading texture" + www.error);
		      yield break;
		    }
		
		    sharedTexture = www.texture;
			
			material.mainTexture = sharedTexture;
		
			www = null;
			// Releases assets that are no longer referenced, such as a replaced texture, once the
			// download has been applied.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}				
	}
}
