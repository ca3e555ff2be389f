/*
 * Holds shot stats fixed at construction, plus a shot-interval countdown that starts at 0, so the
 * first decreaseShotInterval call already reports ready.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
	public int m_Pow { get; private set; }
	public int m_Speed { get; private set; }
    public int m_ShotDelayDef { get; private set; }
	public int m_ShotDelay { get; private set; }
    public int m_ShotNum { get; private set; }
    public int m_ShotCritical { get; private set; }
    public int m_ShotKnockback { get; private set; }
	
	public PlayerData(int pow,int speed,int shot_delay,int shot_num,int shot_knockback,int shot_critical)
	{
		m_Pow = pow;
        m_Speed = speed;
		m_ShotDelayDef = shot_delay; 
		m_ShotDelay = 0;
		m_ShotNum = shot_num;
		m_ShotCritical = shot_critical;
		m_ShotKnockback = shot_knockback;
	}
	
	// 射撃間隔変更
	public bool decreaseShotInterval()
	{
		// Counts down one step and reports ready at 0 or below: with a default of 3, a reset
		// followed by three calls gives 2, 1 and 0, and only the third returns true.
		this.m_ShotDelay--;
		return (this.m_ShotDelay <= 0);
	}

    // 射撃間隔リセット
    public void resetShotInterval()
    {
        this.m_ShotDelay = this.m_ShotDelayDef;
    }
}
