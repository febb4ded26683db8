/*
 * Popup definition whose only customization is loading the "Ui_Upgrade" interface.
 */
using UnityEngine;
using UnityEngine.Events;
using LANTAVAN.Localization;
using LANTAVAN.Server;
using UnityEngine.UI;
using UserInterface.Overlays;

namespace UserInterface.Popups
{
	public class UpgradePopup : System.Popup
	{
        protected override string UiToLoad
        {
            get { return "Ui_Upgrade"; }
        }
	}
}
