/*
 * Checks the game's ads by driving it with TestGame: the banner on the registration dialog, its
 * link and how it hides on a scene change; the interstitial on leaving Status for the title; and
 * the free ad panel's reward wall link.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTest
{
	[Fact]
	public void AHouseAdLoadsItsImageOpensItsLinkWhenPushedAndHidesOnASceneChange()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			InGameAd ad = TestGame.Ctrl.GetComponent<InGameAd>();
			// The registration dialog shows a banner.
			game.Send("TitleSceneManager", "onUserRegistButton");
			// The banner's image arrives over HTTP, so the test waits for the ad to report success
			// before checking that its texture is set.
			game.Until(() => ad.IsAdShowSuccess());
			Assert.True(ad.m_AdBannerObj.activeSelf);
			Assert.NotNull(ad.m_AdBannerObj.transform.FindChild("Banner").GetComponent<UITexture>().mainTexture);

			game.Send("InGameAd", "onPushAd");
			// Pushing the banner opens a URL rather than changing any state, so the test waits for
			// that URL among the opened ones.
			game.Until(() => Application.OpenedURLs.Any(u => u.EndsWith("ad_banner.php")));

			game.Send("UserRegistDialog", "onUserRegistCancelButton");
			game.Send("TitleSceneManager", "onStartButton");
			// The test waits for the change to start and then for it to end; waiting only for "not
			// changing" could pass before the change began.
			game.Until(() => TestGame.Ctrl.isSceneChanging());
			game.Until(() => !TestGame.Ctrl.isSceneChanging());
			Assert.False(ad.m_AdBannerObj.activeSelf);
		}
	}

	[Fact]
	public void LeavingStatusForTheTitleShowsAnInterstitialAtItsRate()
	{
		using (TestGame game = new TestGame())
		{
			StatusTest.ToStatus(game);
			// Past the tutorial, the back key leaves Status; seed 1's first draw (0.2486) is within
			// the rate of 2500 in 10000.
			TestGame.Ctrl.m_GameSaveData.m_TutorialNo = -1;
			UnityEngine.Random.InitState(1);
			Input.PressKey(KeyCode.Escape);
			game.Reach(GameCtrl.SCENE.TITLE);
			// The interstitial shows only as a log line of the call that opens it.
			Assert.Contains(Engine.Log, l => l.Contains("Binder.showSmaadView"));
		}
	}

	[Fact]
	public void TheFreeAdPanelOpensTheRewardWallForThisPlayer()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			game.Send("TitleSceneManager", "onAdButton");
			Assert.True(TestGame.Ctrl.m_FreeAdPanel.activeSelf);
			game.Send("FreeAdPanel", "onFreeAdButton");
			// The reward wall's link ends with the player's dragon id and a slash.
			Assert.EndsWith("&u=" + TestGame.Ctrl.m_DragonID + "/", Application.OpenedURLs.Last());
			Assert.False(TestGame.Ctrl.m_FreeAdPanel.activeSelf);

			// The back key closes it too.
			game.Send("TitleSceneManager", "onAdButton");
			Input.PressKey(KeyCode.Escape);
			// A pressed key is down only in the next frame, so frames are run before the panel is
			// checked.
			game.Frames(2);
			Assert.False(TestGame.Ctrl.m_FreeAdPanel.activeSelf);
		}
	}
}
