/*
 * Plays a full-screen white flash that fades out, then closes its own popup. Over 0.5 seconds,
 * alpha falls as 1 minus elapsed time divided by 0.5; at 0.25 seconds it is 0.5.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class FlashControl : PopupControl
{
    #region Editor
    [SerializeField]
    private Image flash;
    #endregion


    public override void BeginPopup()
    {
        StartCoroutine(FadeOut());
        base.BeginPopup();
    }

    private IEnumerator FadeOut()
    {
        float span = 0.5f;
        float p = 0.0f;
        float startTime = Time.time;

        // The last frame can overshoot 1, which gives an alpha at or below 0 before Close.
        while (p < 1.0f)
        {
            p = (Time.time - startTime) / span;

            flash.color = new Color(1f, 1f, 1f, 1 - p);

            yield return null;
        }

        Close();
    }
}
