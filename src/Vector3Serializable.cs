/*
 * Holds a Vector3's x, y and z in plain fields for serialization, and rebuilds a Vector3 through
 * the static Convert method.
 */
using System;
using UnityEngine;

[Serializable]
public struct Vector3Serializable
{
    public float x;
    public float y;
    public float z;

    public Vector3Serializable(Vector3 input)
    {
        x = input.x;
        y = input.y;
        z = input.z;
    }

    public static Vector3 Convert(Vector3Serializable input)
    {
        return new Vector3(input.x, input.y, input.z);
    }
}
