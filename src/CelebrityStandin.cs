using System.Collections.Generic;

/// <summary>
/// The celebrity catalogue. Each requirement pairs a Hint toot from FeedMessageInformation with the
/// restaurant item (RestaurantProductsStandIn) it hints at; a celebrity's items are all from
/// different slots (one prop, one feature) so they can be equipped together. Ids run from 0 in list order.
/// </summary>
public static class CelebrityStandin
{
	public static List<Celebrity> celebrities = new List<Celebrity>()
	{
		new Celebrity(0, "Kim Kardomom", 0.05f, new List<int>() { 5, 8, 11 }, new List<CelebrityRequirement>()
		{
			new CelebrityRequirement(5001, "hb.r.ftr.md.jkbx"),
			new CelebrityRequirement(5002, "hb.r.lght.it.t2"),
			new CelebrityRequirement(5003, "hb.r.prp.it.t2.a")
		}),
		new Celebrity(1, "Jack Nicholsauce", 0.1f, new List<int>() { 14, 18 }, new List<CelebrityRequirement>()
		{
			new CelebrityRequirement(5004, "hb.r.ftr.md.cello"),
			new CelebrityRequirement(5005, "hb.r.flr.cn.t2")
		}),
		new Celebrity(2, "Fryin Gosling", 0.15f, new List<int>() { 22, 26, 30 }, new List<CelebrityRequirement>()
		{
			new CelebrityRequirement(5007, "hb.r.thm.cn.t2"),
			new CelebrityRequirement(5008, "hb.r.prp.cn.t2.b"),
			new CelebrityRequirement(5009, "hb.r.ftr.fr.piano")
		}),
		new Celebrity(3, "Lady TarTar", 0.2f, new List<int>() { 34, 38, 42, 46, 50 }, new List<CelebrityRequirement>()
		{
			new CelebrityRequirement(5010, "hb.r.thm.md.t2"),
			new CelebrityRequirement(5011, "hb.r.tbl.md.t2"),
			new CelebrityRequirement(5012, "hb.r.wndw.fr.t3"),
			new CelebrityRequirement(5013, "hb.r.ftr.md.arcd"),
			new CelebrityRequirement(5014, "hb.r.prp.md.t2.b")
		}),
		new Celebrity(4, "Katy Pepper", 0.25f, new List<int>() { 60, 65, 70, 75, 80 }, new List<CelebrityRequirement>()
		{
			new CelebrityRequirement(5016, "hb.r.flr.it.t2"),
			new CelebrityRequirement(5017, "hb.r.ftr.md.tnk"),
			new CelebrityRequirement(5019, "hb.r.lght.mx.t2"),
			new CelebrityRequirement(5020, "hb.r.thm.md.t3"),
			new CelebrityRequirement(5022, "hb.r.tbl.md.t1")
		}),
		new Celebrity(5, "The Rock Salt", 0.3f, new List<int>() { 90, 95, 100, 105, 110 }, new List<CelebrityRequirement>()
		{
			new CelebrityRequirement(5023, "hb.r.thm.it.t2"),
			new CelebrityRequirement(5025, "hb.r.tbl.it.t3"),
			new CelebrityRequirement(5026, "hb.r.wndw.cn.t3"),
			new CelebrityRequirement(5027, "hb.r.lght.md.t1"),
			new CelebrityRequirement(5028, "hb.r.ftr.md.frpl")
		})
	};
}
