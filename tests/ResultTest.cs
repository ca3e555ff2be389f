// The Result scene (J19): what a battle hands over becomes experience, levels, gold, crystals and
// the next stage, in the save and on the server.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTest
{
	static GameCtrl Ctrl { get { return TestGame.Ctrl; } }
	static GameSaveData Save { get { return Ctrl.m_GameSaveData; } }

	/// <summary>Waits for Result's count-up, having sent its result to the server.</summary>
	static void WaitForCountUp(TestGame game)
	{
		game.Until(() => Ctrl.getCurrentSceneID() == GameCtrl.SCENE.RESULT && TestGame.Phase("ResultSceneManager") >= (int)ResultSceneManager.PHASE.MAIN);
	}

	/// <summary>Skips the count-up and presses OK through the dialogs until Status is back.</summary>
	static void BackToStatus(TestGame game)
	{
		game.Until(() =>
		{
			if (Ctrl.m_TutorialPanel.activeSelf && !NetworkCtrl.Instance.m_IsConnecting) game.Send("m_TutorialPanel", "onTutorialNext");
			else if (Engine.Find("m_AtkUpDialogObj") != null) game.Send("ResultSceneManager", "onPushDialog");
			else if (Engine.Find("ResultSceneManager") != null && Engine.FrameCount % 10 == 0) game.Send("ResultSceneManager", "onOkButton");
			return Ctrl.getCurrentSceneID() == GameCtrl.SCENE.STATUS && !Ctrl.isSceneChanging();
		});
	}

	/// <summary>The battle's clear (J18) and what Result books of it, in one play.</summary>
	[Fact]
	public void AStageClearedWithTheWallStandingBooksItsKillsLevelsUpAndMovesToTheNextStage()
	{
		using (TestGame game = BattleTest.ToBattle())
		{
			BattleTest.WaitForMain(game);
			// The battle's tutorial: while a panel shows, the battle stands still.
			game.Until(() => Ctrl.m_TutorialPanel.activeSelf);
			int time = BattleTest.StageTime;
			game.Frames(30);
			Assert.Equal(time, BattleTest.StageTime);

			Wall wall = BattleTest.Battle.m_ObjectManager.getObjects<Wall>()[0];
			int gold = Save.getGold(GameSaveData.MONEY_TYPE.ALL, false);
			BattleTest.PlayToClear(game);
			Assert.Equal(TUTORIAL.RESULT_END_WIN, Save.m_TutorialNo);
			Assert.True(Save.m_FinishHp > 0);
			Assert.Equal(wall.m_Hp, Save.m_FinishHp);
			int kills = Save.m_DestroyEnemyIDList[ENEMY.GOBLINE];
			Assert.True(kills >= 5, "kills " + kills);
			// Each kill pays its share of gold in the field; Result adds the rest.
			Assert.Equal(kills * 10 / 2, Save.getGold(GameSaveData.MONEY_TYPE.ALL, true) - Save.getGold(GameSaveData.MONEY_TYPE.ALL, false));
			Assert.Contains(Engine.Log, l => l.Contains("[Game] stage clear"));

			int exp = Save.m_DestroyEnemyIDList.Sum(k => new CDb("db_enemy").getInt(k.Key, ENEMY.EXP) * k.Value);
			int coins = Save.m_DestroyEnemyIDList.Sum(k => new CDb("db_enemy").getInt(k.Key, ENEMY.GOLD) * k.Value);
			Assert.True(exp >= Ctrl.m_DBData.getInt(1, DATA.NEXT_EXP), "not enough kills for a level up: " + exp);
			int crystals = Save.getCrystal(GameSaveData.MONEY_TYPE.ALL);

			// Each level takes the table's NEXT_EXP; what is left over stays.
			int level = 1;
			for (; exp >= Ctrl.m_DBData.getInt(level, DATA.NEXT_EXP); level++) exp -= Ctrl.m_DBData.getInt(level, DATA.NEXT_EXP);

			WaitForCountUp(game);
			// All the battle's coins once, the field's share among them, and a third of them as the clear's bonus.
			Assert.Equal(gold + coins + coins / 3, Save.getGold(GameSaveData.MONEY_TYPE.ALL, false));
			Assert.Equal(2, Save.m_StageLevel);
			Assert.Equal(level, Save.m_PlayerLevel);
			Assert.Equal(exp, Save.m_Exp);
			// A clear's crystals, one more for half the wall left, one more for the level up.
			Assert.Equal(crystals + Ctrl.getNumDefine(6) + 2, Save.getCrystal(GameSaveData.MONEY_TYPE.ALL));
			game.Until(() => !NetworkCtrl.Instance.m_IsConnecting);
			Dictionary<string, int> server = TestGame.Account.Param;
			Assert.Equal(new[] { 2, 2, Save.m_Exp, Save.getGold(GameSaveData.MONEY_TYPE.ALL, false) },
				new[] { server["stage"], server["level"], server["exp"], server["gold"] });

			BackToStatus(game);
			Assert.Equal(-1, Save.m_TutorialNo);
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void TheWallsFallBooksAGameOverWithoutAStage()
	{
		using (TestGame game = BattleTest.ToBattle())
		{
			BattleTest.WaitForMain(game);
			game.Until(() =>
			{
				if (Ctrl.m_TutorialPanel.activeSelf && !NetworkCtrl.Instance.m_IsConnecting) game.Send("m_TutorialPanel", "onTutorialNext");
				return Save.m_TutorialNo > TUTORIAL.GAME_END && !Ctrl.m_TutorialPanel.activeSelf;
			});
			// An enemy's blow that takes the whole wall.
			Wall wall = Engine.Find("GameSceneManager").GetComponent<GameSceneManager>().m_ObjectManager.getObjects<Wall>()[0];
			wall.SendMessage("onAddDamage", wall.m_Hp);
			game.Reach(GameCtrl.SCENE.RESULT);
			WaitForCountUp(game);

			Assert.Equal(0, Save.m_FinishHp);
			Assert.Equal(1, Save.m_StageLevel);
			Assert.Equal(19, Save.m_TutorialNo);
			game.Until(() => !NetworkCtrl.Instance.m_IsConnecting);
			Assert.Equal(1, TestGame.Account.Param["stage"]);
			BackToStatus(game);
		}
	}

	/// <summary>
	/// What a battle hands over (kills of goblins worth exp, the wall left, a boss stage or not),
	/// then Result as the battle's end loads it; returns once Result has booked it.
	/// </summary>
	static void Book(TestGame game, int exp, int finish_hp, bool boss, int stage)
	{
		Save.initInGameData();
		for (int got = 0; got < exp; got += new CDb("db_enemy").getInt(ENEMY.GOBLINE, ENEMY.EXP)) Save.addDestroyEnemyID(ENEMY.GOBLINE);
		Save.m_FinishHp = finish_hp;
		Save.m_IsBossStage = boss;
		Save.m_StageLevel = stage;
		Ctrl.changeScene(GameCtrl.SCENE.RESULT);
		game.Until(() => Ctrl.getCurrentSceneID() == GameCtrl.SCENE.RESULT && TestGame.Phase("ResultSceneManager") >= (int)ResultSceneManager.PHASE.SAVE);
	}

	static int Need(int level) { return Ctrl.m_DBData.getInt(level, DATA.NEXT_EXP); }

	[Fact]
	public void ABossStageClearedAtTheTopStageStaysThereAndPaysEveryBonusOnceForSeveralLevels()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			game.ToStatus();
			int crystals = Save.getCrystal(GameSaveData.MONEY_TYPE.ALL);
			Book(game, Need(1) + Need(2) + Need(3) + 5, Ctrl.m_DBData.getInt(Save.m_WallLevel, DATA.HP), true, Ctrl.STAGE_LEVEL_MAX);

			Assert.Equal(Ctrl.STAGE_LEVEL_MAX, Save.m_StageLevel);
			Assert.Equal(new[] { 4, 5 }, new[] { Save.m_PlayerLevel, Save.m_Exp });
			// The clear's crystals, one for the wall at half or more, one for the boss, one for
			// levelling up however many levels.
			Assert.Equal(crystals + Ctrl.getNumDefine(6) + 3, Save.getCrystal(GameSaveData.MONEY_TYPE.ALL));
		}
	}

	[Fact]
	public void AGameOverKeepsTheStageButALevelUpStillPaysItsCrystal()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			game.ToStatus();
			int crystals = Save.getCrystal(GameSaveData.MONEY_TYPE.ALL);
			Book(game, Need(1), 0, true, 3);

			Assert.Equal(new[] { 3, 2, 0 }, new[] { Save.m_StageLevel, Save.m_PlayerLevel, Save.m_Exp });
			Assert.Equal(crystals + 1, Save.getCrystal(GameSaveData.MONEY_TYPE.ALL));
		}
	}
}
