/*
 * Displays one objective row of the lose popup: a tick or a cross, never both, for whether it was
 * met, plus its text; ShowInfo sets both in one call.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class LoseObjective : UiControl
{
    [SerializeField]
    private GameObject _tick;
    [SerializeField]
    private GameObject _cross;
    [SerializeField]
    private Text _text;

    public void ShowSuccess(bool isSuccess)
    {
        _tick.SetActive(isSuccess);
        _cross.SetActive(!isSuccess);
    }

    public void ShowText(string useText)
    {
        _text.text = useText;
    }

    public void ShowInfo(bool isSuccess, string useText)
    {
        ShowSuccess(isSuccess);
        ShowText(useText);
    }
}
