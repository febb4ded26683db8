/*
 * A simple chip that grants bonus seconds. UpdateGraphic writes "+N" with an outline in the chip's
 * colour, and clearing the chip adds N seconds to the session time.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Chip))]
public class ExtraTimeChip : SimpleChip
{
    private int _secondsToAdd = 5;
    [SerializeField] private Text _countdownText;
    [SerializeField] private Outline _textOutline;

    protected override void UpdateGraphic(int id, bool perfect)
    {
        base.UpdateGraphic(id, perfect);
        Color c = MatchResources.Chips.GetColor(id);
        _textOutline.effectColor = c;

        _countdownText.text = string.Format("+{0}", _secondsToAdd);
    }
    /// <summary>
    /// The label shows the new amount only on the next UpdateGraphic call.
    /// </summary>
    public void SetAmount(int seconds)
    {
        _secondsToAdd = seconds;
    }

    public override void DestroyFromChip()
    {
        base.DestroyFromChip();

        AudioController.Instance.PlaySound("AddTime", 1f, false, 0.1f, 0f, 1f, false, false, 0.2f);

        SessionAssistant.main.AddExtraTime(_secondsToAdd, true);
    }
}
