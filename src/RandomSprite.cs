/*
 * On start, applies one random sprite from the list (Range excludes the upper bound), then removes
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RandomSprite : MonoBehaviour
{
    public Sprite[] sprites;

    void Start()
    {
        int rand = Random.Range(0, sprites.Length);
        GetComponent<SpriteRenderer>().sprite = sprites[rand];

        // Spawned once but never accessed again.
        Destroy(this);
    }
}
