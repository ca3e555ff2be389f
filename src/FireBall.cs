/*
 * A delayed projectile spell. setParam puts the ball 640 units left of and 640 units above its
 * target, aims its force straight at the target and starts it in WAIT. procWait counts down the
 * delay before launch. procPlay checks on each call whether the target has been reached, then
 * spawns the burning object there and ends the ball.
 */
using UnityEngine;

public class FireBall : MagicBase {
    // 着弾後に生成する燃焼オブジェクトのプレファブ名
    private const string c_FireBarnPrefabName = "Prefabs/Magic/FireBallBarn";
    //==================================================
    // #public
    //==================================================
    // 燃えてる状態の時長さ
    public int m_BarnTime;
    // 炎のパーティクルのプレファブ
    public GameObject m_ParticlePrefab;
    //==================================================
    // #protected
    //==================================================
    protected override void procWait()
    {
        // 発射前
        if (m_Delay == 0)
        {
            // The delay drops by one per call, so a delay of 3 launches on the fourth call.
            GameCtrl.Instance.playSe(SOUND.SE_USE_SKILL_A);
            setNextState(STATE.PLAY);
        }
        else
        {
            --m_Delay;
        }
    }
    protected override void procPlay()
    {
        base.procPlay();
        Vector3 pos = gameObject.transform.localPosition;
        // Arrival needs both conditions: x has reached the target and y has dropped to it. The
        // burn object is placed at the current position, which can be slightly past the target.
        if (pos.x >= m_TargetPos.x && pos.y <= m_TargetPos.y)
        {
            GameObject barn = ObjectManager.createGameObject(FireBall.c_FireBarnPrefabName);
            barn.GetComponent<FireBallBarn>().setParam(pos.x, pos.y, m_Pow, m_BarnTime);
            GameCtrl.Instance.playSe(SOUND.SE_USE_SKILL_A2);
            setNextState(STATE.DEAD);
        }
    }
    public void setParam(float x, float y, int speed, int pow, int barn_time, int delay)
    {
        // スクリーンY座標とゲーム上のY座標は逆なので、変換しておく必要がある。
        Vector3 pos = transform.localPosition;
        pos.y = (y - Screen.height) / 10.0f;

        m_TargetPos = new Vector3(x, y, pos.z);
        pos.x = x - 640.0f;
        pos.y = y + 640.0f;
        setLocalPos(pos.x, pos.y, pos.z);

        // The offset is always (640, -640, 0), so dir is about (0.707, -0.707, 0); with speed 10
        // the force is about (7.07, -7.07, 0).
        Vector3 dir = Vector3.Normalize(m_TargetPos - pos);
        m_Force = new Vector3(dir.x * speed, dir.y * speed, 0.0f);
        m_Pow = pow;
        m_BarnTime = barn_time;
        m_Delay = delay;
        setNextState(STATE.WAIT);
    }
}
