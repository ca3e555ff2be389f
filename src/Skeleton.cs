/*
 * Enemy that turns into an invisible soul after taking enough damage and later revives. doDamage
 * builds up damage and, past a threshold, sends it to WAIT invisible and immune to knockback.
 * Entering WAIT starts a 114-step countdown and remembers ATTACK or PLAY; when the countdown ends
 * the rebirth animation plays, and its end event clears the flags and restores the remembered
 * state. proc kills the enemy if it stays invisible, dead or deleted too long.
 */
using UnityEngine;



public class Skeleton : Enemy
{
    protected const string c_AttackAnimeName = "SkeletonAttack";
    protected const string c_DeadAnimeName = "SkeletonDead";
    protected const string c_FreezeAnimeName = "SkeletonFreeze";
    protected const string c_DamagedAnimeName = "SkeletonDamaged";
    protected const string c_RebirthAnimeName = "SkeletonRebirth";

    protected const int c_DamagedCount = 114;
    protected const int c_AccumulationDamageRate = 400;
    protected const int c_InvisibleReleaseTime = 500;

    protected int m_DamagedCount = 0;
    protected STATE m_DamagedPrevState = STATE.NONE;

    protected int m_InvisibleCount = 0;

    protected override STATE proc()
    {
        STATE next = base.proc();

        // Counts consecutive steps spent invisible, dead or deleted. Any normal step resets the
        // count, so only more than 500 in a row sets the inherited isKilled flag.
        if (m_IsInvisible || m_State == STATE.DEAD || m_State == STATE.DELETE)
        {
            ++m_InvisibleCount;
        }
        else
        {
            m_InvisibleCount = 0;
        }
        if (m_InvisibleCount > c_InvisibleReleaseTime)
        {
            m_InvisibleCount = 0;
            // この瞬間、一度殺される.
            isKilled = true;
        }

        return next;
    }
    
    protected override void doBeforeWait()
    {
        base.doBeforeWait();
        // 透明状態(ダメージを受けた時)のみ、リバース処理.
        if (m_IsInvisible)
        {
            m_DamagedCount = c_DamagedCount;
            // Returns to attacking after rebirth only if an attack target existed when it turned
            // into a soul.
            m_DamagedPrevState = m_AttackTarget ? STATE.ATTACK : STATE.PLAY;
            m_SpriteAnimation.Play(c_DamagedAnimeName);
        }
    }

    protected override void doWait()
    {
        base.doWait();
        
        if (m_DamagedCount > 0)
        {
            m_DamagedCount--;
            // Starting from 114, the rebirth animation begins on the 114th doWait step.
            if (m_DamagedCount <= 0)
            {
                m_SpriteAnimation.Play(c_RebirthAnimeName);
            }
        }
    }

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
    }

    protected override void doAttack( bool now_attack )
    {
        if (now_attack)
        {
            m_SpriteAnimation.Play(c_AttackAnimeName);
            GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
        }
    }

    protected override void doDamage()
    {
        // WAIT時(消滅中)はダメージ無効.
        if(m_State == STATE.WAIT)
        {
            // Damage taken in WAIT is dropped, so the soul builds nothing toward another
            // transformation.
            return;
        }

        // The threshold is MaxHp scaled by c_AccumulationDamageRate over GameCtrl.FIXED_DECIMAL in
        // integer math; frozen or already invisible enemies keep accumulating without
        // transforming.
        m_AccumulationDamage += m_Damage;

        // 最大HP以上のダメージを受けたら.
        if (m_IsInvisible == false && m_AccumulationDamage >= (m_Data.m_MaxHp * c_AccumulationDamageRate / GameCtrl.FIXED_DECIMAL) && m_FreezeTime <= 0)
        {
            m_AccumulationDamage = 0;
            // ダメージ蓄積オーバーソウルへ変化.
            m_IsInvisible = true;                   // 透明状態.
            m_IsNoAffectKnockBack = true;           // 判定無効.
            m_KnockBack = 0;                        // ノックバック解除.
            setNextState(STATE.WAIT);               // ソウルに変身(c_InvisibleReleaseTime経過で通常状態に戻る).
        }
    }

    protected override void doAffectIceMagic()
    {
        base.doAffectIceMagic();
        m_SpriteAnimation.Play(c_FreezeAnimeName);
    }

    // アニメオーバー.
    protected override void onAttackEnd()
    {
        // Re-entering ATTACK at the end of each attack animation keeps it attacking for as long as
        // it stays in that state.
        if (m_State == STATE.ATTACK)
        {
            setNextState(STATE.ATTACK);
        }
    }
    
    // アニメーション用コールバック.
    void onStopDeadMotion()
    {
    }

    // アニメーション用コールバック.
    void onDamagedEnd()
    {
    }

    // アニメーション用コールバック.
    void onRebirthEnd()
    {
        m_IsInvisible = false;                  // 透明解除.
        m_IsNoAffectKnockBack = false;          // 判定有効.

        // With no distance left to its target, it returns to PLAY instead of ATTACK.
        if (m_TargetDistance <= 0)
        {
            m_DamagedPrevState = STATE.PLAY;
        }
        setNextState(m_DamagedPrevState);
    }

}
