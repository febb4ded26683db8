/*
 * Notifications popup where each tap flips a local on/off flag and drives the slider animator's
 * "On" bool. Closing reports the final setting to analytics before the base close.
 */
using UnityEngine;

/// <summary>
/// Notifications popup.
/// 通知弹窗
/// </summary>
public class NotificationsControl : AnimatedPopupControl
{
	#region Attributes

	[SerializeField][Header("Notification Slider")] private Animator _notificationSliderAnim;

	private bool _isNotificationOn;

	#endregion

	#region Methods

	public override void BeginPopup()
	{
		base.BeginPopup();

		InitSlider();
	}

	private void InitSlider()
	{

	}

	private void SetNotificationSlider(bool isOn)
	{
		_isNotificationOn = isOn;

		// The animator alone shows the state; _isNotificationOn is the copy that Close reports.
		_notificationSliderAnim.SetBool("On", isOn);
	}

	public void TapNotification()
	{
		SetNotificationSlider(!_isNotificationOn);
	}

	public override void Close()
	{
		AnalyticsMediator.FireEvent("Notifications:Restaurant:SetTo" + (_isNotificationOn ? "On" : "Off"));
		base.Close();
	}

	#endregion
}
