/*
 * Sprite setter driven by WinControl.OnPanelSet instead of the start-level panel.
 */
using UnityEngine;
using System;
using UserInterface.Popups;
using LANTAVAN.Server;

public class WinSpriteSetter : SpriteSetter {
	protected override event Action<LevelType> OnChanged { add { WinControl.OnPanelSet += value; } remove { WinControl.OnPanelSet -= value; } }
}
