/*
 * Holds the map id set by Map.ChooseMap and the required levels, and detaches itself to the scene
 * root at Start.
 */
using System.Collections.Generic;
using UnityEngine;	
using TELVOVIO.Engine;

public class MapID : Singleton<MapID> 
{
	[HideInInspector]
	public int id;

	public List <int> requiredLevels = new List<int>();

	void Start										 ()
	{
		transform.parent = null;
	}
}
