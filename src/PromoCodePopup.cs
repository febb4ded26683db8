using UserInterface.System;

/// <summary>
/// Popup to ask for a refill promo code.
/// 弹出请求补充的促销代码
/// </summary>
public class PromoCodePopup : Popup
{
	/// <summary>
	/// Loads the promo code UI.
	/// </summary>
	protected override string UiToLoad { get { return "UI_PromoCode"; } }
}
