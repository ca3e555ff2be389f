using UnityEngine;

/// <summary>
/// Base projectile that moves by m_Force each unpaused frame and is marked killed on zero hp or
/// hitting the background.
/// </summary>
public class BulletBase : BaseObject {


	//------------
	// property.
	//------------
	public float m_Speed {
		
		get;
		protected set;
	}

	public int m_Pow {

		get;
		protected set;
	}

	public int m_Hp {

		get;
		protected set;
	}
	
	public int m_KnockBackRange {

		get;
		protected set;
	}
	
	public int m_CriticalRate {
		
		get;
		protected set;
	}
	
	public bool isLive {

		get { return !isKilled; }
	}


	/// <summary>
	/// Proc this instance.
	/// </summary>
	protected override STATE proc() {
		
		// proc also checks PAUSE here because onStateChange returns early while paused, so
		// movement must stop here too.
		if(m_State != STATE.PAUSE) {
		
			procPlay();
		}
		
		return m_State;
	}


	/// <summary>
	/// Adds the damage.
	/// </summary>
	public virtual void addDamage(int damage) {

		m_Hp -= damage;

		if( m_Hp <= 0 ) {
			isKilled = true;
		}
	}

	
	/// <summary>
	/// Procs the play.
	/// </summary>
	private void procPlay() {

		// 移動
		addForce(m_Force);
		doPlay();
	}


	/// <summary>
	/// Dos the play.
	/// </summary>
	protected virtual void doPlay() {
	}


	/// <summary>
	/// Ons the pause.
	/// </summary>
	/// <param name="is_pause">Is pause.</param>
	public override void onPause(bool is_pause) {

		setPause( is_pause );
		setPauseAnimationClip( is_pause );

		// Sprite animation is optional on projectiles, so pausing also works without it.
		if( m_SpriteAnimation != null ) {

			if( is_pause ) {
				m_SpriteAnimation.Pause();
			} else {
				m_SpriteAnimation.Resume();
			}
		}
	}


	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="col">Col.</param>
	protected virtual void OnTriggerEnter (Collider col) {

		if (col.gameObject.layer == LayerMask.NameToLayer ("background")) {
			isKilled = true;
		}
	}

}
