using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

/// <summary>
/// A button to select a new language.
/// </summary>
public class LocalizationButton : UiControl
{
	#region Attributes

	[SerializeField] private Image _flagImage;

    private LanguageSelectionPanel _panel;

	#endregion

	#region Properties
    
	public string Language { get; private set; }

	#endregion

	#region Methods

	/// <summary>
	/// Language is what the button reports back to the panel when tapped.
	/// </summary>
	public void Init(string language, LanguageSelectionPanel panel, Sprite newSprite)
	{
		Language = language;

        _panel = panel;

        // Apply a new sprite to the flag
		_flagImage.sprite = newSprite;
	}

	/// <summary>
	/// Init must have run first, since the panel is set there.
	/// </summary>
	public void ChangeLocalizationLanguage()
	{
		// Tell the panel that owns me that I've been selected
        _panel.SelectButton(Language);
	}

	#endregion
}
