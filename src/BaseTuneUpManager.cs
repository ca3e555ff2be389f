/*
 * Shared base for the tune-up screens: a subclass supplies the product table and each product's
 * level and unlock state, and the base turns them into list buttons and an info window driven
 * through m_TuneUpGuiManager. Control runs from initProducts or selectProduct into
 * setupProductInfo, which reads one table row and calls setupGrowthInfoWindow. That method asks
 * getExpense for the next cost and checks it against the save data's gold or crystal. init has to
 * run first, because it sets m_SaveData and the two growth tables the cost lookup reads, and
 * m_SelectBtnObj and m_SelectProduct carry the current selection between calls.
 */
using UnityEngine;

/// <summary>
/// チューンアップ系のヘッダークラスなので
/// この処理はオーバーライドして、色々な処理を記述する
/// </summary>
public class BaseTuneUpManager : MonoBehaviourEx
{
	//-----------------------------
	//	公開変数
	//-----------------------------
  protected const int EXPENSE_TYPE_MONEY = 0;
  /// <summary>
  /// getExpense reads these from column 0 or 2 of db_growth; any other value matches neither, so
  /// setupGrowthInfoWindow shows no cost icon and treats the item as unaffordable.
  /// </summary>
  protected const int EXPENSE_TYPE_CRYSTAL = 1;

  /// <summary>
  /// Prefixes for the current and next stat lines of the info window; the stat value read from
  /// db_data is appended to them.
  /// </summary>
  protected const string NOW_TEXT = "Now:";
  protected const string NEXT_TEXT = "Next:";
  /// <summary>
  /// Shown in place of the next stat once the level reaches the max; the bracketed hex values are
  /// NGUI colour tags around the text.
  /// </summary>
  protected const string LEVEL_MAX_TEXT = "[BA0000]Lv:MAX[2D1D00]";

  //-----------------------------
	//	公開メソッド
	//-----------------------------
  /// <summary>
  ///  チューンアップ初期化
  ///</summary>
  public BaseTuneUpManager()
  {
  }
  protected virtual void Awake()
  {
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public virtual void init()
  {
    // Must run before setupGrowthInfoWindow or getExpense, which read the save data and the two
    // growth tables set here; clearing m_SelectBtnObj means the next setSelectButton has no old
    // button to shrink.
    m_SaveData      = GameCtrl.Instance.m_GameSaveData;
    m_UnlockManager = new StatusUnlockManager();
    m_SelectBtnObj  = null;
    // db_growth gives each product's cost type and first-purchase cost, and db_growth_rate gives
    // the upgrade cost by level row and product column, as getExpense reads them.
    m_DBGrowth = new CDb( "db_growth" );
    m_DbGrowthRate = new CDb( "db_growth_rate" );
  }

  //=============================
	/*!	味方の配置を更新
	@param	な	し
	@retval	な	し
	*/
	//=============================
  public virtual void updateLineUp()
  {
  }

	//=============================
	/*!	購入の命令を保存する
	@param	な	し
	@retval	な	し
	*/
	//=============================
  public virtual void purchase()
  {
  }

	//=============================
	/*!	装備枠の命令を保存する
	@param	な	し
	@retval	な	し
	*/
	//=============================
  public virtual void equip()
  {
  }

	//=============================
	/*!	購入の命令を取得
	@param	な	し
	@retres	コマンド
	*/
	//=============================
  public virtual CommandManager.Command GetPurchaseCommand()
  {
    // The base returns NONE, so a subclass that does not override this reports no command.
    return CommandManager.Command.NONE;
  }

	//=============================
	/*!	装備命令を取得
	@param	な	し
	@retres	コマンド
	*/
	//=============================
  public virtual CommandManager.Command GetEquipCommand()
  {
    return CommandManager.Command.NONE;
  }

  /// <summary>
  /// 必要なお金を取得
  /// </summary>
  protected int getExpense( int product_id,  int levelPrev, ref int expenseType )
  {
    // Level 0 or below means a first purchase, and both type and cost come from the product's
    // db_growth row, columns 0 and 1. Otherwise the type comes from column 2 and the cost from
    // db_growth_rate at row levelPrev, column product_id; levelPrev 3 reads row 3, the cost shown
    // for reaching level 4.
    int expense = 0;
    
    // 0のとき
    if( levelPrev <= 0 ){
      expenseType = m_DBGrowth.getInt( product_id, 0 );
      expense     = m_DBGrowth.getInt( product_id, 1 );
    }
    // 1以上、（レベルアップの場合は-1も）
    else
    {
      expenseType = m_DBGrowth.getInt( product_id, 2 );
      expense     = m_DbGrowthRate.getInt( levelPrev, product_id );
    }

    return  expense;
  }

  /// <summary>
  /// 残りのレベルを設定する処理
  /// </summary>
  protected void updateLevelText( GameObject labelObj, int level )
  {
    // A level of 0 or below leaves the label empty, so unbought items show no number.
    labelObj.GetComponent<UILabel>().text = ( level > 0 ) ? level.ToString() : string.Empty;
  }

  /// <summary>
  /// スクロールパネルを初期化する処理
  /// </summary>
  protected void initScrollPanel()
  {
    // Returns the scroll list to its start position before the first item is selected.
    m_ScrollPanel.GetComponent<UIDraggablePanel>().ResetPosition();
  }

  /// <summary>
  /// 全てのボタンを通常状態に初期化
  /// </summary>
  protected void resetScaleAllButton( GameObject[] buttonObj )
  {
    // Every button in the array goes back to scale 1, which clears any enlarged selection left
    // from an earlier visit.
    foreach( GameObject obj in buttonObj ){
      resetScaleButton( obj );
    }
  }
  
  /// <summary>
  /// 通常状態に戻す
  /// </summary>
  private void resetScaleButton( GameObject buttonObj )
  {
    buttonObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f ); 
  }

