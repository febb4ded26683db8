/*
 * Holds a serialized LevelProfile on a prefab or scene object.
 */
using UnityEngine;

public class LevelPrefab : MonoBehaviour
{
    [SerializeField]
    public LevelProfile profile;
}
