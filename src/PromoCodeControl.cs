using LANTAVAN.AssetLibrary;
using UnityEngine;
using UnityEngine.UI;

public class PromoCodeControl : AnimatedPopupControl
{
	#region Attributes

	[SerializeField] private InputField _codeInput;
	[SerializeField] private Text _resultText;

    #endregion

    #region Methods

    /// <summary>
    /// Applies the code entered to the server for a potential item reward.
    /// 对于潜在的项目奖励申请该代码给服务器
    /// </summary>
    public void ApplyCode()
    {
        // An empty code shows a short tip over this popup instead of contacting the server.
        if(string.IsNullOrEmpty(_codeInput.text))
        {
            GenericPopup popup = new GenericPopup("userInfoTip", "请输入代码！", CloseTrigger.ShortDelay);
            UserInterface.System.PopupMachine.Spawn(popup, true);
        }
        else
        {
            BraleTix.Net.NetManager.Instance.SendCDKGift(_codeInput.text);
        }
    }

    public void OpenOnlineSupport()
    {
        Application.OpenURL("http://portal.example");
    }

    #endregion
}
