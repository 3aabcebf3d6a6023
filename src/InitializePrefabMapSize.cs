/*
 * Scales this object uniformly in x and y to scaleOfPrefab once at Start, keeping z at 1.
 */
using UnityEngine;

public class InitializePrefabMapSize : MonoBehaviour 
{
	public float scaleOfPrefab = 0.425f;

	void Start () 
	{
		this.gameObject.transform.localScale = new Vector3 (scaleOfPrefab, scaleOfPrefab, 1f);
	}
	
	void Update () 
	{
	
	}
}
