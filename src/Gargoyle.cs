/*
 * Melee enemy. Entering attack holds the first attack frame, and doAttack plays the attack
 * animation with the enemy attack sound. Touching the shooterBorder layer doubles m_Force once per
 * move. On death, a drift flag moves the body right on each doDead call until the onStopDeadMotion
 * animation event clears it, and onDown drops the sprite by a fixed offset.
 */
using UnityEngine;



public class Gargoyle : Enemy
{
    protected const string c_AttackAnimeName = "GargoyleAttack";
    protected const string c_DeadAnimeName = "GargoyleDead";
    protected const string c_FreezeAnimeName = "GargoyleFreeze";

    protected const float c_DownOffsetY = -30.0f;

    protected const float c_SpeedUpRate = 2.0f;     // 高速移動倍率.


    protected bool m_IsDeadMotion = false;          // 死亡演出中フラグ.
    protected bool m_IsHighSpeed = false;

    public override void moveStart()
    {
        base.moveStart();
        // Clearing the flag lets the next shooterBorder contact speed the enemy up again.
        m_IsHighSpeed = false;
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

    protected override void OnTriggerEnter(Collider col)
    {
        // Dead or deleted enemies skip both the speed-up and the base collision handling.
        if (m_State == STATE.DEAD || m_State == STATE.DELETE)
        {
            return;
        }

        GameObject collide_obj = col.gameObject;
        // 移動速度上げ.
        if (!m_IsHighSpeed && collide_obj.layer == LayerMask.NameToLayer("shooterBorder"))
        {
            // The flag keeps repeated border contacts from multiplying force again: 3 becomes 6
            // once, not 12.
            m_Force *= c_SpeedUpRate;
            m_IsHighSpeed = true;
        }

        base.OnTriggerEnter(col);
    }

    // アニメーション用コールバック.
    void onStopDeadMotion()
    {
        m_IsDeadMotion = false;
    }

    // アニメーション用コールバック.
    void onDown()
    {
        // Y方向にオフセットをかける.
        exPlane plane = m_Sprite;
        Vector2 offset = plane.offset;
        offset.y = c_DownOffsetY;
        plane.offset = offset;

        // Commit applies the changed offset to the sprite.
        m_Sprite.Commit();
    }
}
