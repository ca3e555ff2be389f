/*
 * One row of the present list. The manager fills its properties, and setInfo copies them into the
 * child labels and icons and places the row by its position within the given page. receive
 * switches the button to the received look after a successful claim, and the get button hands this
 * row back to the manager, so _manager must be set before it is pressed.
 */
using UnityEngine;

// プレゼント画面でのプレゼントを制御するクラス
// NGUIを使っている前提で記述
public class PresentRecord : MonoBehaviourEx
{
	private const float START_POS_Y = 130.0f;
	private const float HEIGHT = 125.0f;
	private const float INTERVAL = -2.0f;
	
	/// <summary>
	/// setInfo has branches only for COIN and CRYSTAL, so any other value leaves the icons and the
	/// type and unit labels as they were.
	/// </summary>
	public enum PresentType
	{
		COIN = 0,
		CRYSTAL,
		NUM
	}
	
	private PresentType	presentType;
	public	PresentType	_presentType
	{
		get
		{
			return presentType;
		}
		set
		{
			presentType = value;
		}
	}
	
	
	
	
	// プレゼント毎に固有ID
	private string	id;
	public	string	_id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}
	
	
	// 受け取ったことがあるかどうか
	private bool	isReceive;
	public	bool	_isReceive
	{
		get
		{
			return isReceive;
		}
		set
		{
			isReceive = value;
		}
	}
	
	
	
	// プレゼント番号
	private int	index;
	public	int	_index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
		}
	}
	
	
	// プレゼントしたコイン量
	private int	num;
	public	int	_num
	{
		get
		{
			return num;
		}
		set
		{
			num = value;
		}
	}
	
	
	// プレゼントの有効期間 // -1で無限
	private int	timeLimit;
	/// <summary>
	/// Any value other than -1, including 0, is shown as a number of remaining days.
	/// </summary>
	public	int	_timeLimit
	{
		get
		{
			return timeLimit;
		}
		set
		{
			timeLimit = value;
		}
	}
	
	
	// プレゼントメッセージ
	private string	message;
	public	string	_message
	{
		get
		{
			return message;
		}
		set
		{
			message = value;
		}
	}
	
	
	// 送られてきた日時。
	private string	receivedDate;
	public	string	_receivedDate
	{
		get
		{
			return receivedDate;
		}
		set
		{
			receivedDate = value;
		}
	}

	
	// ----------------------------------
	
	// プレゼント管理クラス
	private PresentSceneManager	manager;
	public PresentSceneManager _manager
	{
		private get
		{
			return manager;
		}
		set
		{
			manager = value;
		}
	} // _manager

	
	
	private Vector3	tempVec3;
	
	//---------------------------
	
	// プレゼント情報のセッティング
	public void setInfo(Transform in_parent, int pageNo)
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		//--------------------
		// アイコン情報
		GameObject tempObj = transform.FindChild("Icon").gameObject;
		if (presentType == PresentType.COIN)
		{
			tempObj.transform.FindChild("Coin").gameObject.SetActive(true);
			tempObj.transform.FindChild("Crystal").gameObject.SetActive(false);
		}
		else if (presentType == PresentType.CRYSTAL)
		{
			tempObj.transform.FindChild("Coin").gameObject.SetActive(false);
			tempObj.transform.FindChild("Crystal").gameObject.SetActive(true);
		}
		
		//--------------------
		// 有効期限情報
		tempObj = transform.FindChild("TimeLimit").gameObject;
		tempObj = tempObj.transform.FindChild("Body").gameObject;
		// For timeLimit 3 the label is the REMAINING string, then 3, then the DAY string.
		if (timeLimit == -1)
		{
			(tempObj.GetComponent("UILabel") as UILabel).text = gameCtrl.getString(STRING.PERIOD_NONE);// 無制限
		}
		else
		{
			(tempObj.GetComponent("UILabel") as UILabel).text 
				= gameCtrl.getString(STRING.REMAINING) + timeLimit.ToString() + gameCtrl.getString(STRING.DAY);
		}
		
		//--------------------
		// 種族、配布枚数情報
		GameObject tempR = transform.FindChild("Detail").gameObject;
		tempObj = tempR.transform.FindChild("Type").gameObject;
		if (presentType == PresentType.COIN) 	(tempObj.GetComponent("UILabel") as UILabel).text = gameCtrl.getString(STRING.GOLD);	// コイン
		else if (presentType == PresentType.CRYSTAL) (tempObj.GetComponent("UILabel") as UILabel).text = gameCtrl.getString(STRING.CRYSTAL);	// クリスタル
		
		tempObj = tempR.transform.FindChild("Value").gameObject;
		(tempObj.GetComponent("UILabel") as UILabel).text = num.ToString();
		
		tempObj = tempR.transform.FindChild("Unit").gameObject;
		// The coin unit is the literal C, while the crystal unit comes from the string table.
		if (presentType == PresentType.COIN) 		(tempObj.GetComponent("UILabel") as UILabel).text = "C";			// コイン
		else if (presentType == PresentType.CRYSTAL) (tempObj.GetComponent("UILabel") as UILabel).text = gameCtrl.getString(STRING.UNIT);	// クリスタル
		
		//--------------------
		// プレゼント送り元
		tempObj = transform.FindChild("PresentFrom").gameObject;
		(tempObj.GetComponent("UILabel") as UILabel).text = message;
		
		//--------------------
		// 送られてきた日時
		tempObj = transform.FindChild("ReceivedDate").gameObject;
		tempObj = tempObj.transform.FindChild("Body").gameObject;
		(tempObj.GetComponent("UILabel") as UILabel).text = receivedDate;
		
		//--------------------
		// 受け取った際のGUIの切り替え
		
		if (_isReceive)
		{
			// The button state is rebuilt from _isReceive on each call, so a row that is set up
			// again shows the state it currently holds.
			tempObj = transform.FindChild("GetButton").gameObject;
			tempObj.GetComponent<UIButton>().isEnabled = false;
			tempObj = tempObj.transform.FindChild("Label").gameObject;
			tempObj.GetComponent<UILabel>().text = gameCtrl.getString(STRING.RECEIVED);
		}
		else
		{
			tempObj = transform.FindChild("GetButton").gameObject;
			tempObj.GetComponent<UIButton>().isEnabled = true;
			tempObj = tempObj.transform.FindChild("Label").gameObject;
			tempObj.GetComponent<UILabel>().text = gameCtrl.getString(STRING.RECEIVE);
		}
		
		//--------------------
		
		// 現在いるページ数の上から何番目か
		int viewIndex = index - ((pageNo - 1)* PresentSceneManager.MAX_NUM_RECORD);
		
		// 親にセットすると、親の座標からセットされる
		transform.parent = in_parent;
		tempVec3 = Vector3.zero;
		// Rows step down by HEIGHT plus the negative INTERVAL, 123 units each: viewIndex 0 sits at
		// y 130 and viewIndex 2 at 130 - 250 + 4 = -116. An index equal to (pageNo - 1) *
		// MAX_NUM_RECORD gets viewIndex 0.
		tempVec3.y = START_POS_Y - (viewIndex * HEIGHT) - (viewIndex * INTERVAL);
		tempVec3.z = -10;
		
    	// This runs after the parent change, so the position and unit scale are relative to
    	// in_parent.
    	transform.localPosition = tempVec3;
    	transform.localScale = Vector3.one;

	} // setInfo()

	//---------------------------

	// 受け取ることが成功した時に呼び出す。
	public void receive()
	{
		GameObject tempObj;
		
		// Only the button changes here; _isReceive is not set, so a later setInfo shows whatever
		// that property holds.
		tempObj = transform.FindChild("GetButton").gameObject;
		tempObj.GetComponent<UIButton>().isEnabled = false;
		tempObj = tempObj.transform.FindChild("Label").gameObject;
		tempObj.GetComponent<UILabel>().text = GameCtrl.Instance.getString(STRING.RECEIVED);
	} // receive()





	//---------------------------
	
	// プレゼントを受け取る
	private void onGetPresentButton()
	{
		GameCtrl.Instance.playSe(SOUND.SE_OK);
		
		// The sound plays before the manager is asked to handle this row.
		manager.onPresentGetButtonIndex(this);
	} // onGetPresentButton()
	
	//-------------------

} // PresentRecord()
