/*
 * Fills the announcement popup from its AnnouncePopop: title and description text, with the
 * background image hidden for upgrade notices.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnounceControl : AnimatedPopupControl
{
	[SerializeField]
	private Image _bgImage;
	[SerializeField]
	private Text _titleText;
	[SerializeField]
	private Text _noticeDesc;

	public override void BeginPopup()
	{
		base.BeginPopup();

		AnnouncePopop popop = GetPopup<AnnouncePopop>();
		// Without popup data the text fields keep whatever the prefab holds.
		if(null == popop) return;

        _bgImage.enabled = !popop.IsUpgrade;
		_titleText.text = popop.Title;
		_noticeDesc.text = popop.Desc;
	}
}
