// Stand-ins for two SDKs the game calls without using any answer: the ad network binder (Binder:
// starts the ad SDK and shows its ad view) and the crash reporter (SmartBeat: tags reports with the
// user id). Both only log the call.
using UnityEngine;

public class Binder
{
	static readonly Binder sInstance = new Binder();

	public static Binder instance { get { return sInstance; } }

	public void startSmaad()
	{
		Debug.Log("Binder.startSmaad (ad SDK stand-in)");
	}

	public void showSmaadView()
	{
		Debug.Log("Binder.showSmaadView (ad SDK stand-in)");
	}
}

namespace SmartBeat
{
	public static class SmartBeat
	{
		public static void setUserId(string userId)
		{
			Debug.Log("SmartBeat.setUserId " + userId + " (crash reporter stand-in)");
		}
	}
}
