/*
 * Holds a Vector2's x and y in plain fields that serializers can store, and converts back through
 * Convert.
 */
using System;
using UnityEngine;

[Serializable]
public struct Vector2Serializable
{
    public float x;
    public float y;

    public Vector2Serializable(Vector2 input)
    {
        x = input.x;
        y = input.y;
    }

    public static Vector2 Convert(Vector2Serializable input)
    {
        return new Vector2(input.x, input.y);
    }
}
