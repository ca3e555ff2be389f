/*
 * Player turret that aims at the touch point and fires bullets taken from a pool. Each unpaused
 * proc turns it toward the touch when allowed, runs the shot interval held in m_Data and counts
 * down the weakening counter. Firing reuses hidden bullets from the list given to setData.
 * Spider-line restriction blocks aiming only, while m_IsCreateShot blocks both aiming and firing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : BaseObject
{
	private const float c_ShotBorderX  = -460.0f;		// 弾を打てるボーダーのX座標

	public    PlayerData		m_Data;					// パラメータ
	private   bool			m_IsCreateShot;			// 弾を発射できるかどうか
	private   float			m_TouchX;				// タッチ座標X
	private   bool			m_IsRestrict;			// クモの糸の影響を受けているかどうか
	private   int			m_WeakeningCount;		// 弱体化の状態
	private   int			m_WeaponIdx;			// 武器インデックス
	private   List<Bullet>	m_ShotList;				// 弾のリスト
	public    GameObject	m_SpiderLineEffect;		// クモ糸エフェクト


	public Player() {}


	public void setData(int weapon_idx, int pow, int speed, int shot_delay, int shot_num, int shot_knockback, int shot_critical, List<Bullet> shot_list)
	{
		m_Data				= new PlayerData(pow, speed, shot_delay, shot_num, shot_knockback, shot_critical);
		m_IsCreateShot		= true;
		m_IsRestrict		= false;
		m_WeakeningCount	= 0;
		m_WeaponIdx			= weapon_idx;
		m_SpriteAnimation	= gameObject.GetComponent<exSpriteAnimation>();
		m_SpriteAnimation.SetFrame("Player", m_WeaponIdx);

		m_ShotList			= shot_list;
	}

	protected override BaseObject.STATE proc()
	{
		if(m_State != STATE.PAUSE){
			procDirection();
		}

		return m_State;
	}

	/// <summary>
	/// 方向を変える
	/// </summary>
	private void procDirection()
	{
		if(GamePad.m_IsTouch && !m_IsRestrict && m_IsCreateShot){
			Transform tfrm	= gameObject.transform;
			Vector3 euler	= tfrm.eulerAngles;
			Vector3 pos		= tfrm.localPosition;
			Vector3 touch_pos = GamePad.getWorldPosition();
			// m_TouchX keeps its value from the last frame aiming ran, and procShotDelay reads it,
			// so while restricted the border test uses the last touch made before the restriction.
			m_TouchX = touch_pos.x;
			if(m_TouchX > c_ShotBorderX){
				euler.z = GameCtrl.getAngleInZ(pos, touch_pos);
				tfrm.eulerAngles = euler;
			}
		}

		procShotDelay();

		if(m_WeakeningCount > 0){
			m_WeakeningCount--;
		}
	}

	private void procShotDelay()
	{
		// The interval is run every unpaused frame whether or not the screen is touched. A shot
		// happens only when it reports ready and the stored touch is right of the border.
		if(m_Data.decreaseShotInterval()){
			if(GamePad.m_IsTouch && m_IsCreateShot && m_TouchX > c_ShotBorderX){
				createShot();
			}
		}
	}

	private void createShot()
	{
		Vector3 pos			= transform.localPosition;
		Vector3 touchpos	= GamePad.getWorldPosition();
		// A touch at or left of the player's own x never fires, even past the border.
		if(pos.x >= touchpos.x){
			return;
		}

		//弾の発射数が最大数になってるかどうか
		if(m_ShotList.Count > m_Data.m_ShotNum){
			GameCtrl.Instance.playSe(SOUND.SE_PLAYER_ATTACK);
			// Each pass takes the first bullet that is hidden at that moment and gives it volley
			// index i. A pass that finds no hidden bullet fires nothing.
			for(int i=0; i<m_Data.m_ShotNum; i++){
				foreach(Bullet bullet in m_ShotList){
					if(bullet.isHide){
						// While weakened, every bullet's power drops to 1, whatever m_Data.m_Pow
						// is.
						int pow = m_WeakeningCount > 0 ? 1 : m_Data.m_Pow;
						bullet.setParam(m_WeaponIdx, pos, transform.localEulerAngles.z, m_Data.m_Speed, pow, m_Data.m_ShotNum, m_Data.m_ShotKnockback, m_Data.m_ShotCritical, i);
						break;
					}
				}
			}
			// The interval is reset once per volley, and only after the pool check passes. The
			// early return above leaves it as it was.
			m_Data.resetShotInterval();
		}
	}


	public override void onPause(bool is_pause)
	{
		setPause(is_pause);
	}

	/// <summary>
	/// 弾を発射できるかどうかを指定する
	/// </summary>
	/// <param name="is_ok">If set to <c>true</c> is ok.</param>
	public void onSwitchCreateShot(bool is_ok)
	{
		m_IsCreateShot = is_ok;
	}

	public void onStartRestrict()
	{
		m_IsRestrict = true;

		//エフェクト出す
		if(!m_SpiderLineEffect.activeSelf){
			NGUITools.SetActiveSelf(m_SpiderLineEffect, true);
		}
		m_SpiderLineEffect.GetComponent<BulletSpiderLineEffect>().startEffect();
	}

	public void onFinishRestrict()
	{
		m_IsRestrict = false;
	}

	/// <summary>
	/// The count is in proc calls. It only goes down in procDirection, so it stops while paused.
	/// </summary>
	public void onSetWeakeningCount(int weakening_count)
	{
		m_WeakeningCount = weakening_count;
	}
}
