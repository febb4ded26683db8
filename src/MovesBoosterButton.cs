/*
 * Shop button for the extra-moves booster. Using it calls the session's AddExtra. Amount keeps no
 * count: it returns zero and only writes a log line on read or write.
 */
using System.Collections.Generic;
using Purchasing;
using UnityEngine;

public class MovesBoosterButton : BoosterButton {
    protected override int Amount {
        get {
            Debug.Log( "MovesBoosters Have Not Been Implemented" );
            return 0;
        }
        set { Debug.Log( "MovesBoosters Have Not Been Implemented" ); }
    }

    protected override void PerformAffect() {
        SessionAssistant.main.AddExtra();
    }

    protected override List<StoreProduct> Products {
        get { return ProductList.BlowtorchBoosterProducts; }
    }

    protected override string IconResource {
        get { return "BoosterMoreMoves"; }
    }

    protected override string BoosterNameTag {
        get { return "boosterMoreMoves"; }
    }

    protected override string BoosterDescriptionTag {
        get { return "boosterMoreMovesDesc"; }
    }
}
