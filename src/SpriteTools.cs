/*
 * Extension that wraps a whole texture in a sprite with a centre pivot, logging a warning and
 * returning null for a null texture.
 */
using UnityEngine;

public static class SpriteTools
{
    public static Sprite SpriteFromTexture(this Texture2D texture)
    {
        if (texture == null)
        {
            Debug.LogWarning("Tring to convert a null Texture");
            return null;
        }
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
    }
}
