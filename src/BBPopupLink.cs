using UnityEngine;

/// <summary>
/// A story link that offers its choices as popup buttons; button i leads to sectionIDs[i].
/// </summary>
public class BBPopupLink {

	public int[] sectionIDs = new int[0];

	public void performPopupButtonAction(int buttonIndex) {
		GameObject go = GameObject.FindWithTag("masterLayout");
		go.SendMessage("jumpToSection", sectionIDs[buttonIndex], SendMessageOptions.DontRequireReceiver);
	}
}
