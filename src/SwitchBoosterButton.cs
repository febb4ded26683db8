/*
 * Shop button for the swap booster. Its count is kept in the game state under BoosterType.Swap,
 * and using it enables BoosterSwitch, which grants one free swap.
 */
using System.Collections.Generic;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine.UI;

public class SwitchBoosterButton : BoosterButton {
    protected override int Amount {
        get {
            return GameStateAssistant.GetBoosterCount( BoosterType.Swap );
        }
        // The setter sends the new total minus the current count; for example, a value of 0 with 2
        // held records -2.
        set {
            GameStateAssistant.UpdateVirtualGoods( BoosterType.Swap, value - GameStateAssistant.GetBoosterCount( BoosterType.Swap ) );
        }
    }

    protected override void PerformAffect() {
        Booster<BoosterSwitch>.Instance.Apply();
    }

    protected override List<StoreProduct> Products {
        get { return ProductList.SwapBoosterProducts; }
    }

    protected override string IconResource {
        get { return "BoosterSwap"; }
    }

    protected override string BoosterNameTag {
        get { return "boosterSwap"; }
    }

    protected override string BoosterDescriptionTag {
        get { return "boosterSwapDesc"; }
    }
}
