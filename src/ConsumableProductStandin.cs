/*
 * Holds a fixed catalog of consumable products as eleven static lists, one per category, all
 * filled by the static constructor, which the runtime runs before any static member is first used.
 * Every entry is built from an id string, a category key string, an integer quantity, two string
 * lists and null. AllProducts joins the eleven lists into one new list on each read, while a
 * single category can be read straight from its own field.
 */
using UnityEngine;
using System.Collections.Generic;
using LANTAVAN.Server.Core.LocalData;

/// <summary>
/// Static, with no instances, so every caller sees the same shared lists.
/// </summary>
public static class ConsumableProductStandin 
{

	/// <summary>
	/// These are public, non-readonly fields, so any code can reassign a list or add and remove
	/// entries, and AllProducts shows that on its next read. Setting one to null makes AllProducts
	/// throw, because List.AddRange rejects a null collection.
	/// </summary>
	public static List<ConsumableProductInfo> PremiumProductInfo;
	public static List<ConsumableProductInfo> StandardProductInfo;
	public static List<ConsumableProductInfo> FireworkBoosterProductInfo;
	public static List<ConsumableProductInfo> MatchboxBoosterProductInfo;
	public static List<ConsumableProductInfo> MultiBoosterProductInfo;
	public static List<ConsumableProductInfo> PotBoosterProductInfo;
	public static List<ConsumableProductInfo> SpatulaBoosterProductInfo;
	public static List<ConsumableProductInfo> AirdropBoosterProductInfo;
	public static List<ConsumableProductInfo> SwapProductInfo;
	public static List<ConsumableProductInfo> BlowtorchProductInfo;
	public static List<ConsumableProductInfo> LifeProductInfo;

	/// <summary>
	/// A new list is allocated and filled on every read, so changing the returned list never alters
	/// the category fields, and each read pays for a fresh copy: 50 entries with the data set up
	/// below. The order is fixed: premium, standard, then the other groups in field declaration
	/// order, ending with lives.
	/// </summary>
	public static List<ConsumableProductInfo> AllProducts
	{
		get
		{
			var list = new List<ConsumableProductInfo>();
			list.AddRange(PremiumProductInfo);
			list.AddRange(StandardProductInfo);
			list.AddRange(FireworkBoosterProductInfo);
			list.AddRange(MatchboxBoosterProductInfo);
			list.AddRange(MultiBoosterProductInfo);
			list.AddRange(PotBoosterProductInfo);
			list.AddRange(SpatulaBoosterProductInfo);
			list.AddRange(AirdropBoosterProductInfo);
			list.AddRange(SwapProductInfo);
			list.AddRange(BlowtorchProductInfo);
			list.AddRange(LifeProductInfo);
			return list;
		}
	}

