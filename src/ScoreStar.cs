/*
 * Lights a score star through its animator's "On" flag once the session score reaches that star's
 * threshold in the current level profile, and plays the matching star sound on the frame it turns
 * on. It checks every frame and keeps the star off while the currency bar is shown.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Image))]
public class ScoreStar : MonoBehaviour
{
    const string _ANIM_BOOL = "On";

    public StarType starType;

    public Animator starAnimator;

    void OnEnable()
    {
        starAnimator.SetBool(_ANIM_BOOL, false);
    }

    void Update()
    {
        float mod = 0;

        switch (starType)
        {
            case StarType.First:
                mod = MatchMediator.CurrentProfile.firstStarScore;
                break;
            case StarType.Second:
                mod = MatchMediator.CurrentProfile.secondStarScore;
                break;
            case StarType.Third:
                mod = MatchMediator.CurrentProfile.thirdStarScore;
                break;
        }
        // The previous flag is read before the update so the sound plays only on an off-to-on
        // change; if the currency bar is shown and then hidden again, the star relights and the
        // sound plays again.
        bool state = starAnimator.GetBool(_ANIM_BOOL);

        starAnimator.SetBool(_ANIM_BOOL, mod <= SessionAssistant.main.score && !UserInterface.Overlays.CurrencyBar.Instance.IsShown());

        if (!state && starAnimator.GetBool(_ANIM_BOOL))
        {
            switch (starType)
            {
                case StarType.First: AudioController.Instance.PlaySound("Game_OneStar"  , 1, false, 0.1f, 0f, 1, false, false, 0.2f); break;
                case StarType.Second: AudioController.Instance.PlaySound("Game_TwoStar"  , 1, false, 0.1f, 0f, 1, false, false, 0.2f); break;
                case StarType.Third: AudioController.Instance.PlaySound("Game_ThreeStar", 1, false, 0.1f, 0f, 1, false, false, 0.2f); break;

            }
        }
    }
}
