/*
 * Multi version of the start-level booster button. Stock goes through the Multi booster type,
 * while selection is kept in PassiveBombs.Active. The remaining properties give the product list,
 * icon resource and localization tags used when the base opens its purchase popup.
 */
using System.Collections.Generic;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine;

public class MultiStartLevelBooster : StartLevelBooster
{
	private static bool Selected = false;

	protected override int BoosterAmount
	{
		get { return GameStateAssistant.GetBoosterCount(BoosterType.Multi);}
		set { GameStateAssistant.UpdateVirtualGoods(BoosterType.Multi, value);}
	}

	protected override bool IsSelected
	{
		get { return PassiveBombs.Active; }
		set { PassiveBombs.Active = value; }
	}

	protected override List<StoreProduct> Products
	{
		get { return ProductList.MultiBoosterProducts;}
	}

	protected override string IconResource
	{
		get { return "BoosterMulti";}
	}

	protected override string BoosterNameTag
	{
		get { return "boosterMulti";}
	}

	protected override string BoosterDescriptionTag
	{
		get { return "boosterMultiDesc";}
	}
}
