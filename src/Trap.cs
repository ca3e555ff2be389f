/*
 * Builds a ground trap from a left piece, m_TrapIdx middle pieces and a right piece, all showing
 * the sprite frame for the field type, and sets its trigger box to the chosen width. Enemy-layer
 * objects are told when they enter and leave it. Middle pieces can carry needles that start with
 * an animation picked by field. proc does nothing beyond returning the state.
 */
using UnityEngine;
using System;

public class Trap : BaseObject
{
	private const int c_TrapRightPosX = 87;
	private const string c_TrapLeftAnimeName = "Trap_Left";								//アニメーション名
	private const string c_TrapMiddleAnimeName = "Trap_Middle";							//アニメーション名
	private const string c_TrapRightAnimeName = "Trap_Right";							//アニメーション名
	private const string c_TrapLeftOverlayAnimeName = "TrapLeft_Anim";					//アニメーション名
	private const string c_TrapMiddleOverlayAnimeName = "TrapMiddle_Anim";				//アニメーション名
	private const string c_TrapRightOverlayAnimeName = "TrapRight_Anim";				//アニメーション名
	private const string c_TrapNeedleObjName = "Trap_Needle";							//棘利用オブジェクトのルート名
	private const string c_NeddleObjeNameBase = "Neddle_0";								//棘利用オブジェクトの名前
	
	private enum TRAP_TYPE
	{																					//TrapImgの並び
		LAVA = 0,
		POISON,
		VOLCANO,
		ICE,
		MIASMA,
		MAX,
	};

	public int		m_TrapIdx;															//用いるマップの幅
	public int		m_FieldIdx;															//トラップのマップタイプ 0:生命の湖、1:毒沼、2:大空洞、3:氷山、4:呪いの森
	public float	m_DecreaseSpeedRate;												//減速の割合
	public int		m_Pow;																//攻撃力
	public int		m_DamageFrame;														//ダメージフレーム
	public GameObject[] m_TrapMiddle;													//トラップの間
	public GameObject	m_TrapRight;													//トラップの外側
	public String[]		m_TrapNeddleAnimation;											//棘のアニメーション

	/// <summary>
	/// Maps field index to image index one to one, in TRAP_TYPE order.
	/// </summary>
	private TRAP_TYPE[] c_TrapImageIdxList = new TRAP_TYPE[]{							//TrapTypeと同位配置
		TRAP_TYPE.LAVA,	TRAP_TYPE.POISON, TRAP_TYPE.VOLCANO, TRAP_TYPE.ICE, TRAP_TYPE.MIASMA
	};

	//サイド用中心座標
	private int[] c_TrapCenter = new int[]{
		0, 0, 25, 100
	};
	//サイド用サイズ
	private int[] c_TrapSize = new int[]{
		0, 400, 450, 500
	};



	protected override STATE proc()
	{
		return m_State;
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	/// <param name="trap_idx">トラップの使う幅</param>
	/// <param name="field_idx">フィールドのインデックス</param>
	/// <param name="trap_pow">トラップ攻撃力</param>
	/// <param name="trap_decrease_speed_rate">衰弱速度</param>
	/// <param name="damage_frame_rate">ダメージフレーム</param>
	/// <param name="have_needle">トゲの有無</param>
	public void setData(int trap_idx, int field_idx, int trap_pow, int trap_decrease_speed_rate, int damage_frame_rate, bool have_needle)
	{
		m_TrapIdx = trap_idx;
		m_FieldIdx = field_idx;
		m_Pow = trap_pow;
		// The int rate is stored in the float field as it is, without scaling.
		m_DecreaseSpeedRate = trap_decrease_speed_rate;
		m_DamageFrame = damage_frame_rate;

		// field_idx must be 0 to 4, since MAX has no entry.
		int image_idx = (int)c_TrapImageIdxList[m_FieldIdx];

		// --左
		m_SpriteAnimation.SetFrame(c_TrapLeftAnimeName, image_idx);
		BoxCollider collider	= GetComponent<BoxCollider>();
		Vector3 col_size		= collider.size;
		Vector3 col_center		= collider.center;
		// trap_idx picks from the four-entry width tables, so it must be 0 to 3. Index 0 gives a
		// zero-width box at 0; index 2 gives width 450 centred at x 25.
		col_size.x				= c_TrapSize[m_TrapIdx];
		collider.size			= col_size;
		col_center.x			= c_TrapCenter[m_TrapIdx];
		collider.center			= col_center;
		//左-上オーバーレイ
		transform.FindChild(c_TrapLeftOverlayAnimeName).GetComponent<exSpriteAnimation>().SetFrame("Trap_Left_Overlay", image_idx);


		// -- 右
		Vector3 pos_right		= m_TrapRight.transform.localPosition;
		// The right piece moves 87 units per middle piece: with trap_idx 2 it sits at x 174.
		pos_right.x				= c_TrapRightPosX * m_TrapIdx;
		m_TrapRight.transform.localPosition = pos_right;
		m_TrapRight.GetComponent<exSpriteAnimation>().SetFrame(c_TrapRightAnimeName, image_idx);
		//右-上オーバーレイ
		m_TrapRight.transform.FindChild(c_TrapRightOverlayAnimeName).GetComponent<exSpriteAnimation>()
			.SetFrame("Trap_Right_Overlay", image_idx);


		// -- 中
		for(int i=0;i<m_TrapIdx;i++){
			m_TrapMiddle[i].SetActive(true);
			m_TrapMiddle[i].GetComponent<exSpriteAnimation>().SetFrame(c_TrapMiddleAnimeName, image_idx);
			//中-上オーバーレイ
			m_TrapMiddle[i].transform.FindChild(c_TrapMiddleOverlayAnimeName).GetComponent<exSpriteAnimation>()
				.SetFrame("Trap_Middle_Overlay", image_idx);
			//トゲの存在判定
			if(have_needle){
				Transform needle_obj = m_TrapMiddle[i].transform.FindChild(c_TrapNeedleObjName);
				TrapNeedle[] needles = needle_obj.GetComponentsInChildren<TrapNeedle>();
				foreach(TrapNeedle needle in needles){
					// Each needle gets the animation name for this field and starts its own random
					// wait, so the needles do not fire together.
					needle.SendMessage("onStartAnimation", m_TrapNeddleAnimation[m_FieldIdx]);
				}
			}else{
				// Without needles, the whole needle root of this piece is hidden.
				m_TrapMiddle[i].transform.FindChild(c_TrapNeedleObjName).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// ポーズ中の処理
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is_pause.</param>
	public override void onPause(bool is_pause)
	{
		setPause(is_pause);
		setPauseAnimationClip(is_pause);
	}


	private void OnTriggerEnter(Collider col)
	{
		GameObject col_obj = col.gameObject;
		if(col_obj.layer == LayerMask.NameToLayer("enemy")){
			// The enemy gets this Trap as the argument on entry; the exit message carries no
			// argument.
			col_obj.SendMessage("onTrapEnter", this);
		}
	}

	private void OnTriggerExit(Collider col)
	{
		GameObject col_obj = col.gameObject;
		if(col_obj.layer == LayerMask.NameToLayer("enemy")){
			col_obj.SendMessage("onTrapExit");
		}
	}

	//揺れスタート
	private void onStartShake()
	{
		m_UnityAnimation.Play();
	}
}
