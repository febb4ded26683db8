/*
 * Connects the blowtorch booster to the shop button base. The count is kept in the game state
 * under BoosterType.Blowtorch, and spending one enables the blowtorch booster object, which turns
 * a swiped chip into a rocket.
 */
using System.Collections.Generic;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine.UI;

public class BlowtorchBoosterButton : BoosterButton {
    protected override int Amount {
        get {
            return GameStateAssistant.GetBoosterCount( BoosterType.Blowtorch );
        }
        // Only the difference from the stored count is sent; for example, 2 held and a value of 5
        // records +3.
        set {
            GameStateAssistant.UpdateVirtualGoods( BoosterType.Blowtorch, value - GameStateAssistant.GetBoosterCount( BoosterType.Blowtorch ) );
        }
    }

    protected override void PerformAffect() {
        Booster<BoosterBlowtorch>.Instance.Apply();
    }

    protected override List<StoreProduct> Products {
        get { return ProductList.BlowtorchBoosterProducts; }
    }

    protected override string IconResource {
        get { return "BoosterBlowtorch"; }
    }

    protected override string BoosterNameTag {
        get { return "boosterBlowtorch"; }
    }

    protected override string BoosterDescriptionTag {
        get { return "boosterBlowtorchDesc"; }
    }
}
