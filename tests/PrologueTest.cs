/*
 * Drives a new player's login into the prologue with the title's start button, checks how touches
 * advance the script's text, then plays through to Status and checks that the save marks the
 * prologue finished.
 */
using UnityEngine;
using Xunit;

public class PrologueTest
{
	[Fact]
	public void TheFirstStartPlaysThePrologueToItsEndAndGoesToStatus()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			Assert.False(TestGame.Ctrl.m_GameSaveData.m_IsFinishPrologue);
			game.Send("TitleSceneManager", "onStartButton");
			// The scene ID alone is not enough, because the label is read from ScriptCtrl, which
			// must exist with the loading panel gone.
			game.Until(() => Engine.Find("ScriptCtrl") != null && !TestGame.Ctrl.isSceneChanging());
			Assert.Equal(GameCtrl.SCENE.PROLOGUE, TestGame.Ctrl.getCurrentSceneID());

			// A touch first reveals the whole line, the next one goes on to the next line.
			UILabel text = Engine.Find("ScriptCtrl").GetComponent<ScriptCtrl>().m_MessageLabel.GetComponent<UILabel>();
			game.Frames(2);
			string partial = text.text;
			game.Send("ScriptCtrl", "onTouch");
			game.Frames(1);
			string line = text.text;
			Assert.True(line.Length > partial.Length && line.StartsWith(partial), partial + " / " + line);
			game.Send("ScriptCtrl", "onTouch");
			game.Frames(2);
			Assert.NotEqual(line, text.text);

			game.ToStatus();
			Assert.True(TestGame.Ctrl.m_GameSaveData.m_IsFinishPrologue);
		}
	}
}
