/*
 * Holds an inspector-assigned RestaurantItemInformation, and its Start method does nothing.
 */
using UnityEngine;

public class TempBuilderTest : MonoBehaviour {

	public RestaurantItemInformation item;
		
	void Start ()
	{
	}
}
