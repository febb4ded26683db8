/*
 * Hides its game object as soon as it starts.
 */
using UnityEngine;

public class PlatformToggle : MonoBehaviour
{
    public bool android;
    public bool ios;

    private void Start()
    {
        //Disable for all
        gameObject.SetActive(false);

        if (ios)
        {
            gameObject.SetActive(false);
        }
    }
}
