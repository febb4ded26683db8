/*
 * Shop button for the extra-burners booster. Amount always reports zero and ignores writes, and
 * each use adds five burners to the session.
 */
using System.Collections.Generic;
using Purchasing;

public class BurnerBoosterButton : BoosterButton {
    protected override int Amount {
        get { return 0; }
        set { }
    }

    protected override void PerformAffect() {
        SessionAssistant.main.AddBurners( 5 );
    }

    protected override List<StoreProduct> Products {
        get { return ProductList.BurnerBoosterProducts; }
    }

    protected override string IconResource {
        get { return "BoosterMoreBurners"; }
    }

    protected override string BoosterNameTag {
        get { return "boosterMoreBurners"; }
    }

    protected override string BoosterDescriptionTag {
        get { return "boosterMoreBurnersDesc"; }
    }
}
