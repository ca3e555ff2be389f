/*
 * A burning area left where a fireball lands. setParam places it and starts it directly in PLAY.
 * While its box collider is enabled, each collider on the enemy layer that enters it receives
 * onAffectFireMagic, with this object as the argument.
 */
using UnityEngine;

public class FireBallBarn : MagicBase {
    //==================================================
    // #public
    //==================================================
    // 持続時間
    public int m_BarnTime;
    //==================================================
    // #public
    //==================================================
    public void setParam(float x, float y, int pow, int barn_time)
    {
        setLocalPos(x, y, transform.localPosition.z);
        m_Pow = pow;
        m_BarnTime = barn_time;
        setNextState(STATE.PLAY);
    }
    void OnTriggerEnter(Collider col)
    {
        GameObject owner = col.gameObject;
        if (owner.layer == LayerMask.NameToLayer("enemy"))
        {
            owner.SendMessage("onAffectFireMagic", this);
        }
    }
    void onHitTriggerOn()
    {
        // Contacts are reported only while this collider is on, so these two methods set the
        // window in which enemies are affected.
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }
    void onHitTriggerOff()
    {
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }
    void onAnimationFinish()
    {
        setNextState(STATE.DEAD);
    }
}
