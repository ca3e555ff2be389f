// Stand-in for the phone's push-notification service (the device's part of registering for push):
// it answers a registration with this install's registration id, made once and kept on the phone.
using System;
using System.IO;
using UnityEngine;

public static class PushService
{
	public static void register(Action<string> registered)
	{
		string path = Path.Combine(Engine.DeviceDir, "push_registration_id");
		if (!File.Exists(path)) File.WriteAllText(path, "push-" + Guid.NewGuid().ToString("N"));
		Debug.Log("[PushService] registered");
		registered(File.ReadAllText(path));
	}
}