  /// <summary>
  /// ボタンのサイズを変更
  /// </summary>
  protected void setSelectButton( GameObject selectBtn )
  {
    // 選択中のボタンがnullではない場合
    if( m_SelectBtnObj != null ){
      // 通常サイズに戻す
      resetScaleButton( m_SelectBtnObj );

      // The old button is back at scale 1 here; selecting the same button again just shrinks and
      // re-enlarges it. selectBtn must not be null, since it is scaled and the cursor is moved
      // onto it below.
      m_SelectBtnObj = null;
    }

    // 選択ボタンをセットして
    m_SelectBtnObj = selectBtn;

    // ボタンを大きくする
    m_SelectBtnObj.transform.localScale = new Vector3( 1.2f, 1.2f, 1.0f );
    
    // カーソルのY座標を選択ボタンに付随する
    m_TuneUpGuiManager.setPosSelectIcon( m_SelectBtnObj );
  }
  
  /// <summary>
  /// 強化項目（プレイヤー、スキル、城）の情報ウィンドウを設定する処理
  /// growthId は db_growth の行、dataColumn は db_data の列（能力値と最大レベル）、
  /// closedId はロック中に表示する解放条件の文字列ID（無ければ -1）
  /// </summary>
  protected void setupGrowthInfoWindow( GameObject iconObj, StatusUnlockManager.UNLOCK_STATE unlockState, int level,
                                        int growthId, int dataColumn, int captionId, int descriptionId, int closedId )
  {
    CDb dbData = GameCtrl.Instance.m_DBData;

    // Every widget is reset first so nothing from the previously shown product survives, and the
    // early returns below leave only what applies.
    m_TuneUpGuiManager.setCaptionText( captionId );
    m_TuneUpGuiManager.setDescriptionText( descriptionId );
    m_TuneUpGuiManager.changeSelectAbilityIcon( iconObj, unlockState );
    m_TuneUpGuiManager.setLevelText( level );
    m_TuneUpGuiManager.setUnlockDescriptionText( string.Empty );
    // The current stat is read from db_data at row level and column dataColumn, and stays blank at
    // level 0.
    m_TuneUpGuiManager.setNowStatusText( ( level > 0 ) ? NOW_TEXT + dbData.getInt( level, dataColumn ) : string.Empty );
    m_TuneUpGuiManager.setNextStatusText( string.Empty );
    m_TuneUpGuiManager.setCostText( -1 );
    m_TuneUpGuiManager.setActiveCostIcon( false, false );
    m_TuneUpGuiManager.setActivePurchaseButton( false );
    m_TuneUpGuiManager.setActivePurchaseDisenableIcon( false );
    m_TuneUpGuiManager.setActiveReinforceButton( false );
    m_TuneUpGuiManager.setActiveReinforceDisenableIcon( false );

    // ロック中は解放条件だけを表示する（購入できない）
    if( unlockState == StatusUnlockManager.UNLOCK_STATE.LOCK )
    {
      // Locked items stop here with purchase and upgrade buttons hidden; the unlock condition is
      // shown only when closedId is 0 or more.
      if( closedId >= 0 )
      {
        m_TuneUpGuiManager.setUnlockDescriptionText( closedId );
      }
      return;
    }

    // 最大レベルなら次はない
    if( level >= DebugSceneManager.getMaxLevel( dataColumn ) )
    {
      // At or above the max level the cost stays blank and both buttons stay hidden.
      m_TuneUpGuiManager.setNextStatusText( LEVEL_MAX_TEXT );
      return;
    }
    // Shows the stat the next level would give, read from db_data row level + 1.
    m_TuneUpGuiManager.setNextStatusText( NEXT_TEXT + dbData.getInt( level + 1, dataColumn ) );

    // 次のレベルの値段と、所持金で足りるか
    int expenseType = EXPENSE_TYPE_MONEY;
    // getExpense overwrites expenseType through ref in both of its branches; isEnable then
    // compares the balance with the cost, so 80 gold against a gold cost of 100 gives false.
    int expense = getExpense( growthId, level, ref expenseType );
    bool isEnable = false;
    if( expenseType == EXPENSE_TYPE_MONEY )
    {
      isEnable = m_SaveData.getGold( GameSaveData.MONEY_TYPE.ALL, false ) >= expense;
    }
    else if( expenseType == EXPENSE_TYPE_CRYSTAL )
    {
      isEnable = m_SaveData.getCrystal( GameSaveData.MONEY_TYPE.ALL ) >= expense;
    }
    m_TuneUpGuiManager.setCostText( expense );
    m_TuneUpGuiManager.setActiveCostIcon( expenseType == EXPENSE_TYPE_MONEY, expenseType == EXPENSE_TYPE_CRYSTAL );

    // レベル0は購入ボタン、1以上は強化ボタン（どちらも購入の命令を送る）
    bool isPurchase = ( level <= 0 );
    // Exactly one of these four turns on: level 0 picks purchase and higher levels pick upgrade,
    // while affordability picks the active button or its disabled icon. Level 0 with too little
    // money shows only the purchase disabled icon.
    m_TuneUpGuiManager.setActivePurchaseButton( isPurchase && isEnable );
    m_TuneUpGuiManager.setActivePurchaseDisenableIcon( isPurchase && !isEnable );
    m_TuneUpGuiManager.setActiveReinforceButton( !isPurchase && isEnable );
    m_TuneUpGuiManager.setActiveReinforceDisenableIcon( !isPurchase && !isEnable );
  }

