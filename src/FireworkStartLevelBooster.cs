/*
 * Firework version of the start-level booster button. Stock is read and written through the
 * Firework booster type, and selection lives in the static PassiveFirework.Active. The rest
 * supplies the store products, icon resource and localization tags that the base class passes to
 * its purchase popup.
 */
using System.Collections.Generic;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine;

public class FireworkStartLevelBooster : StartLevelBooster
{
	private static bool Selected = false;

	protected override int BoosterAmount
	{
		get { return GameStateAssistant.GetBoosterCount(BoosterType.Firework);}
		set { GameStateAssistant.UpdateVirtualGoods(BoosterType.Firework, value);}
	}

	protected override bool IsSelected
	{
		get { return PassiveFirework.Active; }
		set { PassiveFirework.Active = value; }
	}

	protected override List<StoreProduct> Products
	{
		get { return ProductList.FireworkBoosterProducts;}
	}

	protected override string IconResource
	{
		get { return "BoosterFirework";}
	}

	protected override string BoosterNameTag
	{
		get { return "boosterFirework";}
	}

	protected override string BoosterDescriptionTag
	{
		get { return "boosterFireworkDesc";}
	}
}
