/*
 * Drives the debug scene's buttons by message and checks each against the GameSaveData it edits.
 * Player level and gold change on the player tab, and the status tab's Max, Middle and Reset set
 * stored levels. The save tab toggles sound, and the return button leads back to the title.
 */
using UnityEngine;
using Xunit;

public class DebugTest
{
	[Fact]
	public void TheDebugSceneEditsTheSaveWithinItsLimitsAndReturnsToTheTitle()
	{
		using (TestGame game = BattleTest.ToDebug())
		{
			Assert.Single(Engine.Roots, r => r.name == "GameCtrl");
			GameSaveData save = TestGame.Ctrl.m_GameSaveData;
			int gold = save.getGold(GameSaveData.MONEY_TYPE.ALL, false);

			game.Send("DebugSceneManager", "onPlayerTagButton");
			game.Send("DebugSceneManager", "onPlayerLevelAdd5Button");
			// The fresh save is at level 1, so +5 gives 6. The next asserts pin +10 to
			// PLAYER_LEVEL_MAX and -10 to 1.
			Assert.Equal(6, save.m_PlayerLevel);
			game.Send("DebugSceneManager", "onPlayerLevelAdd10Button");
			Assert.Equal(TestGame.Ctrl.PLAYER_LEVEL_MAX, save.m_PlayerLevel);
			game.Send("DebugSceneManager", "onPlayerLevelSub10Button");
			Assert.Equal(1, save.m_PlayerLevel);
			game.Send("DebugSceneManager", "onCoinAdd1000Button");
			Assert.Equal(gold + 1000, save.getGold(GameSaveData.MONEY_TYPE.ALL, false));

			// Max, Middle and Reset set one level of each status tab to its ceiling, half of it and
			// its floor, save them and show them on the tab on screen.
			DebugSceneManager debug = Engine.Find("DebugSceneManager").GetComponent<DebugSceneManager>();
			int power = DebugSceneManager.getMaxLevel(DATA.ATK), ice = DebugSceneManager.getMaxLevel(DATA.ICE_ATK), trap = DebugSceneManager.getMaxLevel(DATA.TRAP_ATK);
			game.Send("DebugSceneManager", "onCastleTagButton");
			foreach (var (button, div) in new[] { ("onStatusMaxButton", 1), ("onStatusMiddleButton", 2), ("onStatusResetButton", 0) })
			{
				// Bytes taken just before each button, so NotEqual shows that button stored its
				// change.
				byte[] stored = save.getGameData();
				game.Send("DebugSceneManager", button);
				Assert.NotEqual(stored, save.getGameData());
				// Example with a ceiling of 25 and a floor of 0: Max gives 25, Middle gives 12 and
				// Reset gives 0. Shot power's floor is 1, so Middle never goes below 1.
				int Level(int max, int min) { return div == 0 ? min : System.Math.Max(max / div, min); }
				Assert.Equal(Level(power, 1), save.m_ShotPowLevel);
				Assert.Equal(Level(ice, 0), save.m_AttackMagicLevel[1][0]);
				Assert.Equal(Level(trap, 0), save.m_GroundTrapLevel[0]);
				Assert.Equal(Level(trap, 0).ToString(), debug.m_TrapText.GetComponent<UILabel>().text);
			}

			// Read first so the check holds whichever sound state the run starts in.
			bool sound = TestGame.Ctrl.m_IsSound;
			game.Send("DebugSceneManager", "onSaveTagButton");
			game.Send("DebugSceneManager", "onSoundSwitchButton");
			Assert.Equal(!sound, TestGame.Ctrl.m_IsSound);

			game.Send("DebugSceneManager", "onReturnButton");
			game.Reach(GameCtrl.SCENE.TITLE);
		}
	}
}
