using UnityEngine;

/// <summary>
/// An enemy's HP bar (the child "HpBar" of every enemy). The gauge is scaled along x to the HP
/// percentage; it drains toward a new value a few points a frame, and stands still while paused.
/// </summary>
public class HpBarManager : MonoBehaviourEx
{
	private const int	c_DrainPerFrame = 2;		// 1フレームで減る表示量（％）

	public GameObject	m_Gauge;					// 伸縮するゲージ

	private int			m_Percent = 100;			// 実際のHP（％）
	private int			m_ShowPercent = 100;		// 表示中のHP（％）
	private bool		m_IsPause;

	/// <summary>
	/// The enemy's HP changed to percent (0 to 100).
	/// </summary>
	public void onChangeBar(int percent)
	{
		m_Percent = Mathf.Clamp(percent, 0, 100);
	}

	public void onPause(bool is_pause)
	{
		m_IsPause = is_pause;
	}

	private void Update()
	{
		if(m_IsPause || m_ShowPercent == m_Percent){
			return;
		}
		// 減るときは少しずつ、回復はすぐに
		m_ShowPercent = (m_ShowPercent > m_Percent) ? Mathf.Max(m_Percent, m_ShowPercent - c_DrainPerFrame) : m_Percent;
		Vector3 scale = m_Gauge.transform.localScale;
		scale.x = m_ShowPercent / 100.0f;
		m_Gauge.transform.localScale = scale;
	}
}
