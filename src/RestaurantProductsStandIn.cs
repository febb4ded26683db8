/*
 * Holds a fixed, in-code catalogue of restaurant products and turns it into the flat list of
 * product records handed to the server data layer. Prices come from shared per-tier dictionaries
 * declared at the top, each keyed only by the standard currency, and the catalogue list groups
 * products into named categories that reference those dictionaries. CreateServerProducts walks
 * every category and every product in declaration order. For each one it builds a
 * RestaurantProductInfo, turns the price dictionary into strings through CompressDict, and tags
 * the record with its category name. All state is static and is built by the type initialiser, so
 * the catalogue is complete before the first call reads it.
 */
using System.Collections.Generic;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;

/// <summary>
/// Catalogue ids are dotted strings made of a category short code, then a lowercase country code
/// (na for the empty placeholders), then a tier such as t1. Props add an a or b variant after the
/// tier, and Features end in an item name instead of a tier.
/// </summary>
public static class RestaurantProductsStandIn
{

	/// <summary>
	/// Tier 1 base prices, one per product kind, each holding a single Standard-currency entry:
	/// prop 150, table 200, lights 300, windows 500, floor 1000, theme 2500. Each dictionary is
	/// passed to several products below rather than being built per product.
	/// </summary>
	private static Dictionary<Purchasing.Currency, int> Tier1Prop = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 150 } };
	private static Dictionary<Purchasing.Currency, int> Tier1Table = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 200 } };
	private static Dictionary<Purchasing.Currency, int> Tier1Lights = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 300 } };
	private static Dictionary<Purchasing.Currency, int> Tier1Windows = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 500 } };
	private static Dictionary<Purchasing.Currency, int> Tier1Floor = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 1000 } };
	private static Dictionary<Purchasing.Currency, int> Tier1Theme = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 2500 } };

	/// <summary>
	/// Every tier 2 price is exactly four times its tier 1 price, e.g. prop 150 × 4 = 600 and theme
	/// 2500 × 4 = 10000.
	/// </summary>
	private static Dictionary<Purchasing.Currency, int> Tier2Prop = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 600 } };
	private static Dictionary<Purchasing.Currency, int> Tier2Table = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 800 } };
	private static Dictionary<Purchasing.Currency, int> Tier2Lights = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 1200 } };
	private static Dictionary<Purchasing.Currency, int> Tier2Windows = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 2000 } };
	private static Dictionary<Purchasing.Currency, int> Tier2Floor = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 4000 } };
	private static Dictionary<Purchasing.Currency, int> Tier2Theme = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 10000 } };

	/// <summary>
	/// Tier 3 doubles tier 2 for every kind, e.g. table 800 × 2 = 1600 and floor 4000 × 2 = 8000.
	/// </summary>
	private static Dictionary<Purchasing.Currency, int> Tier3Prop = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 1200 } };
	private static Dictionary<Purchasing.Currency, int> Tier3Table = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 1600 } };
	private static Dictionary<Purchasing.Currency, int> Tier3Lights = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 2400 } };
	private static Dictionary<Purchasing.Currency, int> Tier3Windows = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 4000 } };
	private static Dictionary<Purchasing.Currency, int> Tier3Floor = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 8000 } };
	private static Dictionary<Purchasing.Currency, int> Tier3Theme = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 20000 } };

	/// <summary>
	/// Tier 4 is one and a half times tier 3, e.g. windows 4000 × 1.5 = 6000. Only MX products use
	/// this row. MX entries take the price row one above their tier value, so MX tier 1 costs tier
	/// 2 prices and MX tier 3 costs tier 4 prices.
	/// </summary>
	private static Dictionary<Purchasing.Currency, int> Tier4Prop = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 1800 } };
	private static Dictionary<Purchasing.Currency, int> Tier4Table = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 2400 } };
	private static Dictionary<Purchasing.Currency, int> Tier4Lights = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 3600 } };
	private static Dictionary<Purchasing.Currency, int> Tier4Windows = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 6000 } };
	private static Dictionary<Purchasing.Currency, int> Tier4Floor = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 12000 } };
	/// <summary>
	/// At 30000 this is the highest price in the catalogue, above the 17000 charged for the dearest
	/// features.
	/// </summary>
	private static Dictionary<Purchasing.Currency, int> Tier4Theme = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 30000 } };

	/// <summary>
	/// Holds no entries and is used only by the na.empty placeholder products, which carry an empty
	/// country code; CompressDict turns it into an empty price list.
	/// </summary>
	private static Dictionary<Purchasing.Currency, int> Empty = new Dictionary<Purchasing.Currency, int>();

	/// <summary>
	/// MaitreD prices break the ×4 / ×2 pattern of the other kinds: 150, then 450 (×3), then 2500.
	/// Tier3MaitreD is shared by the MD tier 3 product and the four country tier 3 variants. Those
	/// variants pass levelUnlock by name as 30, 60, 90 and 120, rising by 30 in listed order, and
	/// leave the other optional parameters at their defaults.
	/// </summary>
	private static Dictionary<Purchasing.Currency, int> Tier1MaitreD = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 150 } };
	private static Dictionary<Purchasing.Currency, int> Tier2MaitreD = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 450 } };
	private static Dictionary<Purchasing.Currency, int> Tier3MaitreD = new Dictionary<Purchasing.Currency, int>() { { Purchasing.Currency.Standard, 2500 } };

	/// <summary>
	/// Eight categories in this order: Theme, MaitreD, Floor, Window, Light, Table, Props, Feature.
	/// CreateServerProducts emits products in exactly this order, and each category's name string
	/// becomes the only tag on its products. Static initialisers run in textual order, so this
	/// field must stay below the price dictionaries; moving it above them would pass null
	/// dictionaries to the product constructors. Tier 3 themes also pass five alcove suffix
	/// strings, and the set differs by theme. Feature products use their own inline prices, one of
	/// them zero, and two of them pass a trailing true.
	/// </summary>
	public static List<RestaurantCategory> RestaurantCategories = new List<RestaurantCategory>()
	{
		new RestaurantCategory("Theme", new List<RestaurantProduct>()
		{
			//French
			new RestaurantThemeProduct( "hb.r.thm.fr.t1", Tier1Theme, 1, "FR" ),
			new RestaurantThemeProduct( "hb.r.thm.fr.t2", Tier2Theme, 2, "FR" ),
			new RestaurantThemeProduct( "hb.r.thm.fr.t3", Tier3Theme, 3, "FR", alcoveStrings: new string[]{ "_wall", "_alcoveEntry", "_alcoveEnd", "_ceiling", "_shellBase" } ),
			//Chinese
			new RestaurantThemeProduct( "hb.r.thm.cn.t1", Tier1Theme, 1, "CN" ),
			new RestaurantThemeProduct( "hb.r.thm.cn.t2", Tier2Theme, 2, "CN" ),
			new RestaurantThemeProduct( "hb.r.thm.cn.t3", Tier3Theme, 3, "CN", alcoveStrings: new string[]{ "_wall", "_alcoveEntry", "_alcoveEnd", "_alcoveCeiling", "_shellBase" } ),
			//Modern
			new RestaurantThemeProduct( "hb.r.thm.md.t0", Tier1Theme, 0, "MD" ),
			new RestaurantThemeProduct( "hb.r.thm.md.t1", Tier1Theme, 1, "MD" ),
			new RestaurantThemeProduct( "hb.r.thm.md.t2", Tier2Theme, 2, "MD" ),
			new RestaurantThemeProduct( "hb.r.thm.md.t3", Tier3Theme, 3, "MD", alcoveStrings: new string[]{ "_alcoveWall", "_alcoveEntry", "_alcoveEnd", "_alcoveCeiling", "_shellBase" } ),
			//Italian
			new RestaurantThemeProduct( "hb.r.thm.it.t1", Tier1Theme, 1, "IT" ),
			new RestaurantThemeProduct( "hb.r.thm.it.t2", Tier2Theme, 2, "IT" ),
			new RestaurantThemeProduct( "hb.r.thm.it.t3", Tier3Theme, 3, "IT", alcoveStrings: new string[]{ "_alcoveWall", "_alcoveEntry", "_alcoveEnd", "_ceiling", "_shellBase" } ),
			//Mexican
			new RestaurantThemeProduct( "hb.r.thm.mx.t1", Tier2Theme, 1, "MX" ),
			new RestaurantThemeProduct( "hb.r.thm.mx.t2", Tier3Theme, 2, "MX" ),
			new RestaurantThemeProduct( "hb.r.thm.mx.t3", Tier4Theme, 3, "MX", alcoveStrings: new string[]{ "_wall", "_alcoveEntry", "_alcoveEnd", "_ceiling", "_shellBase" } )
		}),
		new RestaurantCategory("MaitreD", new List<RestaurantProduct>()
		{
			new RestaurantMaitreDProduct( "hb.r.mtrd.na.empty", Empty, 1, string.Empty, 0, -1, "Unlock with tier waiter" ),
			new RestaurantMaitreDProduct( "hb.r.mtrd.md.t1", Tier1MaitreD, 1, "MD", 3, -1, "maitreDTierOne" ),
			new RestaurantMaitreDProduct( "hb.r.mtrd.md.t2", Tier2MaitreD, 2, "MD", 4, -1, "maitreDTierTwo" ),
			new RestaurantMaitreDProduct( "hb.r.mtrd.md.t3", Tier3MaitreD, 3, "MD", 5, -1, "maitreDTierThree" ),
			new RestaurantMaitreDProduct( "hb.r.mtrd.fr.t3", Tier3MaitreD, 3, "FR", levelUnlock: 30, unlockMessage: "Unlock with tier waiter" ),
			new RestaurantMaitreDProduct( "hb.r.mtrd.cn.t3", Tier3MaitreD, 3, "CN", levelUnlock: 60, unlockMessage: "Unlock with tier waiter" ),
			new RestaurantMaitreDProduct( "hb.r.mtrd.it.t3", Tier3MaitreD, 3, "IT", levelUnlock: 90, unlockMessage: "Unlock with tier waiter" ),
			new RestaurantMaitreDProduct( "hb.r.mtrd.mx.t3", Tier3MaitreD, 3, "MX", levelUnlock: 120, unlockMessage: "Unlock with tier waiter" )
		}),
		new RestaurantCategory( "Floor",new List<RestaurantProduct>()
		{
			//French
			new RestaurantFloorProduct( "hb.r.flr.fr.t1", Tier1Floor, 1, "FR" ),
			new RestaurantFloorProduct( "hb.r.flr.fr.t2", Tier2Floor, 2, "FR" ),
			new RestaurantFloorProduct( "hb.r.flr.fr.t3", Tier3Floor, 3, "FR" ),
			//Chinese
			new RestaurantFloorProduct( "hb.r.flr.cn.t1", Tier1Floor, 1, "CN" ),
			new RestaurantFloorProduct( "hb.r.flr.cn.t2", Tier2Floor, 2, "CN" ),
			new RestaurantFloorProduct( "hb.r.flr.cn.t3", Tier3Floor, 3, "CN" ),
			//Modern
			new RestaurantFloorProduct( "hb.r.flr.md.t0", Tier1Floor, 0, "MD" ),
			new RestaurantFloorProduct( "hb.r.flr.md.t1", Tier1Floor, 1, "MD" ),
			new RestaurantFloorProduct( "hb.r.flr.md.t2", Tier2Floor, 2, "MD" ),
			new RestaurantFloorProduct( "hb.r.flr.md.t3", Tier3Floor, 3, "MD" ),
			//Italian
			new RestaurantFloorProduct( "hb.r.flr.it.t1", Tier1Floor, 1, "IT" ),
			new RestaurantFloorProduct( "hb.r.flr.it.t2", Tier2Floor, 2, "IT" ),
			new RestaurantFloorProduct( "hb.r.flr.it.t3", Tier3Floor, 3, "IT" ),
			//Mexico
			new RestaurantFloorProduct( "hb.r.flr.mx.t1", Tier2Floor, 1, "MX" ),
			new RestaurantFloorProduct( "hb.r.flr.mx.t2", Tier3Floor, 2, "MX" ),
			new RestaurantFloorProduct( "hb.r.flr.mx.t3", Tier4Floor, 3, "MX" ),
		}),
		new RestaurantCategory( "Window",new List<RestaurantProduct>()
		{
			//French
			new RestaurantWindowProduct( "hb.r.wndw.fr.t1", Tier1Windows, 1, "FR" ),
			new RestaurantWindowProduct( "hb.r.wndw.fr.t2", Tier2Windows, 2, "FR" ),
			new RestaurantWindowProduct( "hb.r.wndw.fr.t3", Tier3Windows, 3, "FR" ),
			//Chinese
			new RestaurantWindowProduct( "hb.r.wndw.cn.t1", Tier1Windows, 1, "CN" ),
			new RestaurantWindowProduct( "hb.r.wndw.cn.t2", Tier2Windows, 2, "CN" ),
			new RestaurantWindowProduct( "hb.r.wndw.cn.t3", Tier3Windows, 3, "CN" ),
			//Modern
			new RestaurantWindowProduct( "hb.r.wndw.md.t0", Tier1Windows, 0, "MD" ),
			new RestaurantWindowProduct( "hb.r.wndw.md.t1", Tier1Windows, 1, "MD" ),
			new RestaurantWindowProduct( "hb.r.wndw.md.t2", Tier2Windows, 2, "MD" ),
			new RestaurantWindowProduct( "hb.r.wndw.md.t3", Tier3Windows, 3, "MD" ),
			//Italian
			new RestaurantWindowProduct( "hb.r.wndw.it.t1", Tier1Windows, 1, "IT" ),
			new RestaurantWindowProduct( "hb.r.wndw.it.t2", Tier2Windows, 2, "IT" ),
			new RestaurantWindowProduct( "hb.r.wndw.it.t3", Tier3Windows, 3, "IT" ),
			//Mexican
			new RestaurantWindowProduct( "hb.r.wndw.mx.t1", Tier2Windows, 1, "MX" ),
			new RestaurantWindowProduct( "hb.r.wndw.mx.t2", Tier3Windows, 2, "MX" ),
			new RestaurantWindowProduct( "hb.r.wndw.mx.t3", Tier4Windows, 3, "MX" )
		}),
		new RestaurantCategory( "Light",new List<RestaurantProduct>()
		{
			//French
			new RestaurantLightProduct( "hb.r.lght.fr.t1", Tier1Lights, 1, "FR" ),
			new RestaurantLightProduct( "hb.r.lght.fr.t2", Tier2Lights, 2, "FR" ),
			new RestaurantLightProduct( "hb.r.lght.fr.t3", Tier3Lights, 3, "FR" ),
			//Chinese
			new RestaurantLightProduct( "hb.r.lght.cn.t1", Tier1Lights, 1, "CN" ),
			new RestaurantLightProduct( "hb.r.lght.cn.t2", Tier2Lights, 2, "CN" ),
			new RestaurantLightProduct( "hb.r.lght.cn.t3", Tier3Lights, 3, "CN" ),
			//Modern
			new RestaurantLightProduct( "hb.r.lght.md.t0", Tier1Lights, 0, "MD" ),
			new RestaurantLightProduct( "hb.r.lght.md.t1", Tier1Lights, 1, "MD" ),
			new RestaurantLightProduct( "hb.r.lght.md.t2", Tier2Lights, 2, "MD" ),
			new RestaurantLightProduct( "hb.r.lght.md.t3", Tier3Lights, 3, "MD" ),
			//Italian
			new RestaurantLightProduct( "hb.r.lght.it.t1", Tier1Lights, 1, "IT" ),
			new RestaurantLightProduct( "hb.r.lght.it.t2", Tier2Lights, 2, "IT" ),
			new RestaurantLightProduct( "hb.r.lght.it.t3", Tier3Lights, 3, "IT" ),
			//Mexican
			new RestaurantLightProduct( "hb.r.lght.mx.t1", Tier2Lights, 1, "MX" ),
			new RestaurantLightProduct( "hb.r.lght.mx.t2", Tier3Lights, 2, "MX" ),
			new RestaurantLightProduct( "hb.r.lght.mx.t3", Tier4Lights, 3, "MX" ),
		}),
		new RestaurantCategory( "Table",new List<RestaurantProduct>()
		{
			new RestaurantTableProduct( "hb.r.tbl.na.empty", Empty, 1, string.Empty ),
			//French
			new RestaurantTableProduct( "hb.r.tbl.fr.t1", Tier1Table, 1, "FR" ),
			new RestaurantTableProduct( "hb.r.tbl.fr.t2", Tier2Table, 2, "FR" ),
			new RestaurantTableProduct( "hb.r.tbl.fr.t3", Tier3Table, 3, "FR" ),
			//Chinese
			new RestaurantTableProduct( "hb.r.tbl.cn.t1", Tier1Table, 1, "CN" ),
			new RestaurantTableProduct( "hb.r.tbl.cn.t2", Tier2Table, 2, "CN" ),
			new RestaurantTableProduct( "hb.r.tbl.cn.t3", Tier3Table, 3, "CN" ),
			//Modern
			new RestaurantTableProduct( "hb.r.tbl.md.t0", Tier1Table, 1, "MD" ),
			new RestaurantTableProduct( "hb.r.tbl.md.t1", Tier1Table, 1, "MD" ),
			new RestaurantTableProduct( "hb.r.tbl.md.t2", Tier2Table, 2, "MD" ),
			new RestaurantTableProduct( "hb.r.tbl.md.t3", Tier3Table, 3, "MD" ),
			//Italian
			new RestaurantTableProduct( "hb.r.tbl.it.t1", Tier1Table, 1, "IT" ),
			new RestaurantTableProduct( "hb.r.tbl.it.t2", Tier2Table, 2, "IT" ),
			new RestaurantTableProduct( "hb.r.tbl.it.t3", Tier3Table, 3, "IT" ),
			//Mexican
			new RestaurantTableProduct( "hb.r.tbl.mx.t1", Tier2Table, 1, "MX" ),
			new RestaurantTableProduct( "hb.r.tbl.mx.t2", Tier3Table, 2, "MX" ),
			new RestaurantTableProduct( "hb.r.tbl.mx.t3", Tier4Table, 3, "MX" ),
		} ),
		new RestaurantCategory( "Props",new List<RestaurantProduct>()
		{
			new RestaurantBackgroundProduct( "hb.r.prp.na.empty", Empty, 1, string.Empty ),

			//A
			new RestaurantBackgroundProduct( "hb.r.prp.fr.t1.a", Tier1Prop, 1, "FR" ),
			new RestaurantBackgroundProduct( "hb.r.prp.fr.t2.a", Tier2Prop, 2, "FR" ),
			new RestaurantBackgroundProduct( "hb.r.prp.fr.t3.a", Tier3Prop, 3, "FR" ),

			new RestaurantBackgroundProduct( "hb.r.prp.cn.t1.a", Tier1Prop, 1, "CN" ),
			new RestaurantBackgroundProduct( "hb.r.prp.cn.t2.a", Tier2Prop, 2, "CN" ),
			new RestaurantBackgroundProduct( "hb.r.prp.cn.t3.a", Tier3Prop, 3, "CN" ),

			new RestaurantBackgroundProduct( "hb.r.prp.md.t0.a", Tier1Prop, 1, "MD" ),
			new RestaurantBackgroundProduct( "hb.r.prp.md.t1.a", new Dictionary<Purchasing.Currency,int>(){ { Purchasing.Currency.Standard, 100 } }, 1, "MD" ),
			new RestaurantBackgroundProduct( "hb.r.prp.md.t2.a", Tier2Prop, 2, "MD" ),
			new RestaurantBackgroundProduct( "hb.r.prp.md.t3.a", Tier3Prop, 3, "MD" ),

			new RestaurantBackgroundProduct( "hb.r.prp.it.t1.a", Tier1Prop, 1, "IT" ),
			new RestaurantBackgroundProduct( "hb.r.prp.it.t2.a", Tier2Prop, 2, "IT" ),
			new RestaurantBackgroundProduct( "hb.r.prp.it.t3.a", Tier3Prop, 3, "IT" ),

			new RestaurantBackgroundProduct( "hb.r.prp.mx.t1.a", Tier2Prop, 1, "MX" ),
			new RestaurantBackgroundProduct( "hb.r.prp.mx.t2.a", Tier3Prop, 2, "MX" ),
			new RestaurantBackgroundProduct( "hb.r.prp.mx.t3.a", Tier4Prop, 3, "MX" ),

			//B
			new RestaurantBackgroundProduct( "hb.r.prp.fr.t1.b", Tier1Prop, 1, "FR" ),
			new RestaurantBackgroundProduct( "hb.r.prp.fr.t2.b", Tier2Prop, 2, "FR" ),
			new RestaurantBackgroundProduct( "hb.r.prp.fr.t3.b", Tier3Prop, 3, "FR" ),

			new RestaurantBackgroundProduct( "hb.r.prp.cn.t1.b", Tier1Prop, 1, "CN" ),
			new RestaurantBackgroundProduct( "hb.r.prp.cn.t2.b", Tier2Prop, 2, "CN" ),
			new RestaurantBackgroundProduct( "hb.r.prp.cn.t3.b", Tier3Prop, 3, "CN" ),

			new RestaurantBackgroundProduct( "hb.r.prp.md.t1.b", Tier1Prop, 1, "MD" ),
			new RestaurantBackgroundProduct( "hb.r.prp.md.t2.b", Tier2Prop, 2, "MD" ),
			new RestaurantBackgroundProduct( "hb.r.prp.md.t3.b", Tier3Prop, 3, "MD" ),

			new RestaurantBackgroundProduct( "hb.r.prp.it.t1.b", Tier1Prop, 1, "IT" ),
			new RestaurantBackgroundProduct( "hb.r.prp.it.t2.b", Tier2Prop, 2, "IT" ),
			new RestaurantBackgroundProduct( "hb.r.prp.it.t3.b", Tier3Prop, 3, "IT" ),

			new RestaurantBackgroundProduct( "hb.r.prp.mx.t1.b", Tier2Prop, 1, "MX" ),
			new RestaurantBackgroundProduct( "hb.r.prp.mx.t2.b", Tier3Prop, 2, "MX" ),
			new RestaurantBackgroundProduct( "hb.r.prp.mx.t3.b", Tier4Prop, 3, "MX" ),
		} ),
		new RestaurantCategory( "Feature",new List<RestaurantProduct>()
		{
			new RestaurantFeatureProduct( "hb.r.ftr.na.empty", Empty, 1, string.Empty ),
			new RestaurantFeatureProduct( "hb.r.ftr.fr.piano", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 12000 } }, 3, "FR", true ),
			new RestaurantFeatureProduct( "hb.r.ftr.cn.drgn", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 6500 } }, 3, "CN" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.tnk", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 2500 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.it.fntn", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 8500 } }, 3, "IT" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.cello", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 8500 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.hrp", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 6500 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.stnhd", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 2500 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.koi", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 2500 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.arcd", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 4000 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.mx.pinata", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 4000 } }, 3, "MX" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.brrl", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 2500 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.clw", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 4000 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.jkbx", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 4000 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.pltbl", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 4000 } }, 3, "MD", true ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.sctr", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 10500 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.ctree", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 0 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.frpl", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 17000 } }, 3, "MD" ),
			new RestaurantFeatureProduct( "hb.r.ftr.md.ufo", new Dictionary<Purchasing.Currency, int>(){ { Purchasing.Currency.Standard, 17000 } }, 3, "MD" )
		} )
	};

	/// <summary>
	/// Returns one RestaurantProductInfo per listed product, so the result's count is the sum of
	/// every category's product count, and a category with an empty list contributes nothing. A new
	/// list is built on each call, so adding to or removing from the result does not change
	/// RestaurantCategories.
	/// </summary>
	public static List<RestaurantProductInfo> CreateServerProducts()
	{
		List<RestaurantProductInfo> products = new List<RestaurantProductInfo>();
		for( int i = 0; i < RestaurantCategories.Count; i++ )
		{
			// The inner loop keeps the category index i in scope so that each product can be
			// tagged with the name of the category that owns it.
			for( int j = 0; j < RestaurantCategories[i].products.Count; j++ )
			{
				RestaurantProduct prod = RestaurantCategories[i].products[j];
				
				// Category membership comes from the list the product sits in, not from the
				// product, and each product gets its own fresh one-element tag list. Prices go
				// through CompressDict so the record carries strings instead of the currency enum.
				// The other fields are read from the product, and GetJsonCategoryData is called
				// once per product to fill the last argument.
				RestaurantProductInfo info = new RestaurantProductInfo( prod.Id, CompressDict( prod.Prices ), new List<string>() { RestaurantCategories[i].name }, prod.CountryCode, prod.Value, prod.Tier, prod.GetJsonCategoryData() );

				products.Add( info );
			}
		}
		// Always a non-null list, which is empty only if no category holds any product.
		return products;
	}

	//Compress dict down into a string list
	private static List<string> CompressDict( Dictionary<Purchasing.Currency, int> prices )
	{
		// Each price becomes one string of the form Name(amount), with the enum key written as its
		// member name. For example, {Standard: 150} gives ["Standard(150)"], the zero-priced ctree
		// feature gives ["Standard(0)"], and the Empty dictionary gives an empty list.
		List<string> dict = new List<string>();

		// Output order follows the dictionary's enumeration order. Every dictionary in this
		// catalogue holds at most one entry, so order has no effect here.
		foreach( KeyValuePair<Purchasing.Currency, int> entry in prices)
		{
			// The amount goes through plain int formatting with no thousands separators, e.g.
			// 10000 becomes "Standard(10000)".
			dict.Add( string.Format( "{0}({1})",entry.Key, entry.Value ) );
		}

		return dict;
	}
}
