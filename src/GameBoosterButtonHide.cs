/*
 * Hides a booster button until the tutorial level that introduces its booster has been completed.
 * Start maps the serialized booster type to its tutorial level and deactivates the object if that
 * level is unfinished. Nothing is hidden when the tutorial is skipped, and the extra-moves button
 * has no gating level.
 */
using UnityEngine;

public class GameBoosterButtonHide : MonoBehaviour
{
  private enum BoosterType
  {
    Spatula,
    Swap,
    Airdrop,
    Blowtorch,
    MoreMove
  };
  
  [SerializeField] private BoosterType _type;

  private void Start()
  {
    if (Mediators.Tutorial.TutorialMediator.SkipTutorial == true)
    {
      return;
    }

    switch (_type)
    {
      case BoosterType.Spatula:
        if (Mediators.Tutorial.TutorialMediator.IsNonLinTuteComplete(NonLinTuteLevels.SpatulaLevel) == false)
        {
          HideButton();
        }
        break;
      case BoosterType.Swap:
        if (Mediators.Tutorial.TutorialMediator.IsNonLinTuteComplete(NonLinTuteLevels.SwapLevel) == false)
        {
          HideButton();
        }
        break;
      case BoosterType.Airdrop:
        if (Mediators.Tutorial.TutorialMediator.IsNonLinTuteComplete(NonLinTuteLevels.AirdropLevel) == false)
        {
          HideButton();
        }
        break;
      case BoosterType.Blowtorch:
        if (Mediators.Tutorial.TutorialMediator.IsNonLinTuteComplete(NonLinTuteLevels.BlowTorchLevel) == false)
        {
          HideButton();
        }
        break;
      case BoosterType.MoreMove:
        break;
    }
  }

  private void HideButton()
  {
    gameObject.SetActive(false);
  }
}
