/*
 * A tip with a connect button and a decline button. Connect asks the title screen's control to
 * connect, but only when the game is in the title state and the network is reachable. Both buttons
 * close the tip.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;
using LANTAVAN.Utilities;

public class SocialTipControl : TipControl {
    public void TapConnect()
    {
        TitleState state = StateMachine.State as TitleState;
        if (state != null)
        {
            // With no reachability the connect call is skipped, but the click event below still
            // fires and the tip still closes.
            if (Reachability.IsReachable())
            {
                TitleControl titleControl = state.GetControl<TitleControl>();

                if (titleControl != null)
                {
                    titleControl.Connect();
                }
            }

            AnalyticsMediator.FireEvent("Tutorial:FacebookTip:ClickedCollect");
        }

        // Runs in every state, so outside the title state the tip simply closes and no event is
        // fired.
        Close();
    }

    public void TapNoThanks()
    {
        AnalyticsMediator.FireEvent("Tutorial:FenreNix:ClickedNo");
        Close();
    }
}
