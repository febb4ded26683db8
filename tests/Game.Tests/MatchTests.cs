using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	[Collection("Engine")]
	public class MatchTests : IDisposable
	{
		readonly ITestOutputHelper log;
		public MatchTests(ITestOutputHelper log)
		{
			this.log = log;
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "chef-mt"));
			Environment.SetEnvironmentVariable("GAME_ASSETS", Path.Combine(HostRun.RepoRoot, "Assets"));
			EngineLoop.Reset();
		}
		public void Dispose() { EngineLoop.Reset(); }

		[Fact]
		public void Spike()
		{
			var level = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>("Level0").GetComponent<LevelPrefab>();
			var p = new LevelProfile { width = 5, height = 5, chipCount = 5, target = FieldTarget.Score, moveCount = 5 };
			string[] rows = { "RGBRG", "GBRGB", "RRBRG", "GBRGB", "BRGBR" };
			for (int r = 0; r < 5; r++) for (int x = 0; x < 5; x++) p.SetChip(x, r, "ROYGBP".IndexOf(rows[r][x]) + 1);
			var old = level.profile; level.profile = p;
			try
			{
				log.WriteLine("load " + MatchMediator.LoadLevel(0));
				EngineLoop.Run(1);
				log.WriteLine(Dump());
			}
			finally { level.profile = old; }
		}

		static string Dump()
		{
			var f = FieldAssistant.main;
			var sb = new System.Text.StringBuilder();
			for (int y = f.field.height - 1; y >= 0; y--)
			{
				for (int x = 0; x < f.field.width; x++) { var c = f.GetSlot(x, y)?.GetChip(); sb.Append(c == null ? "  .  " : c.GetName().PadRight(5).Substring(0, 5)); sb.Append(' '); }
				sb.AppendLine();
			}
			sb.AppendLine("score " + SessionAssistant.main.score + " moves " + SessionAssistant.main.MovesRemaining);
			return sb.ToString();
		}
	}
}
