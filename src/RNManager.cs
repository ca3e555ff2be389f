using System;
using UnityEngine;

/// <summary>
/// Push notifications: registers this install with the phone's push service. The registration id
/// it answers is handed to onRegistedCallback, and GameCtrl sends it to the server
/// (LoginManager.registDeviceToken).
/// </summary>
public class RNManager : MonoBehaviourEx
{
	public static event Action<string> onRegistedCallback;

	[HideInInspector]	public string	m_RegistrationID = string.Empty;	///< 登録ID

	public void startRegistration()
	{
		PushService.register(onRegistered);
	}

	private void onRegistered(string registration_id)
	{
		m_RegistrationID = registration_id;
		if (onRegistedCallback != null)
		{
			onRegistedCallback(registration_id);
		}
	}
}
