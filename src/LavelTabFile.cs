/*
 * Holds one static string field; Start and Update do nothing.
 */
using UnityEngine;

public class LavelTabFile : MonoBehaviour {
	
	public static string TabDef0;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
