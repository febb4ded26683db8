using BraleTix.Net;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the server for this week's sign-in data when opened and shows it; Sign signs today and
/// Resign makes up the latest missed day. The server answers with the gifts, which NetControl credits.
/// </summary>
public class DailySigninControl : AnimatedPopupControl
{
	[SerializeField] private Text _daysText;
	[SerializeField] private Text _giftText;
	[SerializeField] private GameObject _signButton;
	[SerializeField] private GameObject _resignButton;

	public override void BeginPopup()
	{
		base.BeginPopup();
		DailySigninDataManager.OnChanged += Refresh;
		Refresh();
		if (CanSend()) {
			NetManager.Instance.SendSignData();
		}
	}

	private void OnDestroy()
	{
		DailySigninDataManager.OnChanged -= Refresh;
	}

	public void TapSign()
	{
		Send(0, false);
	}

	public void TapResign()
	{
		int day = DailySigninDataManager.LastMissedDay;
		if (day >= 0) {
			Send((byte)(DailySigninDataManager.WeekDay - day), true);
		}
	}

	private void Send(byte offset, bool reissue)
	{
		if (CanSend()) {
			DailySigninDataManager.IsReissue = reissue;
			NetManager.Instance.SendWeekSign(offset);
		}
	}

	/// <summary>
	/// The requests carry the signed-in player's id, so they need the connection and a login.
	/// </summary>
	private bool CanSend()
	{
		if (NetManager.Instance.GetNetConnect() && SocialModule.SocialMediator.LoggedInToFenreNix()) {
			return true;
		}
		UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip", "ServerError", CloseTrigger.ShortDelay), true);
		return false;
	}

	private void Refresh()
	{
		bool ready = DailySigninDataManager.HasData;
		bool signedToday = ready && DailySigninDataManager.IsSigned(DailySigninDataManager.WeekDay);
		_daysText.text = ready ? string.Format("本周已签到{0}/7天", DailySigninDataManager.SignedCount) : string.Empty;
		string gifts = string.Empty;
		if (ready && DailySigninDataManager.DayGifts != null) {
			foreach (SignGift gift in DailySigninDataManager.DayGifts[DailySigninDataManager.WeekDay]) {
				if (!string.IsNullOrEmpty(gifts)) gifts += "，";
				gifts += Constants.ItemName(gift.ID) + "x" + gift.Count;
			}
		}
		_giftText.text = gifts;
		_signButton.SetActive(ready && !signedToday);
		_resignButton.SetActive(ready && DailySigninDataManager.LastMissedDay >= 0);
	}
}
