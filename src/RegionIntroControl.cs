using Mediators;
using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawn Popup explaining region mechanics.
/// 弹出菜单解释区域机制
/// </summary>
public class RegionIntroControl : TipControl
{
    #region Attributes
    [SerializeField] private Text _tipText;
    #endregion

    #region Methods
	/// <summary>
	/// Called when the popup is about to be shown. Shows the correct prefab and tipvalue according to chapter data.
	/// 当弹窗显示前被执行。 根据章节数据显示正确的前缀以及内容。
	/// </summary> 
    public override void BeginPopup()
    {
		// Integer division gives one chapter per 30 completed levels: 59 completed is chapter 1,
		// 60 is chapter 2.
		int chapterIndex = ProgressionMediator.GetCompletedLevels() / LANTAVAN.Server.Constants.LEVELS_PER_REGION;

		// The prefab and text must be set before the base popup starts, which uses them.
		_extPrefab = Resources.Load<GameObject>(ChapterMediator.GetChefString(chapterIndex));
        _tipText.text = LocalizationMediator.Localize("regionIntro" + chapterIndex);

        base.BeginPopup();
    }
    #endregion

}
