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
			Assert.Equal(6, save.m_PlayerLevel);
			game.Send("DebugSceneManager", "onPlayerLevelAdd10Button");
			Assert.Equal(TestGame.Ctrl.PLAYER_LEVEL_MAX, save.m_PlayerLevel);
			game.Send("DebugSceneManager", "onPlayerLevelSub10Button");
			Assert.Equal(1, save.m_PlayerLevel);
			game.Send("DebugSceneManager", "onCoinAdd1000Button");
			Assert.Equal(gold + 1000, save.getGold(GameSaveData.MONEY_TYPE.ALL, false));

			bool sound = TestGame.Ctrl.m_IsSound;
			game.Send("DebugSceneManager", "onSaveTagButton");
			game.Send("DebugSceneManager", "onSoundSwitchButton");
			Assert.Equal(!sound, TestGame.Ctrl.m_IsSound);

			game.Send("DebugSceneManager", "onReturnButton");
			game.Reach(GameCtrl.SCENE.TITLE);
		}
	}
}
