using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The DB maker tool (BTDBMaker, run by `host -- dbmaker`): design sheets -> btdb -> Load -> the game reads it
// through BTDataManager. Runs on copies of the shipped sheets in a temporary folder.
[Collection("Engine")]
public class DBMakerTests
{
	static string Root { get { return Directory.GetParent(Engine.ResourcesPath).FullName; } }

	// A copy of the shipped data folder (data/db/DB - *.tsv) in a new temporary folder.
	static string CopySheets()
	{
		string dir = Path.Combine(Path.GetTempPath(), "dbmaker-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "db"));
		foreach (string f in Directory.GetFiles(Path.Combine(Root, "data", "db")))
			File.Copy(f, Path.Combine(dir, "db", Path.GetFileName(f)));
		return dir;
	}

	static string Sheet(string dir, string name) { return Path.Combine(dir, "db", "DB - " + name + ".tsv"); }

	// The cells of the row of `sheet` whose index column (c1) is `key`.
	static string[] Row(string sheet, int key)
	{
		return File.ReadAllLines(Sheet(Path.Combine(Root, "data"), sheet)).Select(l => l.Split('\t'))
			.First(c => c[0] != "//" && c[1] == key.ToString());
	}

	// Runs the maker as the host does and returns what it logged as errors.
	static List<string> RunMaker(string dir, out bool ok)
	{
		var errors = new List<string>();
		Action<string> log = Engine.Log;
		Engine.Log = line => { if (line.StartsWith("[E]")) errors.Add(line); };
		try
		{
			Engine.Reset();
			ok = Program.DbMaker(dir, Path.Combine(dir, "Resources"));
		}
		finally
		{
			Engine.Log = log;
			Engine.PersistentDataPath = null;
		}
		return errors;
	}

	[Fact]
	public void DbMakerTurnsTheShippedSheetsIntoTheDataTheGameReads()
	{
		string dir = CopySheets();
		bool ok;
		List<string> errors = RunMaker(dir, out ok);
		Assert.True(ok, string.Join("\n", errors));
		// The shipped Resources/db/btdb.bytes is what the maker makes of the shipped sheets.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Engine.ResourcesPath, "db", "btdb.bytes")),
			File.ReadAllBytes(Path.Combine(dir, "Resources", "db", "btdb.bytes")));
		Directory.Delete(dir, true);

		Engine.Reset();
		BTDataManager dm = BTDataManager.Instance;

		// A minion: sheet rank is 1-based, species word -> SPECIES, range word -> IsRanger.
		string[] m = Row("minionDB", 1);
		BT_DB.MinionParam minion = dm.GetMinionInfo(1);
		Assert.Equal(int.Parse(m[4]) - 1, minion.Rank);
		Assert.Equal((int)Defs.SPECIES.ELF, minion.Species);
		Assert.Equal(m[15] == "원격" ? 1 : 0, minion.IsRanger);
		Assert.Equal(int.Parse(m[9]), minion.HpBase);
		Assert.Equal(int.Parse(m[10]), minion.AtkBase);
		Assert.Equal(int.Parse(m[21]), minion.RangeIndex);
		Assert.Equal(float.Parse(m[41]), minion.DelayAtk);

		// A stage: file order is stage order; minion names become indices.
		string[] s = File.ReadAllLines(Sheet(Path.Combine(Root, "data"), "stageDB")).Where(l => !l.StartsWith("//\t")).First().Split('\t');
		List<StageMinion> stage1 = dm.GetStageMinions(1);
		Assert.Equal(int.Parse(s[3].Substring("minion_".Length)), stage1[0]._mIndex);
		Assert.Equal(int.Parse(s[4]), stage1[0]._mNum);

		// A magic level: the row's place within its magic is the level.
		string[] lev = File.ReadAllLines(Sheet(Path.Combine(Root, "data"), "magicDB")).Select(l => l.Split('\t'))
			.Where(c => c[0] != "//" && c[1] == "8").ElementAt(9);
		int p0, p1, p2;
		dm.GetParamFromLev(8, 9, out p0, out p1, out p2);
		Assert.Equal(new[] { int.Parse(lev[8]), int.Parse(lev[9]), int.Parse(lev[10]) }, new[] { p0, p1, p2 });

		// A dungeon entry: index = sub + 10 * difficulty; boss and enemy names become indices.
		string[] d = File.ReadAllLines(Sheet(Path.Combine(Root, "data"), "dungeonDB2")).Select(l => l.Split('\t'))
			.First(c => c[0] != "//" && c[1] == "23");
		BT_DB.DungeonParam dungeon = dm.GetDungeonParam(2, 23);
		Assert.Equal(int.Parse(d[2]), dungeon.Reinforce);
		Assert.Equal(int.Parse(d[4]), dungeon.RewardF);
		Assert.Equal(int.Parse(d[6]), dungeon.MapIndex);
		Assert.Equal(int.Parse(d[7].Substring("boss_".Length)), dungeon.BossIndex);
		Assert.Equal((d.Length - 8) / 2, dm.GetDungeonEnemy(2, 23).Count);
	}

	// The rules the sheets rest on: each broken copy makes the maker fail the way its code does, and write nothing.
	[Fact]
	public void DbMakerRejectsSheetsThatBreakTheParseRules()
	{
		var cases = new (string error, Action<string> edit)[]
		{
			// A header row is skipped only when its first cell is exactly "//": "//index" is read as a minion
			// of rank "rank" -> 0 - 1 = -1.
			("ArgumentOutOfRangeException", dir => Edit(dir, "minionDB", l => l.StartsWith("//\t") ? "//index" + l.Substring(2) : l)),
			// Indices must run 0..N-1: a missing minion row leaves a gap.
			("KeyNotFoundException", dir => Edit(dir, "minionDB", l => l.StartsWith("0\t40\t") ? null : l)),
			// Names are looked up across sheets: a stage naming an unknown minion.
			("KeyNotFoundException", dir => Edit(dir, "stageDB", l => l.StartsWith("1\t1\t") ? "1\t1\t0\tnobody\t2\t" : l)),
			// A name list ends at an empty cell: a stage row without its trailing tab.
			("IndexOutOfRangeException", dir => Edit(dir, "stageDB", l => l.StartsWith("1\t1\t") ? l.TrimEnd('\t') : l)),
			// One `open` row per magic: a second one is a duplicate key.
			("ArgumentException", dir => Edit(dir, "magicDB", l => l.StartsWith("0\t0\tmagic_0\t0\t") ? "0\t0\tmagic_0\t5" + l.Substring("0\t0\tmagic_0\t0".Length) : l)),
			// The cost anchors must reach level 2000 (anchor 200).
			("NullReferenceException", dir => Edit(dir, "costGoldDB", l => l.StartsWith("200\t") ? null : l)),
		};
		foreach (var c in cases)
		{
			string dir = CopySheets();
			c.edit(dir);
			bool ok;
			List<string> errors = RunMaker(dir, out ok);
			Assert.False(ok, c.error);
			Assert.False(File.Exists(Path.Combine(dir, "btdb.csv")), c.error);
			Assert.Contains(errors, e => e.Contains(c.error));
			Directory.Delete(dir, true);
		}
	}

	static void Edit(string dir, string sheet, Func<string, string> edit)
	{
		string path = Sheet(dir, sheet);
		File.WriteAllLines(path, File.ReadAllLines(path).Select(edit).Where(l => l != null));
	}
}