  //-----------------------------
  //  強化項目の一覧（プレイヤー、スキル、城）
  //-----------------------------
  /// <summary>
  /// 一覧の初期化：最初の商品を選ぶ（装備ボタンは各画面で出す）
  /// </summary>
  protected void initProducts()
  {
    // Scales are reset before setSelectButton so only the first button ends up enlarged, and equip
    // controls are hidden here for each screen to show. Product 0 is shown first, so
    // m_ProductButton needs at least one entry.
    initScrollPanel();
    resetScaleAllButton( m_ProductButton );

    m_TuneUpGuiManager.setActiveEquipButton( false );
    m_TuneUpGuiManager.setActiveEquipDisenableIcon( false );

    setupProductInfo( 0 );
    setSelectButton( m_ProductButton[0] );
  }

  /// <summary>
  /// 一覧の更新：ロック中の商品はアイコンを隠し、各ボタンにレベルを出す
  /// </summary>
  protected void updateProductLineUp()
  {
    // The loop runs over m_ProductButton, so m_ProductIcon and m_ProductLevel need at least as
    // many entries; a locked product's icon is hidden.
    for( int i = 0; i < m_ProductButton.Length; i++ )
    {
      m_ProductIcon[i].SetActive( getProductUnlock( i ) != StatusUnlockManager.UNLOCK_STATE.LOCK );
      updateLevelText( m_ProductLevel[i], getProductLevel( i ) );
    }
  }

