/*
 * Plays the star reveal by setting the animator's star count and playing one numbered star sound
 * per star, a quarter second apart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class StarControl : UiControl
{
  [SerializeField] private Animator _starAnimator;
  [SerializeField] private GameObject[] _stars;

  public void ShowStars(int amount)
  {
    StartCoroutine(StarSounds(amount));
    _starAnimator.SetInteger("Stars", amount);
  }

  private IEnumerator StarSounds(int amount)
  {
    for (int i = 0; i < amount; i++)
    {
      // Star index 0 plays GameStar_1, so the sound names run from 1 to amount.
      string sfx = "GameStar_" + (i + 1);
      AudioController.Instance.PlaySound(sfx, 1f, false, 0.1f, 0f, 1f, false, false, 0.2f);
      yield return new WaitForSeconds(0.25f);
    }
  }
}
