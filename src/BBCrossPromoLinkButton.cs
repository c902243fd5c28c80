/*
 * Opens linkURL in the browser when a doTouchUp message reaches this object.
 */
using UnityEngine;

public class BBCrossPromoLinkButton : MonoBehaviour
{
	public string linkURL = string.Empty;
	
	public void setLinkURL(string newURL)
	{
		linkURL = newURL;
	}
	
	private void doTouchUp()
	{
		Application.OpenURL(linkURL);
	}
}
