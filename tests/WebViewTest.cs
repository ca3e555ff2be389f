/*
 * Follows the licence page in the game's web view from the title. The view opens hidden and shows
 * the EULA page only once it has loaded. A cancel message closes it, leaving nothing agreed and no
 * session. An accept message saves the agreement and lets the login produce a session ID.
 */
using UnityEngine;
using Xunit;

public class WebViewTest
{
	[Fact]
	public void APageShowsOnlyOnceLoadedAndItsMessagesDoWhatTheGameSays()
	{
		using (TestGame game = new TestGame())
		{
			game.Until(() => TestGame.Phase("TitleSceneManager") == (int)TitleSceneManager.PHASE.LICENSE);
			WebViewObject view = TestGame.Ctrl.GetComponent<WebViewObject>();
			game.Send("TitleSceneManager", "onStartButton");
			Assert.True(TestGame.Ctrl.m_IsWebViewOpen && !view.isVisible);
			game.Until(() => view.isVisible);
			Assert.Contains("/web/eula_a.php", view.url);

			// The page's "cancel" closes it and its panel without agreeing.
			game.Until(() => TestGame.Ctrl.m_LicensePanel.activeSelf);
			view.PageMessage("cancel");
			Assert.False(TestGame.Ctrl.m_IsWebViewOpen || TestGame.Ctrl.m_LicensePanel.activeSelf);
			Assert.True(Engine.Find("EndButton").GetComponent<UIButton>().isEnabled);
			// Five frames give the title time to act on the cancel, and the agreement and session
			// must still be unset afterwards.
			game.Frames(5);
			Assert.False(TestGame.Ctrl.m_GameSaveData.m_EULAgreement);
			Assert.True(string.IsNullOrEmpty(TestGame.Ctrl.m_SessionID));

			// Its "accept" saves the agreement, and the title goes on to log in.
			game.Send("TitleSceneManager", "onStartButton");
			game.Until(() => view.isVisible);
			view.PageMessage("accept");
			Assert.True(TestGame.Ctrl.m_GameSaveData.m_EULAgreement);
			Assert.False(TestGame.Ctrl.m_LicensePanel.activeSelf);
			game.Until(() => !string.IsNullOrEmpty(TestGame.Ctrl.m_SessionID));
		}
	}
}
