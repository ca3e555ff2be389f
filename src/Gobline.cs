/*
 * Melee enemy. Entering attack holds frame 0 of the attack animation, and doAttack plays it with
 * the enemy attack sound. On death, doDead drifts the body 1.5 units right per call while the
 * drift flag is set. The flag is raised in doBeforeDead and lowered by the onStopDeadMotion
 * animation event, so that event's timing decides how far the body drifts.
 */
using UnityEngine;



public class Gobline : Enemy
{
    protected const string c_AttackAnimeName = "GoblineAttack";
    protected const string c_DeadAnimeName = "GoblineDead";
    protected const string c_FreezeAnimeName = "GoblineFreeze";

    protected bool m_IsDeadMotion = false;      // 死亡演出中フラグ.
    
    protected override void doBeforeAttack()
    {
        base.doBeforeAttack();
        m_SpriteAnimation.Stop();
        m_SpriteAnimation.SetFrame(c_AttackAnimeName, 0);
    }

    protected override void doBeforeDead()
    {
        base.doBeforeDead();
        m_SpriteAnimation.Play(c_DeadAnimeName);
        m_IsDeadMotion = true;
    }

    protected override void doAttack( bool now_attack )
    {
        if (now_attack)
        {
            m_SpriteAnimation.Play(c_AttackAnimeName);
            GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
        }
    }

    protected override void doDead()
    {
        // 死亡演出中フラグが有効ならば.
        if (m_IsDeadMotion)
        {
            // 死亡演出用にX軸方向に移動させる.
            Vector3 pos = this.transform.localPosition;
            pos.x += 1.5f;
            this.transform.localPosition = pos;
        }
    }

    protected override void doAffectIceMagic()
    {
        base.doAffectIceMagic();
        m_SpriteAnimation.Play(c_FreezeAnimeName);
    }

    // アニメーション用コールバック.
    void onStopDeadMotion()
    {
        m_IsDeadMotion = false;
    }
}
