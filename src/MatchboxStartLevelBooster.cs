/*
 * Matchbox version of the start-level booster button. Its stock uses the Matchbox booster type,
 * and selection is stored in the static PassiveMatchbox.Active. It also supplies the store
 * products, icon resource and name and description tags for the base class's purchase popup.
 */
using System.Collections.Generic;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine;

public class MatchboxStartLevelBooster : StartLevelBooster
{
	private static bool Selected = false;

	protected override int BoosterAmount
	{
		get { return GameStateAssistant.GetBoosterCount(BoosterType.Matchbox);}
		set { GameStateAssistant.UpdateVirtualGoods(BoosterType.Matchbox, value);}
	}

	protected override bool IsSelected
	{
		get { return PassiveMatchbox.Active; }
		set { PassiveMatchbox.Active = value; }
	}

	protected override List<StoreProduct> Products
	{
		get { return ProductList.MatchboxBoosterProducts;}
	}

	protected override string IconResource
	{
		get { return "BoosterMatchbox";}
	}

	protected override string BoosterNameTag
	{
		get { return "boosterMatchbox";}
	}

	protected override string BoosterDescriptionTag
	{
		get { return "boosterMatchboxDesc";}
	}
}
