/*
 * Cross-fades the sibling Animation component to the named clip over 0.2 seconds.
 */
using UnityEngine;

public class ChipAnimationEvent : MonoBehaviour
{
    private void PlayAnimation(string name)
    {
        GetComponent<Animation>().CrossFade(name, 0.2f);
    }
}
