/*
 * Base type that TitleRandomController calls; subclasses define the effect.
 */
using UnityEngine;

public abstract class TitleRandomReciever : MonoBehaviour
{
    public abstract void RecieveEffect();
}