  /// <summary>
  /// 購入後：所持金と選択中の商品の情報を更新
  /// </summary>
  protected void updatePurchasedProduct()
  {
    // Balances are refreshed and the selected product's window rebuilt, so the new level, next
    // cost and affordability reflect the purchase.
    m_TuneUpGuiManager.updateMoneyText();
    m_TuneUpGuiManager.updateCrystalText();

    setupProductInfo( m_SelectProduct );
  }

  /// <summary>
  /// 商品ボタンのタップ
  /// </summary>
  protected void selectProduct( int product )
  {
    // product indexes both m_ProductButton and the product table, so the two must line up.
    GameCtrl.Instance.playSe( SOUND.SE_OK );
    setSelectButton( m_ProductButton[product] );
    setupProductInfo( product );
  }

  /// <summary>
  /// 商品の情報ウィンドウ（getProductTable の行：db_growth の行, db_data の列, 名前, 説明, 解放条件）
  /// </summary>
  protected virtual void setupProductInfo( int product )
  {
    // The table needs one row per product with at least five columns: db_growth row, db_data
    // column, caption, description and unlock text ID. The base getProductTable returns null, so
    // any subclass that reaches this must override it.
    int[,] table = getProductTable();
    // Stored so updatePurchasedProduct can rebuild the same window after a purchase.
    m_SelectProduct = product;
    setupGrowthInfoWindow( m_ProductIcon[product], getProductUnlock( product ), getProductLevel( product ),
                           table[product, 0], table[product, 1], table[product, 2], table[product, 3], table[product, 4] );
  }

  protected virtual int[,] getProductTable()
  {
    return null;
  }

  protected virtual int getProductLevel( int product )
  {
    // Default level 0, which the info window treats as not yet bought.
    return 0;
  }

  protected virtual StatusUnlockManager.UNLOCK_STATE getProductUnlock( int product )
  {
    // Default is UNLOCK, so products are shown locked only when a subclass overrides this.
    return StatusUnlockManager.UNLOCK_STATE.UNLOCK;
  }

  //-----------------------------
	//	公開変数
	//-----------------------------
  public TuneUpGUIManager m_TuneUpGuiManager;
  public GameObject m_ScrollPanel;
  /// <summary>
  /// m_ProductButton, m_ProductIcon and m_ProductLevel are parallel arrays indexed by product
  /// number.
  /// </summary>
  [SerializeField] public GameObject[] m_ProductButton;   //  強化項目のボタン
  [SerializeField] public GameObject[] m_ProductIcon;
  [SerializeField] public GameObject[] m_ProductLevel;    //  ボタンごとのレベル表示
	//-----------------------------
	//	非公開変数
	//-----------------------------
  protected GameObject m_SelectBtnObj;
  protected int m_SelectProduct;                          //  選択中の強化項目
  protected GameSaveData m_SaveData;
  protected StatusUnlockManager m_UnlockManager;
  
  /// <summary>
  /// Both are set by init and read by getExpense.
  /// </summary>
  protected CDb m_DBGrowth;
  protected CDb m_DbGrowthRate;
}
