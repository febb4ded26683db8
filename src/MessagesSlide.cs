using BraleTix.Net;
using SocialModule;
using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls a single row of Messages box for messages popup.
/// 控制消息弹出框的单行消息
/// </summary>
public class MessagesSlide : UiToggleSlide
{
	#region Attributes

	[SerializeField] private Text _headerText;
	[SerializeField] private Text _bodyText;
	[SerializeField] private Image _typeImage;
	[SerializeField] private Image _avatar;

	#endregion

	#region Properties

	public MessageShell shell { get; private set; }

	#endregion

	#region Methods

	/// <summary>
	/// Apply reception title, body, and image of this type. Sender information is done shell-side.
	/// 应用事件的标题，内容与图片。发送者信息在 shell 侧
	/// </summary>
	public void SetInfo(MessageShell type)
	{
		_headerText.text = type.GetReceptionTitle();
		_bodyText.text = type.GetReceptionBody();
		Sprite sprite = type.GetReceptionIcon();

		if (sprite != null)
		{
		    _typeImage.sprite = sprite;
		}

	    // Native size is applied even when no new sprite was set.
	    _typeImage.SetNativeSize();

		shell = type;

		// Support messages use a local avatar instead of loading a profile picture.
		if (type.Message.type == "Support")
		{
			_avatar.sprite = Resources.Load<Sprite>("supportAvatar");
		}
		else
		{
			FriendMediator.RetrieveProfilePicture(type.GetSenderId(), (result, pic) =>
			{
				// The row may be destroyed before the picture arrives.
				if (this == null || !result.Succeeded || _avatar == null || pic == null)
				{
					return;
				}

				_avatar.sprite = SpriteTools.SpriteFromTexture(pic);
			});
		}
	}

	#endregion
}
