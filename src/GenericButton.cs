/*
 * A button view that swaps its sprite for the ButtonStyle sprite from UiGlobalAssets, skipping
 * this when no image is set or no sprite is found. It sets its label from the localization entry
 * for a tag, showing the tag itself when that entry is empty.
 */
using UnityEngine;
using UserInterface.System;
using UnityEngine.UI;

public class GenericButton : UiControl {
	[SerializeField]    private     Image       _buttonImage = null;
    [SerializeField]    private     Text        _buttonText  = null;
	
	public void SetStyle( ButtonStyle newStyle ) {
		if( _buttonImage == null ) { return; }

		var style = UiGlobalAssets.GetButtonStyle(newStyle);
		if( style == null ) { return; }
		_buttonImage.sprite = style;
	}

    public void SetText( string newTag ) {
        var localized = I2.Loc.ScriptLocalization.Get( newTag );
        _buttonText.text = (string.IsNullOrEmpty(localized) == true ) ? newTag : localized;
    }
}
