/*
 * Shop button for the cross booster. It keeps no stored count, because Amount always returns zero
 * and ignores writes. Using it enables BoosterFinger, which places one random bomb on a chip the
 * player picks.
 */
using System.Collections.Generic;
using Purchasing;

public class CrossBoosterButton : BoosterButton {
    protected override int Amount {
        get { return 0; }
        set { }
    }

    protected override void PerformAffect() {
        Booster<BoosterFinger>.Instance.Apply();
    }

    protected override List<StoreProduct> Products {
        get { return ProductList.AirdropBoosterProducts; }
    }

    protected override string IconResource {
        get { return "BoosterCross"; }
    }

    protected override string BoosterNameTag {
        get { return "boosterCross"; }
    }

    protected override string BoosterDescriptionTag {
        get { return "boosterCrossDesc"; }
    }
}
