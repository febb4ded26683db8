/*
 * Reversibly shifts strings and byte arrays. Characters move by a fixed 13 with wraparound, and
 * bytes move by a pseudo-random sequence from a fixed seed, so the opposite call undoes them.
 */
using System;
using BraleTix.Net;
using UnityEngine;
using Random = UnityEngine.Random;

public class Obfuscator
{
    #region Fields

    const int _SEED = 1313;
    const int _SHIFT = 13;

    #endregion Fields

    #region Functions

    public static string Obfuscate(string str)
    {
        return ShiftString(str, true);
    }

    public static string DeObfuscate(string str)
    {
        return ShiftString(str, false);
    }

    private static string ShiftString(string str, bool toObfuscate)
    {
        int minval = Convert.ToInt32(char.MinValue);
        int maxval = Convert.ToInt32(char.MaxValue);

        char[] newLetters = str.ToCharArray();

        int shift = _SHIFT;
        if (!toObfuscate) { shift *= -1; }

        for (int i = 0; i < newLetters.Length; i++)
        {
            // Wrapping by maxval rather than maxval + 1 still round-trips: 65530 + 13 = 65543
            // becomes 8, and 8 - 13 = -5 becomes 65530 again.
            int curVal = Convert.ToInt32(newLetters[i]) + shift;
            if (curVal > maxval)
            {
                curVal -= maxval;
            }
            else if (curVal < minval)
            {
                curVal += maxval;
            }
            newLetters[i] = Convert.ToChar(curVal);
        }

        return new string(newLetters);
    }

    public static byte[] Obfuscate(byte[] bytes)
    {
        return ShiftBytes(bytes, true);
    }

    public static byte[] DeObfuscate(byte[] bytes)
    {
        return ShiftBytes(bytes, false);
    }

    private static byte[] ShiftBytes(byte[] bytes, bool toObfuscate)
    {
        // This is the same array, so the caller's bytes are changed in place and returned.
        var newBytes = bytes;

        // The fixed seed makes every call draw the same shifts, which lets the reverse call undo
        // them. Reseeding from server time afterwards keeps later Random users off that sequence.
        Random.seed = _SEED;

        for (int i = 0; i < bytes.Length; i++)
        {
            var shift = Random.Range(0, 1000);
            if (toObfuscate) { shift *= -1; }
            newBytes[i] += (byte)shift;
        }

        Random.seed = (int)NetManager.Instance.ServerTimeUTC.Ticks;

        return newBytes;
    }

    #endregion Functions
}
