using Mediators;
using UserInterface.System;

/// <summary>
/// Popup information relating to the level that was just lost.
/// 这是刚刚失去的关卡相关的弹出式信息
/// </summary>
public class LoseFinalPopup : Popup
{
    protected override string UiToLoad { get { return "Ui_LoseFinal"; } }

    public bool IsFromQuit { get; private set; }
    public bool IsFromBurner { get; private set; }

    /// <summary>
    /// Both flags default to false, which gives the plain lost-level display.
    /// </summary>
    public LoseFinalPopup(bool isFromQuit = false, bool isFromBurner = false)
    {
        IsFromQuit = isFromQuit;
        IsFromBurner = isFromBurner;
    }
}
