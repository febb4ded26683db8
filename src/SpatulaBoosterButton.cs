/*
 * Shop button for the spatula booster, counted in the game state under BoosterType.Spatula. Using
 * it enables the BoosterCut component through the shared Booster singleton.
 */
using System.Collections.Generic;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine.UI;

public class SpatulaBoosterButton : BoosterButton {
    protected override int Amount {
        get {
            return GameStateAssistant.GetBoosterCount( BoosterType.Spatula );
        }
        // The setter sends only the difference from the stored count, so assigning 5 when 3 are
        // held adds 2.
        set {
            GameStateAssistant.UpdateVirtualGoods( BoosterType.Spatula, value - GameStateAssistant.GetBoosterCount( BoosterType.Spatula ) );
        }
    }

    protected override void PerformAffect() {
        Booster<BoosterCut>.Instance.Apply();
    }

    protected override List<StoreProduct> Products {
        get { return ProductList.SpatulaBoosterProducts; }
    }

    protected override string IconResource {
        get { return "BoosterSpatula"; }
    }

    protected override string BoosterNameTag {
        get { return "boosterSpatula"; }
    }

    protected override string BoosterDescriptionTag {
        get { return "boosterSpatulaDesc"; }
    }
}
