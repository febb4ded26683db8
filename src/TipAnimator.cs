/*
 * Starts the tip character's entry animation by trigger name, and picks random clip names so that
 * back-to-back picks differ when several clips exist.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

public class TipAnimator : MonoBehaviour 
{
    public Animator animator;
    public Image maskImage;
    public Mask mask;
    public Animator characterShell;
    public Transform spawnPos;
    public float winOffset;
    public string[] possibleClips;
    public string passportClip;

    /// <summary>
    /// Static, so every TipAnimator shares the last pick and repeats are avoided across instances
    /// too.
    /// </summary>
    private static int _lastClip;

    public string GetRandomClip()
    {
        // With two or more clips it redraws until the index differs from the last one; with three
        // clips and a last pick of 1, only 0 or 2 can come back.
        if (possibleClips.Length > 1)
        {
            int random = Random.Range(0, possibleClips.Length);

            while (_lastClip == random)
                random = Random.Range(0, possibleClips.Length);

            _lastClip = random;

            return possibleClips[random];
        }
        else if (possibleClips.Length == 1)
        {
            return possibleClips[0];
        }

        // With no clips the name is empty.
        return string.Empty;
    }

    public void InitAnimation( string name, bool useMask = false )
    {
        animator.SetTrigger(name);

        // A masked animation enables the mask and its image; otherwise only the character shell
        // animator is enabled.
        if (useMask)
        {
            maskImage.enabled = true;
            mask.enabled = true;
        }
        else
        {
            characterShell.enabled = true;
        }
    }

    public void PlayPassportClip()
    {
        if (passportClip != string.Empty)
            InitAnimation(passportClip, true);
    }
}