	/// <summary>
	/// Assigns every field, so the fields are non-null until some code reassigns them. The integer
	/// argument equals the number at the end of each id, except hb.lives.refill, which has no
	/// number and gets 1. Within each group except lives, entries are added in rising quantity.
	/// </summary>
	static ConsumableProductStandin()
	{
		PremiumProductInfo = new List<ConsumableProductInfo>();

		// All premium entries share the key productDiamond and, apart from the 20-quantity entry
		// below, carry the lists Fiat and Diamond. The trailing comments only repeat the quantity.
		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.10", "productDiamond",  10, new List<string> {"Fiat"}, new List<string> {"Diamond"}, null)); // 10

		// This is the only premium entry whose two lists are both empty.
		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.20", "productDiamond",  20, new List<string> {}, new List<string> {}, null));

		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.50", "productDiamond",  50, new List<string> {"Fiat"}, new List<string> {"Diamond"}, null)); // 50

		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.100", "productDiamond",  100, new List<string> {"Fiat"}, new List<string> {"Diamond"}, null)); // 100

		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.150", "productDiamond",  150, new List<string> {"Fiat"}, new List<string> {"Diamond"}, null)); // 150

		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.200", "productDiamond",  200, new List<string> {"Fiat"}, new List<string> {"Diamond"}, null)); // 200

		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.250", "productDiamond",  250, new List<string> {"Fiat"}, new List<string> {"Diamond"}, null)); // 250

		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.500", "productDiamond",  500, new List<string> {"Fiat"}, new List<string> {"Diamond"}, null)); // 500

		PremiumProductInfo.Add(new ConsumableProductInfo("hb.currency.premium.1000", "productDiamond",  1000, new List<string> {"Fiat"}, new List<string> {"Diamond"}, null)); // 1000

		StandardProductInfo = new List<ConsumableProductInfo>();

		// Standard entries use the key productStandard and all carry empty lists, so none has a
		// Premium(n) string.
		StandardProductInfo.Add(new ConsumableProductInfo("hb.currency.standard.250", "productStandard",	250, new List<string> {}, new List<string> {}, null));
		StandardProductInfo.Add(new ConsumableProductInfo("hb.currency.standard.500", "productStandard", 500, new List<string> {}, new List<string> {}, null));
		StandardProductInfo.Add(new ConsumableProductInfo("hb.currency.standard.1000", "productStandard", 1000, new List<string> {}, new List<string> {}, null));
		StandardProductInfo.Add(new ConsumableProductInfo("hb.currency.standard.2500", "productStandard", 2500, new List<string> {}, new List<string> {}, null));
		StandardProductInfo.Add(new ConsumableProductInfo("hb.currency.standard.5000", "productStandard", 5000, new List<string> {}, new List<string> {}, null));
		StandardProductInfo.Add(new ConsumableProductInfo("hb.currency.standard.7500", "productStandard", 7500, new List<string> {}, new List<string> {}, null));
		StandardProductInfo.Add(new ConsumableProductInfo("hb.currency.standard.10000", "productStandard", 10000, new List<string> {}, new List<string> {}, null));
		StandardProductInfo.Add(new ConsumableProductInfo("hb.currency.standard.15000", "productStandard", 15000, new List<string> {}, new List<string> {}, null));

		//Boosters
		FireworkBoosterProductInfo = new List<ConsumableProductInfo>();

		// Every booster group from firework through blowtorch follows one pattern: the first list
		// is either empty or holds a single Premium(n) string. When it is not empty, the second
		// list holds one tag made of the group name plus B, here FireworkB. In this group,
		// quantities 3, 9 and 18 carry tags while 1, 2 and 6 do not.
		FireworkBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.firework.1", "productFirework",  1, new List<string> {}, new List<string> {}, null));
		FireworkBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.firework.2", "productFirework",  2, new List<string> {}, new List<string> {}, null));
		FireworkBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.firework.3", "productFirework",  3, new List<string> {"Premium(19)"}, new List<string> {"FireworkB"}, null));
		FireworkBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.firework.6", "productFirework",  6, new List<string> {}, new List<string> {}, null));
		FireworkBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.firework.9", "productFirework",  9, new List<string> {"Premium(49)"}, new List<string> {"FireworkB"}, null));
		FireworkBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.firework.18", "productFirework",  18, new List<string> {"Premium(88)"}, new List<string> {"FireworkB"}, null));

		MatchboxBoosterProductInfo = new List<ConsumableProductInfo>();

		// Matchbox is the only group whose 6-quantity entry is tagged, and it has no 18-quantity
		// entry.
		MatchboxBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.matchbox.1", "productMatchbox",  1, new List<string> {}, new List<string> {}, null));
		MatchboxBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.matchbox.3", "productMatchbox",  3, new List<string> {"Premium(39)"}, new List<string> {"MatchboxB"}, null));
		MatchboxBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.matchbox.6", "productMatchbox",  6, new List<string> {"Premium(66)"}, new List<string> {"MatchboxB"}, null));
		MatchboxBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.matchbox.9", "productMatchbox",  9, new List<string> {"Premium(88)"}, new List<string> {"MatchboxB"}, null));

		MultiBoosterProductInfo = new List<ConsumableProductInfo>();

		MultiBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.multi.1", "productMulti",  1, new List<string> {}, new List<string> {}, null));
		MultiBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.multi.3", "productMulti",  3, new List<string> {"Premium(19)"}, new List<string> {"MultiB"}, null));
		MultiBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.multi.9", "productMulti",  9, new List<string> {"Premium(49)"}, new List<string> {"MultiB"}, null));
		MultiBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.multi.18", "productMulti",  18, new List<string> {"Premium(88)"}, new List<string> {"MultiB"}, null));

		PotBoosterProductInfo = new List<ConsumableProductInfo>();

		// Pot repeats the firework quantities 1, 2, 3, 6, 9 and 18 and tags the same three, but
		// with smaller numbers in its Premium strings: 9, 24 and 44 against 19, 49 and 88.
		PotBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.pot.1", "productPot",  1, new List<string> {}, new List<string> {}, null));
		PotBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.pot.2", "productPot",  2, new List<string> {}, new List<string> {}, null));
		PotBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.pot.3", "productPot",  3, new List<string> {"Premium(9)"}, new List<string> {"PotB"}, null));
		PotBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.pot.6", "productPot",  6, new List<string> {}, new List<string> {}, null));
		PotBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.pot.9", "productPot",  9, new List<string> {"Premium(24)"}, new List<string> {"PotB"}, null));
		PotBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.pot.18", "productPot",  18, new List<string> {"Premium(44)"}, new List<string> {"PotB"}, null));

		SpatulaBoosterProductInfo = new List<ConsumableProductInfo>();

		SpatulaBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.spatula.1", "productSpatula",  1, new List<string> {}, new List<string> {}, null));
		SpatulaBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.spatula.3", "productSpatula",  3, new List<string> {"Premium(19)"}, new List<string> {"SpatulaB"}, null));
		SpatulaBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.spatula.9", "productSpatula",  9, new List<string> {"Premium(49)"}, new List<string> {"SpatulaB"}, null));
		SpatulaBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.spatula.18", "productSpatula",  18, new List<string> {"Premium(88)"}, new List<string> {"SpatulaB"}, null));

		AirdropBoosterProductInfo = new List<ConsumableProductInfo>();

		// The airdrop and blowtorch groups hold one entry each, and both are tagged even at
		// quantity 1.
		AirdropBoosterProductInfo.Add(new ConsumableProductInfo("hb.booster.airdrop.1", "productAirdrop",  1, new List<string> {"Premium(20)"}, new List<string> {"AirdropB"}, null));

		SwapProductInfo = new List<ConsumableProductInfo>();

		SwapProductInfo.Add(new ConsumableProductInfo("hb.booster.swap.1", "productSwap",  1, new List<string> {}, new List<string> {}, null));
		// Swap tags 3, 9 and 18 like multi and spatula, with Premium numbers 29, 73 and 128.
		SwapProductInfo.Add(new ConsumableProductInfo("hb.booster.swap.3", "productSwap",  3, new List<string> {"Premium(29)"}, new List<string> {"SwapB"}, null));
		SwapProductInfo.Add(new ConsumableProductInfo("hb.booster.swap.9", "productSwap",  9, new List<string> {"Premium(73)"}, new List<string> {"SwapB"}, null));
		SwapProductInfo.Add(new ConsumableProductInfo("hb.booster.swap.18", "productSwap",  18, new List<string> {"Premium(128)"}, new List<string> {"SwapB"}, null));

		BlowtorchProductInfo = new List<ConsumableProductInfo>();

		BlowtorchProductInfo.Add(new ConsumableProductInfo("hb.booster.blowtorch.1", "productBlowtorch",  1, new List<string> {"Premium(15)"}, new List<string> {"BlowtorchB"}, null));

		LifeProductInfo = new List<ConsumableProductInfo>();

		// Lives use two keys: productInfiniteLives for the 3 and 6 entries and productRefillLives
		// for the refill. Unlike the booster groups, the entries here that have a Premium(n)
		// string leave the second list empty.
		LifeProductInfo.Add(new ConsumableProductInfo("hb.lives.infinite.3", "productInfiniteLives", 3, new List<string> {}, new List<string> { }, null));
		LifeProductInfo.Add(new ConsumableProductInfo("hb.lives.infinite.6", "productInfiniteLives", 6, new List<string> { "Premium(69)" }, new List<string>{ }, null));
		LifeProductInfo.Add(new ConsumableProductInfo("hb.lives.refill", "productRefillLives", 1, new List<string> { "Premium(20)" }, new List<string>{ }, null));
	}
}
