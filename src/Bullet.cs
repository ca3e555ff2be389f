using UnityEngine;

/// <summary>
/// Player arrow that spreads multiple shots in a fan and is moved off screen instead of being
/// destroyed.
/// </summary>
public class Bullet : BulletBase {


	//################################################
	// define.
	//################################################
	private	const	float	c_MultiRot = 2.0f;		// 矢を出す間隔数


	//------------
	// property.
	//------------
	// 画面外に出ているか
	public bool isHide {
		
		get;
		private set;
	}


	/// <summary>
	/// Sets the parameter.
	/// </summary>
	/// <param name="arrow_idx">Arrow index.</param>
	/// <param name="start_pos">Start position.</param>
	/// <param name="rot">Rot.</param>
	/// <param name="speed">Speed.</param>
	/// <param name="pow">Pow.</param>
	/// <param name="max_shot">Max shot.</param>
	/// <param name="now_shot">Now shot.</param>
	public void setParam(int arrow_idx, Vector3 start_pos, float rot, int speed, int pow, int max_shot, int knockback_range, int critical_rate, int now_shot) {

		isHide = false;

		// 1発あたりの角度数を算出
		bool is_even_number = (max_shot % 2 == 0);
		// Fan offset: max_shot 3 gives 1*2=2 and shots at +2, 0 and -2 degrees; max_shot 4 gives
		// 2*2-1=3 and shots at 3, 1, -1 and -3.
		float baseRot = Mathf.FloorToInt(max_shot / 2) * c_MultiRot - ((is_even_number) ? 1.0f : 0.0f );

		Transform trans = transform;
		Vector3 rot_vec = trans.eulerAngles;

		// 開始位置
		start_pos.z = trans.localPosition.z;
		setLocalPos(start_pos.x, start_pos.y, start_pos.z);

		// パラメータ格納
		m_Hp = 1;
		m_Speed = speed;
		m_Pow = pow;
		m_KnockBackRange = knockback_range;
		m_CriticalRate = critical_rate;

		// 複数出す場合は、一定間隔で角度を入れ替える
		rot_vec.z = rot + (baseRot - now_shot * c_MultiRot);
		
		float s = Mathf.Sin(rot_vec.z * Mathf.PI/180f);
		float c = Mathf.Cos(rot_vec.z * Mathf.PI/180f);
		// Only x and y of this vector are used; the z component is discarded below.
		Vector3 force = new Vector3(c, s, start_pos.z);
		
		m_Force = new Vector3(force.x * m_Speed, force.y * m_Speed, 0f);
		
		trans.eulerAngles = rot_vec;

		// アニメーションパターンの変更
		m_SpriteAnimation.SetFrame("Arrow", arrow_idx);
	}

	/// <summary>
	/// Adds the damage.
	/// </summary>
	public override void addDamage(int damage) {

		m_Hp -= damage;

		if (m_Hp <= 0) {

			// ダメージ判定を取り除くため
			m_Pow = 0;
			// 画面の外に避難する
			setOutField();
		}
	}
	
	/// <summary>
	/// Sets the out field.
	/// イベントなどから呼ばれる場合は、こちらを直接呼んでフェールセーフとして反映する
	/// </summary>
	public void setOutField() {

		Vector3 pos = transform.localPosition;

		// Two screen widths to the left puts the arrow out of view so it can be reused instead of
		// destroyed.
		setLocalPos(Screen.width * -2, pos.y, pos.z);

		m_Force = Vector3.zero;

		isHide = true;
	}


	//------------
	// on trigger.
	//------------
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="col">Col.</param>
	override protected void OnTriggerEnter (Collider col) {

		if (col.gameObject.layer == LayerMask.NameToLayer ("background")) {
			setOutField();
		}
		
		// Past the bullet limit the arrow keeps flying but can no longer deal damage, knockback or
		// criticals.
		if (col.gameObject.layer == LayerMask.NameToLayer ("bulletLimit")) {

			// ダメージ判定を取り除くため
			m_Pow = 0;
			m_KnockBackRange = 0;
			m_CriticalRate = 0;
		}
	}


}
