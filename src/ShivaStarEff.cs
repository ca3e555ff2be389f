/*
 * Particle star effect that stops emitting while paused by disabling its emitter.
 */
using UnityEngine;

public class ShivaStarEff : MonoBehaviourEx
{
	private ParticleEmitter	m_ParticleEmitter;		// エミッター

	// 生成直後の処理
	private void Awake()
	{
		m_ParticleEmitter = GetComponent< ParticleEmitter >();
	}

	// ポーズ
	private void onPause( bool is_pause )
	{
		m_ParticleEmitter.enabled = !is_pause;
	}
}
