using UserInterface.System;

/// <summary>
/// Notifications popup.
/// 通知弹出框
/// </summary>
public class NotificationsPopup : Popup
{
	/// <summary>
	/// Loads the notifications UI.
	/// </summary>
	protected override string UiToLoad { get { return "Ui_Notifications"; } }
}
