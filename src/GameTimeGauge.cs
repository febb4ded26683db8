/*
 * Fills a UI Image to show the fraction of the level's time still left. Each frame it divides the
 * session's time left by the level's duration, clamps it to 0..1 and writes it to fillAmount.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GameTimeGauge : MonoBehaviour
{
    [SerializeField]
    private Image _timeGauge;

    private float GetTime01()
    {
        float movesLeft = SessionAssistant.main.timeLeft;
        float originalMoves = MatchMediator.CurrentProfile.duraction;
        float val01 = movesLeft / (float)originalMoves;

        return Mathf.Clamp01(val01);
    }

    void Update()
    {
        if (MatchMediator.CurrentProfile == null || SessionAssistant.main == null)
        {
            return;
        }

        // Falls back to the Image on this object, which RequireComponent ensures is there.
        if (_timeGauge == null)
        {
            _timeGauge = GetComponent<Image>();
        }

        if (_timeGauge == null)
        {
            return;
        }

        _timeGauge.fillAmount = GetTime01();
    }
}
