using UnityEngine;

/// <summary>
/// Holds prefab references only; Start and Update do nothing.
/// </summary>
public class BBCrossPromoWebConfig : MonoBehaviour
{
	public GameObject headerPrefab;
	public GameObject iconPrefab;
	public GameObject featurePrefab;
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
