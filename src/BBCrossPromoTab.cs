/*
 * Fetches a JSON cross-promo configuration, picks the entry for webConfigAppKey or falls back to
 * the default entry, and when that entry's doShow is YES hands a language-specific tab image URL
 * to webTexture and a platform link URL to button. The same link and a review URL are also added
 * to the game configuration. When the web texture reports it has finished, the tab slides sideways
 * by movementDistance over time seconds.
 */
using UnityEngine;
using System.Collections;

public class BBCrossPromoTab : MonoBehaviour
{
	public bool topEdge = false;
	
	public GameObject webTexture;
	public GameObject button;
	
	public string webConfigURL = "http://10.1.1.54/~devuser/crossPromo/webConfigAndroidUnity.json";
	public string webConfigAppKey = "default";
	private string defaultKey = "default";
	public float time = 0.25f;
	public float movementDistance = -126.0f; // move enough to only show part of the tab
	
	void Awake()
	{
	}
	
	void Start()
	{
		defaultKey+=BBConfigManager.platformConfigKey();
		StartCoroutine(doWebLoad(webConfigURL));
	}
	
	private IEnumerator doWebLoad(string url)
	{
		Debug.Log("web load cross promo:"+defaultKey+" "+url);
		yield return new WaitForSeconds(0.01f);
		
		// Appending the current tick count gives every request a distinct query string, which
		// keeps caches from serving an older response.
		WWW www = new WWW(url+"?p="+System.DateTime.UtcNow.Ticks );
		
		yield return www;
		
		if (www.error != null)
		{
			Debug.Log ("Error loading cross promo" + www.error);
			yield break;
		}
		
		string rawJSON = www.text;
		
		Hashtable newConfigTable = (Hashtable) BBJSONParser.JsonDecode(rawJSON);
		Hashtable newGameConfigs = new Hashtable();
		string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
		Debug.Log("BBCrossPromoTab language: " + language);
		
		// A non-English language looks for tabImageURL followed by its code, so a language of de
		// tries tabImageURLde and falls back to plain tabImageURL when that key is absent.
		string textureUrlKey = "tabImageURL";
		if(language != "en")
		{
			textureUrlKey = "tabImageURL" + language;
		}
		
		
		if(newConfigTable.ContainsKey(webConfigAppKey))
		{
			
			// load override
			Hashtable bundleConfig = newConfigTable[webConfigAppKey] as Hashtable;
			
			// Any doShow value other than exactly YES, including a missing key, ends the load
			// without setting the texture, link or game config entries.
			if((bundleConfig["doShow"] as string) != "YES")
			{
				yield break;
			}
			if(bundleConfig.ContainsKey(textureUrlKey))
			{
				webTexture.SendMessage("setTextureURL", modifiedTextureURL(bundleConfig[textureUrlKey] as string));
			}
			else
			{
				webTexture.SendMessage("setTextureURL", modifiedTextureURL(bundleConfig["tabImageURL"] as string));
			}
			button.SendMessage("setLinkURL",externalURL(bundleConfig));
			newGameConfigs["crossPromoURL"] = externalURL(bundleConfig);
			newGameConfigs["crossPromoReviewURL"] = reviewURL(bundleConfig);
			BBConfigManager.instance.addGameConfigEntries(newGameConfigs);
		}
		else
		{
			// load default
			Hashtable bundleConfig = newConfigTable["default"] as Hashtable;
			
			if((bundleConfig["doShow"] as string) != "YES")
			{
				yield break;
			}
			
			if(bundleConfig.ContainsKey(textureUrlKey))
			{
				webTexture.SendMessage("setTextureURL", modifiedTextureURL(bundleConfig[textureUrlKey] as string));
			}
			else
			{
				webTexture.SendMessage("setTextureURL", modifiedTextureURL(bundleConfig["tabImageURL"] as string));
			}
			button.SendMessage("setLinkURL",externalURL(bundleConfig));
			newGameConfigs["crossPromoURL"] = externalURL(bundleConfig);
			newGameConfigs["crossPromoReviewURL"] = reviewURL(bundleConfig);

			BBConfigManager.instance.addGameConfigEntries(newGameConfigs);

		}
		
	}
	
	public string externalURL(Hashtable bundleConfig)
	{
		// The key is tabLinkURL_ plus the platform key; a non-English language whose suffixed key
		// exists wins, otherwise the unsuffixed key's value is returned.
		string partialLinkURL = "tabLinkURL_"+BBConfigManager.platformConfigKey();
	
		string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
		if(language != "en" && bundleConfig.ContainsKey(partialLinkURL+language) )
		{
			return bundleConfig[partialLinkURL+language] as string;
		}

		return bundleConfig[partialLinkURL] as string;
	}
	

	public string reviewURL(Hashtable bundleConfig)
	{
		string partialLinkURL = "reviewLink_"+BBConfigManager.platformConfigKey();
	
		return bundleConfig[partialLinkURL] as string;
	}
	
	public string modifiedTextureURL(string sourceURL)
	{
		// Every occurrence of .png in the URL gets a suffix inserted before it, a longer one when
		// HD atlases are enabled.
		if(BBOrientationController.instance.HDAtlases)
		{
			return sourceURL.Replace(".png","%402x%7Eipad.png");	
		}
		else
		{
			return sourceURL.Replace(".png","%7Eipad.png");
		}
	}
	
	public void slideOut()
	{
		// Both ends are captured once, so the lerp runs from the position at call time to x
		// shifted by movementDistance, for example 0 to -126 with the default.
		Vector3 startLerp = transform.localPosition;
		Vector3 endLerp = transform.localPosition;
		endLerp.x+= movementDistance;
		BBAnimationHelper.lerpMe(this, time, delegate(float lerpValue) {
                                      
			transform.localPosition = Vector3.Lerp(startLerp, endLerp, lerpValue);
                                      
        }
        );
	}
	public void webTextureDidFinish()
	{
		slideOut();
	}
}
