/*
 * Holds food ids; RestaurantBuilder picks a random index into them per table.
 */
using UnityEngine;

public class FoodItemInformation : MonoBehaviour
{

    public string[] foodIds;
}
