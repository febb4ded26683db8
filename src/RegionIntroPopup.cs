/// <summary>
/// Tip popup loading Ui_RegionIntro, closed by the next tap.
/// </summary>
public class RegionIntroPopup : TipPopup {
    public RegionIntroPopup() : base(0, CloseTrigger.NextTap) {
    }

    protected override string UiToLoad {
      get { return "Ui_RegionIntro"; }
    }
}
