/*
 * Plays the intro comic. Start launches a timed sound schedule and a coroutine that waits for the
 * animator to reach a state tagged End, then fires the callback held by the current ComicState.
 */
using System.Collections;
using UnityEngine;
using UserInterface.States;
using UserInterface.System;

public class ComicControl : UiControl
{
    [SerializeField]
    private Animator _animation = null;

    private void Start()
    {
        IEnumerator playComic = ComicAnimation();
        this.StartCoroutine(PlayComicSoundss()); // Because no containers in current prefab construction, we cannot use a funky animation event
        this.StartCoroutine(playComic);
    }

    private IEnumerator PlayComicSoundss()
    {
        // The delays add up, so the sounds play at about 2.225 s, 4.13 s and 5.935 s after Start.
        yield return new WaitForSeconds(2.225f);
        AudioController.Instance.PlaySound("PiggyBankBreak", 1f, false, 0.1f, 0.0f, 1f, false, false, 0.2f);
        yield return new WaitForSeconds(1.905f);
        AudioController.Instance.PlaySound("SuitcaseClick", 1f, false, 0.1f, 0.0f, 1f, false, false, 0.2f);
        yield return new WaitForSeconds(1.805f);
        AudioController.Instance.PlaySound("Plane", 1f, false, 0.1f, 0.0f, 1f, false, false, 0.2f);
    }

    private IEnumerator ComicAnimation()
    {
        // Layer 0 is polled every frame, starting one frame after Start, until its current state
        // carries the End tag.
        yield return null;
        while(!_animation.GetCurrentAnimatorStateInfo(0).IsTag("End"))
        {            
            yield return null;
        }        
        CallCallback();
    }

    private void CallCallback()
    {
        ComicState state = GetState<ComicState>();
        // When no ComicState is returned, nothing is called.
        if (state != null)
        {
            state.CallCallback();
        }
    }
}
