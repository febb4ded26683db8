/*
 * Anchor transforms on a background prefab, read by MatchCamera after spawning it.
 */
using UnityEngine;

public class MatchBackgroundBuilder : MonoBehaviour
{
    public Transform splashSpawnPoint;
    public Transform cameraBottom;
    public Transform backgroundScale;
    public Transform ingredientBobSpawnPoint;
}
