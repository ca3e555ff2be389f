/*
 * Sends one numbered game command to a single server endpoint and loads the updated game
 * parameters it returns. startCommandRequest builds the request from the platform type, the app
 * version, the command's integer value and any extra string pairs, then queues it and marks the
 * exchange pending. The success handler refreshes the session ID, passes game_param to
 * GameCtrl.LoadParam, updates the date and sets _isSuccess. The failure handler routes session
 * errors and other codes to dialogs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


//  自クラスで処理が完結している通信
//  実行するときのみ登録するようにする
public class CommandManager : MonoBehaviourEx
{
	const string c_APIName = "gate_29";

	/// <summary>
	/// The integer value of each entry is what the server receives as command, so inserting or
	/// reordering entries shifts every later value. Numbering starts at 1 and runs on:
	/// STATUS_WEAPON_BUY_TYPE_01 is 24, STATUS_WEAPON_EQUIP_TYPE_01 is 65 and TUTORIAL_NUMBER is
	/// 99.
	/// </summary>
	public enum Command{
		NONE = 0,
		STATUS_PLAYER_BUY_ATTACK = 1,
		STATUS_PLAYER_BUY_SPEED,
		STATUS_PLAYER_BUY_KNOCKBACK,
		STATUS_PLAYER_BUY_CRITICAL,
		STATUS_PLAYER_BUY_MULTISHOT,
		STATUS_PLAYER_BUY_EXP_UP,
		STATUS_MAGIC_BUY_POWER,
		STATUS_MAGIC_BUY_FIRE_1,
		STATUS_MAGIC_BUY_ICE_1,
		STATUS_MAGIC_BUY_WIND_1,
		STATUS_MAGIC_BUY_FIRE_2,
		STATUS_MAGIC_BUY_ICE_2,
		STATUS_MAGIC_BUY_WIND_2,
		STATUS_MAGIC_BUY_FIRE_3,
		STATUS_MAGIC_BUY_ICE_3,
		STATUS_MAGIC_BUY_WIND_3,
		STATUS_MAGIC_BUY_DARK_MATTER,
		STATUS_CASTLE_BUY_HP,
		STATUS_CASTLE_BUY_GUARDIAN,
		STATUS_CASTLE_BUY_GUARDIAN_ATTACK_RANGE,
		STATUS_CASTLE_BUY_GUARDIAN_BULLET_NUM,
		STATUS_CASTLE_BUY_TRAP,
		STATUS_CASTLE_BUY_TRAP_SLOWLY,
		/// <summary>
		/// WeaponTuneUpManager reaches these 32 entries by adding a weapon id to TYPE_01. For
		/// example, id 3 gives 24 + 3 = 27, which is STATUS_WEAPON_BUY_TYPE_04, so the block must
		/// stay contiguous and in order.
		/// </summary>
		STATUS_WEAPON_BUY_TYPE_01,
		STATUS_WEAPON_BUY_TYPE_02,
		STATUS_WEAPON_BUY_TYPE_03,
		STATUS_WEAPON_BUY_TYPE_04,
		STATUS_WEAPON_BUY_TYPE_05,
		STATUS_WEAPON_BUY_TYPE_06,
		STATUS_WEAPON_BUY_TYPE_07,
		STATUS_WEAPON_BUY_TYPE_08,
		STATUS_WEAPON_BUY_TYPE_09,
		STATUS_WEAPON_BUY_TYPE_10,
		STATUS_WEAPON_BUY_TYPE_11,
		STATUS_WEAPON_BUY_TYPE_12,
		STATUS_WEAPON_BUY_TYPE_13,
		STATUS_WEAPON_BUY_TYPE_14,
		STATUS_WEAPON_BUY_TYPE_15,
		STATUS_WEAPON_BUY_TYPE_16,
		STATUS_WEAPON_BUY_TYPE_17,
		STATUS_WEAPON_BUY_TYPE_18,
		STATUS_WEAPON_BUY_TYPE_19,
		STATUS_WEAPON_BUY_TYPE_20,
		STATUS_WEAPON_BUY_TYPE_21,
		STATUS_WEAPON_BUY_TYPE_22,
		STATUS_WEAPON_BUY_TYPE_23,
		STATUS_WEAPON_BUY_TYPE_24,
		STATUS_WEAPON_BUY_TYPE_25,
		STATUS_WEAPON_BUY_TYPE_26,
		STATUS_WEAPON_BUY_TYPE_27,
		STATUS_WEAPON_BUY_TYPE_28,
		STATUS_WEAPON_BUY_TYPE_29,
		STATUS_WEAPON_BUY_TYPE_30,
		STATUS_WEAPON_BUY_TYPE_31,
		STATUS_WEAPON_BUY_TYPE_32,
		STATUS_MAGIC_EQUIP_FIRE_1,
		STATUS_MAGIC_EQUIP_ICE_1,
		STATUS_MAGIC_EQUIP_WIND_1,
		STATUS_MAGIC_EQUIP_FIRE_2,
		STATUS_MAGIC_EQUIP_ICE_2,
		STATUS_MAGIC_EQUIP_WIND_2,
		STATUS_MAGIC_EQUIP_FIRE_3,
		STATUS_MAGIC_EQUIP_ICE_3,
		STATUS_MAGIC_EQUIP_WIND_3,
		/// <summary>
		/// Equipping uses the same offset scheme: weapon id 3 gives 65 + 3 = 68, which is
		/// STATUS_WEAPON_EQUIP_TYPE_04.
		/// </summary>
		STATUS_WEAPON_EQUIP_TYPE_01,
		STATUS_WEAPON_EQUIP_TYPE_02,
		STATUS_WEAPON_EQUIP_TYPE_03,
		STATUS_WEAPON_EQUIP_TYPE_04,
		STATUS_WEAPON_EQUIP_TYPE_05,
		STATUS_WEAPON_EQUIP_TYPE_06,
		STATUS_WEAPON_EQUIP_TYPE_07,
		STATUS_WEAPON_EQUIP_TYPE_08,
		STATUS_WEAPON_EQUIP_TYPE_09,
		STATUS_WEAPON_EQUIP_TYPE_10,
		STATUS_WEAPON_EQUIP_TYPE_11,
		STATUS_WEAPON_EQUIP_TYPE_12,
		STATUS_WEAPON_EQUIP_TYPE_13,
		STATUS_WEAPON_EQUIP_TYPE_14,
		STATUS_WEAPON_EQUIP_TYPE_15,
		STATUS_WEAPON_EQUIP_TYPE_16,
		STATUS_WEAPON_EQUIP_TYPE_17,
		STATUS_WEAPON_EQUIP_TYPE_18,
		STATUS_WEAPON_EQUIP_TYPE_19,
		STATUS_WEAPON_EQUIP_TYPE_20,
		STATUS_WEAPON_EQUIP_TYPE_21,
		STATUS_WEAPON_EQUIP_TYPE_22,
		STATUS_WEAPON_EQUIP_TYPE_23,
		STATUS_WEAPON_EQUIP_TYPE_24,
		STATUS_WEAPON_EQUIP_TYPE_25,
		STATUS_WEAPON_EQUIP_TYPE_26,
		STATUS_WEAPON_EQUIP_TYPE_27,
		STATUS_WEAPON_EQUIP_TYPE_28,
		STATUS_WEAPON_EQUIP_TYPE_29,
		STATUS_WEAPON_EQUIP_TYPE_30,
		STATUS_WEAPON_EQUIP_TYPE_31,
		STATUS_WEAPON_EQUIP_TYPE_32,
		STAGE_CLEAR,
		GAMEOVER ,
		TUTORIAL_NUMBER
	}

	public bool _isConnecting {get; private set;}
	public bool _isSuccess {get; private set;}

	public void startCommandRequest(Command in_command)
	{
		// Passing null adds no fields beyond the three fixed ones.
		startCommandRequest(in_command, null);
	}
	
	public void startCommandRequest(Command in_command, Dictionary<string, string> in_addParam)
	{
		// TUTORIAL_NUMBER is sent without raising the connect panel, although both handlers still
		// hide it.
		if(in_command != Command.TUTORIAL_NUMBER)
		{
			GameCtrl.Instance.showConnectPanel(true);
		}

		string url = string.Format("{0}{1}.php", "https://game-api.example/php/", c_APIName);
		
		RequestJson request = new RequestJson();
		request.AddField("mstype", GameCtrl.GetMsType());
		request.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		request.AddField("command", (int)in_command);

		if (in_addParam != null) {
			foreach (KeyValuePair<string, string> pair in in_addParam) {
				request.AddField(pair.Key, pair.Value);
			}
		}

		RequestCommon registRequest = RequestCommon.create(url, request);
		registRequest.callbackSuccess += CommandRequestSuccess;
		registRequest.callbackFailed  += CommandRequestFailed;
		NetworkCtrl.Instance.registRequest(registRequest);

		// _isSuccess is reset here so a result from an earlier command is not read as this one's.
		_isConnecting = true;
		_isSuccess = false;
	}
	
	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	public void CommandRequestSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= CommandRequestSuccess;
		nobj.callbackFailed  -= CommandRequestFailed;
		
		GameCtrl game = GameCtrl.Instance;
		
		//  セッションＩＤ更新
		game.m_SessionID = json["session_id"].ToString();
		Logger.log("** new session_id received", Logger.TYPE.WARN);
		
		//	返り値を受け取る
		Dictionary<string, object> gameParam = (Dictionary<string, object>)json["game_param"];
		// A null game_param skips LoadParam. A missing key, or a value that is not a
		// Dictionary<string, object>, throws at the cast above.
		if( gameParam != null)
		{
			game.LoadParam( gameParam );
		}
		
		//  日時更新
		string dateStr = json["date"].ToString();
		game.checkDateChanged(dateStr);
		
		// Only this handler sets _isSuccess to true, and it does so together with clearing
		// _isConnecting.
		_isConnecting = false;
		_isSuccess = true;

		GameCtrl.Instance.showConnectPanel(false);
	}
	
	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	public void CommandRequestFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= CommandRequestSuccess;
		nobj.callbackFailed  -= CommandRequestFailed;
		
		GameCtrl game = GameCtrl.Instance;
		game.showConnectPanel(false);
		
		// Session errors end the exchange with _isSuccess still false. The first ordinary failure
		// shows the retry dialog and keeps _isConnecting true; later failures clear it and send
		// the player to the title. An err_code of 0 changes nothing.
		if ( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED)  // network.php を叩いてないか、sessionID取得で失敗している
		     || (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) ) // セッション更新に失敗
		{
			_isConnecting = false;
			game.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code != 0){
			if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1)
			{
				game.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			}
			else
			{
				_isConnecting = false;
				//エラーで復帰できない旨伝えてタイトルへ
				game.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}
}
