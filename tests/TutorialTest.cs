using UnityEngine;
using Xunit;

public class TutorialTest
{
	[Fact]
	public void StatusShowsTheTutorialStepsUpToTenSendingEachRowsCommandAndTheStepToTheServer()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			game.ToStatus();
			TutorialCtrl tutorial = TestGame.Ctrl.m_TutorialPanel.GetComponent<TutorialCtrl>();
			UILabel text = tutorial.m_MessageLabel.GetComponent<UILabel>();
			TweenScale play = Engine.Find("PlayButton").GetComponent<TweenScale>();
			game.Until(() => tutorial.gameObject.activeSelf);
			Assert.StartsWith("Welcome", text.text);

			for (int step = 1; step <= 11; step++)
			{
				game.Send("TutorialCtrl", "onTutorialNext");
				// Step 5's row hides the panel and tells Status to play the start button, which
				// shows the next step at once.
				if (step == 6) Assert.True(play.enabled);
				game.Frames(1);
				game.Until(() => !NetworkCtrl.Instance.m_IsConnecting);
				Assert.Equal(step, TestGame.Ctrl.m_GameSaveData.m_TutorialNo);
			}
			// Step 10's row ends the Status part: the panel stays hidden.
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.Equal(11, TestGame.Account.Param["tutorial_no"]);

			// After a restart the login's game_param still has the prologue read: Start goes to Status.
			game.Start();
			TitleTest.ToMenu(game);
			game.Send("TitleSceneManager", "onStartButton");
			game.Reach(GameCtrl.SCENE.STATUS);
			Assert.Equal(GameCtrl.SCENE.TITLE, TestGame.Ctrl.getPrevSceneID());
		}
	}
}
