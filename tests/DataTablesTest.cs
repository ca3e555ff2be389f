// The game's tables (Resources/Databases/*.tsv, converted by the build): each is opened through the
// real CDb, as GameCtrl, GameSaveData and the scenes open it, and read at the rows the code reaches,
// with the values the code relies on.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataTablesTest
{
	[Fact]
	public void EveryTableHasTheRowsAndValuesTheCodeReads()
	{
		// A new phone: no table saved on it shadows the shipped one.
		Engine.Reset(Directory.CreateTempSubdirectory().FullName);

		CDb define = new CDb("db_define");
		Assert.Equal(38, define.count);
		int playerLevelMax = define.getInt(0, 0);
		int stageLevelMax = define.getInt(1, 0);
		Assert.Equal(10000, define.getInt(10, 0));	// RATE_MAX: the code's rates are out of 10000
		Assert.NotEqual(0, define.getInt(33, 0));	// Result divides gold by it
		Assert.NotEqual(0, define.getInt(37, 0));	// SliderUpdater divides by it

		CDb data = new CDb("db_data");
		Assert.True(data.getInt(1, 0) > 0);	// castle max HP at wall level 1, a divisor
		for (int level = 1; level <= playerLevelMax; level++)
		{
			Assert.True(data.getInt(level, 2) > 0);	// NEXT_EXP, a divisor in the exp gauges
		}
		CDb arrow = new CDb("db_arrow");
		Assert.Equal(32, arrow.count);
		Assert.Equal(0, arrow.getInt(0, 1));	// the starting bow needs no level
		Assert.True(arrow.getInt(31, 1) <= playerLevelMax);

		CDb gameObj = new CDb("db_gameobj");
		CDb enemy = new CDb("db_enemy");
		Assert.Equal(55, gameObj.count);
		Assert.Equal(35, enemy.count);
		Assert.Equal(0, enemy.getInt(0, 15) + enemy.getInt(0, 16));	// killing type 0 pays nothing
		foreach (int row in new int[] { 33, 44, 49, 50 })
		{
			Assert.StartsWith("Prefabs/", gameObj.getStr(row, 0));
		}
		for (int type = 1; type < enemy.count; type++)
		{
			Assert.StartsWith("Prefabs/Enemys/", gameObj.getStr(enemy.getInt(type, 1), 0));
			Assert.True(enemy.getInt(type, 2) == 0 || gameObj.getStr(enemy.getInt(type, 2), 0).StartsWith("Prefabs/Bullet/"));
		}

		Assert.Equal(23, new CDb("db_sound").count);
		Assert.NotEmpty(new CDb("db_string").getStr(151, 0));

		// Each dialog's button count matches the handler that knows its phase (GameCtrl.onDialog*).
		CDb dialog = new CDb("db_dialog");
		Assert.Equal(49, dialog.count);
		foreach (int id in new int[] { 1, 3, 4, 5, 7, 8, 13, 18, 19, 21, 22, 24, 29, 30, 32, 33, 35, 37, 39, 43, 45, 46, 48 })
		{
			Assert.Equal(1, dialog.getInt(id, 5));
		}
		foreach (int id in new int[] { 0, 2, 6, 11, 12, 16, 17, 20, 25, 27, 36, 38, 40, 42, 44, 47 })
		{
			Assert.Equal(2, dialog.getInt(id, 5));
		}
		Assert.Equal(new int[] { 1, 2, 3, 1 }, new int[] { dialog.getInt(11, 4), dialog.getInt(17, 4), dialog.getInt(35, 4), dialog.getInt(42, 4) });

		// Status shows steps up to 10; a step that hides the panel there must send a command that
		// StatusSceneManager handles, or the tutorial never comes back.
		CDb tutorial = new CDb("db_tutorial");
		Assert.Equal(20, tutorial.count);
		for (int step = 0; step <= 10; step++)
		{
			string command = tutorial.getStr(step, 13);
			Assert.Equal(tutorial.getInt(step, 10) == 1, command.Length > 0);
			if (command.Length > 0)
			{
				Assert.NotNull(typeof(GameCtrl).Assembly.GetType("StatusSceneManager").GetMethod(command, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
			}
		}

		CDb prologue = new CDb("db_prologue");
		Assert.Equal(9999, prologue.getInt(prologue.count - 1, 0));

		// The shipped saves are the first-run defaults.
		CDb sysSave = new CDb("db_sys_save");
		Assert.Equal(7, sysSave.count);
		Assert.Equal(0, sysSave.getInt(3, 0));	// licence not agreed
		CDb save = new CDb("db_save");
		Assert.Equal(69, save.count);
		Assert.Equal(new int[] { 1, 0, 1, 1 }, new int[] { save.getInt(0, 0), save.getInt(1, 0), save.getInt(12, 0), save.getInt(37, 0) });

		Assert.Equal(17, new CDb("db_growth").count);
		Assert.Equal(17, new CDb("db_growth_rate").colmun);

		// Stages are found by their LEVEL: the normal ones and the debug boss fights.
		CDb stage = new CDb("db_stage");
		CDb pop = new CDb("db_enemy_pop");
		List<int> levels = new List<int>();
		for (int level = 1; level <= stageLevelMax; level++) levels.Add(level);
		for (int level = 10001; level <= 10010; level++) levels.Add(level);
		foreach (int level in levels)
		{
			int row = stage.strInt(0, 0, level);
			Assert.True(row >= 0 && pop.strInt(0, 0, level) >= 0);
			Assert.True(stage.getInt(row, 1) > 0 && stage.getInt(row, 2) > 0 && stage.getInt(row, 3) > 0);	// GameDirector divides by them
		}
		foreach (string name in new string[] { "db_enemy_hp_grow", "db_enemy_atk_grow", "db_enemy_speed_grow" })
		{
			CDb grow = new CDb(name);
			Assert.True(grow.count > stageLevelMax && grow.colmun == 24);
		}
		Assert.Equal(3, new CDb("db_enemy_copy").count);
		Assert.Equal(59, new CDb("db_enemy_formation").count);
		Assert.True(new CDb("db_enemy_summon").count > 36);
		Assert.Equal(18, new CDb("db_castle").count);
	}
}
