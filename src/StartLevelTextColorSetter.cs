/*
 * Text color setter that follows the level type announced by StartLevelControl.OnPanelSet.
 */
using System;
using UserInterface.Popups;
using UnityEngine;


public class StartLevelTextColorSetter : TextColorSetter {
    protected override event Action<LevelType> OnChanged { add { StartLevelControl.OnPanelSet += value; } remove { StartLevelControl.OnPanelSet -= value; } }
}
