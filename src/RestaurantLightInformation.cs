/*
 * Colour and wall-light settings on a light prefab, read by RestaurantLightProduct.Spawn.
 */
using UnityEngine;

public class RestaurantLightInformation : MonoBehaviour
{

    public Color lightColor;
    public Color ambientColor;
    public bool hasWallLight;

}
