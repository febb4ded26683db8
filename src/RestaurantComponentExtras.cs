/*
 * Public anchor transforms for a table feature, food placement and two seats.
 */
using UnityEngine;

public class RestaurantComponentExtras : MonoBehaviour
{
    public Transform tableFeature;
    public Transform tableFoodPosition;

    public Transform leftSeat;
    public Transform rightSeat;
}
