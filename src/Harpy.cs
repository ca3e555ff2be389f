/*
 * Ranged flying enemy. Play steps run the shoot-border check, attack starts on the default
 * animation and switches on now_attack, and onShotBullet fires a feather bullet. Knockback in
 * ATTACK only reduces m_ShootPosDistance, which is cleared on WAIT. On death it drifts right 1.5
 * units per doDead call until the onFallDown event stops the drift and plays the fall animation.
 */
using UnityEngine;



public class Harpy : Enemy
{
    protected const string c_AttackAnimeName = "HarpyAttack";
    protected const string c_DeadAnimeName = "HarpyDead";

    protected const string c_FreezeAnimeName = "HarpyFreeze";
    
    protected const string c_FallDownAnimeName = "HarpyDown";

    protected const int c_ShotSpeed = 10;

    protected bool m_IsDeadMotion = false;      // 死亡演出中フラグ.

    protected override void doBeforeWait()
    {
        base.doBeforeWait();
        // With zero distance, doKnockBack returns false until a positive distance is set again.
        m_ShootPosDistance = 0.0f;
    }

    protected override void doBeforeAttack()
    {
        base.doBeforeAttack();
        m_SpriteAnimation.PlayDefault();
    }

    protected override void doBeforeDead()
    {
        base.doBeforeDead();
        m_SpriteAnimation.Play(c_DeadAnimeName);
        m_IsDeadMotion = true;
    }

    protected override void doPlay()
    {
        procHitShootBorder();
    }

    protected override void doAttack( bool now_attack )
    {
        if (now_attack)
        {
            m_SpriteAnimation.Play(c_AttackAnimeName);
        }
    }

    protected override bool doKnockBack(float knockback_range)
    {
        bool is_end = false;
        // A distance of 20 and a knockback of 20 reaches 0 and returns true.
        if (m_State == STATE.ATTACK && m_ShootPosDistance > 0)
        {
            m_ShootPosDistance -= knockback_range;
            if (m_ShootPosDistance <= 0.0f)
            {
                is_end = true;
            }
        }

        return is_end;
    }

    protected override void doAffectIceMagic()
    {
        base.doAffectIceMagic();
        m_SpriteAnimation.Play(c_FreezeAnimeName);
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

    // アニメーション用コールバック.
    void onShotBullet()
    {
        Vector3 shot_pos = getShotPos();

        // The bullet's prefab name comes from the game object table by m_Data.m_BulletIdx; the
        // bullet starts at getShotPos with this enemy's attack value.
        string prefab_name = GameCtrl.Instance.m_DBGameObj.getStr(m_Data.m_BulletIdx, GAME_OBJ.FNAME);
        GameObject obj = this.ObjectManager.createGameObject(prefab_name);
        BulletFeather bullet = obj.GetComponent<BulletFeather>();
        bullet.setParam(shot_pos, m_Data.m_Atk, c_ShotSpeed);

        GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
    }

    // アニメーション用コールバック.
    void onFallDown()
    {
        // 落下演出中フラグオフ.
        m_IsDeadMotion = false;
        // This is a Unity animation, separate from the sprite animation that plays the dead
        // frames.
        m_UnityAnimation.Play(c_FallDownAnimeName);
    }

}
