/*
 * Connects the airdrop booster to the shop button base. The stored count comes from the game
 * state, and spending one enables the airdrop booster object. The products, icon and text tags
 * choose what the button shows and sells.
 */
using System.Collections.Generic;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine.UI;

public class AirdropBoosterButton : BoosterButton {
    protected override int Amount {
        get {
            return GameStateAssistant.GetBoosterCount( BoosterType.Airdrop );
        }
        // The new total is turned into a change before it is sent; for example, 4 held and a value
        // of 3 records -1.
        set {
            GameStateAssistant.UpdateVirtualGoods( BoosterType.Airdrop, value - GameStateAssistant.GetBoosterCount( BoosterType.Airdrop ) );
        }
    }

    protected override void PerformAffect() {
        Booster<BoosterAirdrop>.Instance.Apply();
    }

    protected override List<StoreProduct> Products {
        get { return ProductList.AirdropBoosterProducts; }
    }

    protected override string IconResource {
        get { return "BoosterAirdrop"; }
    }

    protected override string BoosterNameTag {
        get { return "boosterAirdrop"; }
    }

    protected override string BoosterDescriptionTag {
        get { return "boosterAirdropDesc"; }
    }
}
