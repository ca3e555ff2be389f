/*
 * Melee enemy. Entering attack stops the sprite animation on frame 8 of the attack animation, and
 * doAttack plays it with the enemy attack sound. On death it drifts right 1.5 units per doDead
 * call while the flag set in doBeforeDead holds.
 */
using UnityEngine;



public class Ogre : Enemy
{
    protected const string c_AttackAnimeName = "OgreAttack";
    protected const string c_DeadAnimeName = "OgreDead";
    protected const string c_FreezeAnimeName = "OgreFreeze";
    
    protected bool m_IsDeadMotion = false;      // 死亡演出中フラグ.


    protected override void doBeforeAttack()
    {
        base.doBeforeAttack();
        m_SpriteAnimation.Stop();
        // Unlike the enemies that start on frame 0, this holds a mid-attack pose until doAttack
        // plays the animation.
        m_SpriteAnimation.SetFrame(c_AttackAnimeName, 8);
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
        // Ends the death drift; the body stays where it stopped.
        m_IsDeadMotion = false;
    }
}
