/*
 * Positions a notch along a score bar at the fraction of the third-star score that its own star's
 * threshold represents. It recomputes on enable or whenever Reconfigure is called, and does
 * nothing without a profile or before the match is spawned.
 */
using UnityEngine;
[RequireComponent (typeof (RectTransform))]
public class ScoreBarNotch : MonoBehaviour
{
    RectTransform rect;

    public StarType star;

    void Awake()
    {
        if (rect == null)
            rect = GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        Reconfigure();
    }

    public void Reconfigure()
    {
        if (MatchMediator.CurrentProfile == null)
            return;

        if (!MatchRunner.IsSpawned())
            return;

        float pct = 0;
        float mod = MatchMediator.CurrentProfile.thirdStarScore;

        switch (star)
        {
            case StarType.First  : pct = MatchMediator.CurrentProfile.firstStarScore ; break;
            case StarType.Second : pct = MatchMediator.CurrentProfile.secondStarScore; break;
            case StarType.Third  : pct = MatchMediator.CurrentProfile.thirdStarScore ; break;
        }

        pct /= mod;

        if (rect == null)
            rect = GetComponent<RectTransform>();

        if (rect == null)
            return;

        Vector2 pos = rect.anchoredPosition;

        // With thresholds 100/200/300, the Second notch gets 200/300 ≈ 0.67; on a 600-wide parent,
        // x becomes 400 minus half the notch's width, which centers the notch on that point.
        pos.x = (pct * ((RectTransform)rect.parent).rect.width) - (rect.rect.width / 2);

        rect.anchoredPosition = pos;
    }
}
