/*
 * Builds a fixed catalogue of ten CompositeProductInfo bundles and adds a list-shuffling
 * extension. GetProducts creates a new list on every call, so a caller can reorder or change it
 * without affecting later calls. Randomize can then shuffle that list, emptying it. The bundles
 * come in large and small pairs that share a category string, and in each pair the large one
 * carries the premium.50 currency item and the small one premium.20.
 */
using UnityEngine;
using System.Collections.Generic;
using LANTAVAN.Server.Core.LocalData;

public static class CompositeProductStandin
{
	public static List<CompositeProductInfo> GetProducts()
	{
		List<CompositeProductInfo> output = new List<CompositeProductInfo>();

		// Every entry passes the same argument shape: an id, a category string, the Fiat list, a
		// tag list, its item ids, 48 and a one-element string list; only the strings and lists
		// vary.
		output.Add(new CompositeProductInfo(
			"hb.comp.catchlarge",
			"productCatch",
			new List<string>(){"Fiat"},
			new List<string>(){"PublicDeal2" },
			new List<string>()
			{
				"hb.booster.spatula.1",
				"hb.booster.pot.3",
				"hb.booster.firework.1",
				"hb.currency.premium.50"
			},
			48,
			new List<string>()
			{
				"Never"
			}
		));

		output.Add(new CompositeProductInfo(
			"hb.comp.catchsmall",
			"productCatch",
			new List<string>(){"Fiat"},
			new List<string>(){"PublicDeal1" },
			new List<string>()
			{
				"hb.booster.spatula.1",
				"hb.booster.pot.3",
				"hb.booster.firework.1",
				"hb.currency.premium.20"
			},
			48,
			new List<string>()
			{
				"Never"
			}
		));

		output.Add(new CompositeProductInfo(
			"hb.comp.buffetlarge",
			"productBuffet",
			new List<string>(){"Fiat"},
			new List<string>(){"PublicDeal2" },
			new List<string>()
			{
				"hb.booster.spatula.1", 
				"hb.booster.pot.1", 
				"hb.booster.firework.1",
				"hb.booster.multi.1", 
				"hb.booster.matchbox.1", 
				"hb.booster.swap.1", 
				"hb.currency.premium.50"
			},
			48,
			new List<string>()
			{
				"Never"
			}
		));

		output.Add(new CompositeProductInfo(
			"hb.comp.buffetsmall",
			"productBuffet",
			new List<string>(){"Fiat"},
			new List<string>(){"PublicDeal1" },
			new List<string>()
			{
				"hb.booster.spatula.1", 
				"hb.booster.pot.1", 
				"hb.booster.firework.1",
				"hb.booster.multi.1", 
				"hb.booster.matchbox.1", 
				"hb.booster.swap.1", 
				"hb.currency.premium.20"
			},
			48,
			new List<string>()
			{
				"Never"
			}
		));

		// The lunch pair differs in its counts as well: the large bundle has pot.6 and firework.6
		// items against pot.3 and firework.3 in the small one.
		output.Add(new CompositeProductInfo(
			"hb.comp.lunchlarge",
			"productLunch",
			new List<string>(){"Fiat"},
			new List<string>(){"PublicDeal2" },
			new List<string>()
			{
				"hb.booster.pot.6",
				"hb.booster.firework.6" ,
				"hb.currency.premium.50"
			},
			48,
			new List<string>()
			{
				"Never"
			}
		));

		output.Add(new CompositeProductInfo(
			"hb.comp.lunchsmall",
			"productLunch",
			new List<string>(){"Fiat"},
			new List<string>(){"PublicDeal1" },
			new List<string>()
			{
				"hb.booster.pot.3",
				"hb.booster.firework.3",
				"hb.currency.premium.20"
			},
			48,
			new List<string>()
			{
				"Never"
			}
		));

		// Unlike the other bundles, both starter entries pass an empty tag list and "Time" rather
		// than "Never" as the final list.
		output.Add(new CompositeProductInfo(
			"hb.comp.starterpacklarge",
			"productStarter",
			new List<string>(){"Fiat"},
			new List<string>(),
			new List<string>()
			{
				"hb.booster.swap.3",
				"hb.booster.firework.3",
				"hb.booster.pot.3",
				"hb.booster.spatula.1",
				"hb.currency.premium.50"
			},
			48,
			new List<string>()
			{
				"Time"
			}
		));

		output.Add(new CompositeProductInfo(
			"hb.comp.starterpacksmall",
			"productStarter",
			new List<string>(){"Fiat"},
			new List<string>(),
			new List<string>()
			{
				"hb.booster.swap.1",
				"hb.booster.firework.2",
				"hb.booster.pot.2",
				"hb.booster.spatula.1",
				"hb.currency.premium.20"
			},
			48,
			new List<string>()
			{
				"Time"
			}
		));

		// The Christmas bundles reuse the starter packs' exact item lists but take PublicDeal tags
		// and "Never" like the remaining entries.
		output.Add(new CompositeProductInfo(
			"hb.comp.christmaslarge",
			"productChristmas",
			new List<string>(){"Fiat"},
			new List<string>(){"PublicDeal2" },
			new List<string>()
			{
				"hb.booster.swap.3",
				"hb.booster.firework.3",
				"hb.booster.pot.3",
				"hb.booster.spatula.1",
				"hb.currency.premium.50"
			},
			48,
			new List<string>()
			{
				"Never"
			}
		));

		output.Add(new CompositeProductInfo(
			"hb.comp.christmassmall",
			"productChristmas",
			new List<string>(){"Fiat"},
			new List<string>(){"PublicDeal1" },
			new List<string>()
			{
				"hb.booster.swap.1",
				"hb.booster.firework.2",
				"hb.booster.pot.2",
				"hb.booster.spatula.1",
				"hb.currency.premium.20"
			},
			48,
			new List<string>()
			{
				"Never"
			}
		));

		return output;
	}

	//Returns the items in random order; the given list is emptied in the process
	public static List<T> Randomize<T>(this List<T> list)
	{
		List<T> newRandomized = new List<T>();
		// An empty input skips the loop and yields an empty list; each pass moves one element, so
		// the result has the input's count.
		while (list.Count > 0)
		{
			// The int overload of Random.Range excludes its upper bound, so the index stays valid:
			// for three items it picks from 0 to 2, then 0 to 1, then 0.
			int newIndex = Random.Range(0, list.Count);
			newRandomized.Add(list[newIndex]);
			// Removing the picked item keeps it from being chosen again and shrinks the range for
			// the next draw.
			list.RemoveAt(newIndex);
		}
		return newRandomized;
	}
}
