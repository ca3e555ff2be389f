/*
 * Bomb spell that starts playing as soon as setParam is called and turns on one particle object
 * per onShowParticle call, in array order. When its animation ends it spawns a flash object that
 * carries the power, then marks itself dead.
 */
using UnityEngine;

public class MagicBomb : MagicBase
{
	private const string c_MagicBombFlashPrefabName = "Prefabs/Magic/magicbomb_flash";

	public GameObject[]	m_MagicBombParticles;
	private int			m_ShowParticleIdx;



	public void setParam(int pow)
	{
		m_ShowParticleIdx = 0;
		m_Pow = pow;
		GameCtrl.Instance.playSe(SOUND.SE_USE_SKILL_D);
		m_SpriteAnimation.PlayDefault();

		setNextState(STATE.PLAY);
	}

	public void onShowParticle()
	{
		// Calls beyond the array length are ignored, so extra animation events after the last
		// particle do nothing.
		if(m_ShowParticleIdx < m_MagicBombParticles.Length){
			NGUITools.SetActive(m_MagicBombParticles[m_ShowParticleIdx], true);
			m_ShowParticleIdx++;
		}
	}

	public void onAnimationFinish()
	{
		//エフェクト生成
		GameObject magic_flash = ObjectManager.createGameObject(c_MagicBombFlashPrefabName);
		magic_flash.GetComponent<MagicBombFlash>().setParam(m_Pow);

		setNextState(STATE.DEAD);
	}
}
