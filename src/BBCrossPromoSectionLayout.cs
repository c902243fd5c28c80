/*
 * Lays out icons in a two-column grid below a header placed at the local origin, alternating left
 * and right of center by xOffset and stepping down one icon height after each right-hand icon.
 */
using UnityEngine;

public class BBCrossPromoSectionLayout : MonoBehaviour
{
	public GameObject sectionHeader;
	public GameObject[] icons;
	
	public float width = 500;
	public float headerHeight = 60;
	public float xOffset = 110;
	public float iconHeight = 200;
	public float maxY;
	
	void Start()
	{
		layoutSubviews();
	}
	void layoutSubviews()
	{
		float rightOffset = xOffset;
		float leftOffset = -xOffset;
		
		// place header
		sectionHeader.transform.localPosition = Vector3.zero;
		Vector3 currentOffset = Vector3.zero;
		currentOffset.y = -headerHeight/2 - iconHeight/2;
		currentOffset.x = leftOffset;
		foreach(GameObject icon in icons)
		{
			icon.transform.localPosition = currentOffset;
			// After the loop, maxY holds the last icon's world y minus half an icon height and
			// half a header height.
			maxY = icon.transform.position.y-iconHeight/2-headerHeight/2;
			if(currentOffset.x<0)
			{
				currentOffset.x = rightOffset;
			}
			else
			{
				currentOffset.x = leftOffset;
				currentOffset.y-= iconHeight;
			}
		}
		
	
	}
}
