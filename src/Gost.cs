/*
 * Ranged enemy. Play steps run the shoot-border check, attack starts on the default animation and
 * switches to the attack animation on now_attack, and onShotBullet fires an EnemyBullet at speed
 * 10. Knockback during ATTACK only consumes m_ShootPosDistance, which is cleared on entering WAIT.
 * Paired animation events start and end a blink that makes it invisible and immune to knockback.
 */
using UnityEngine;



public class Gost : Enemy
{
    protected const string c_AttackAnimeName = "GostAttack";
    protected const string c_DeadAnimeName = "GostDead";
    protected const string c_FreezeAnimeName = "GostFreeze";

    protected const int c_ShotSpeed = 10;

    protected override void doBeforeWait()
    {
        base.doBeforeWait();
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
        if (m_State == STATE.ATTACK && m_ShootPosDistance > 0)
        {
            // With 10 remaining, a knockback of 15 gives -5 and the method returns true.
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

    // アニメーション用コールバック.
    void onShotBullet()
    {
        Vector3 shot_pos = getShotPos();

        // The bullet prefab name is read from the game object table by m_Data.m_BulletIdx.
        string prefab_name = GameCtrl.Instance.m_DBGameObj.getStr(m_Data.m_BulletIdx, GAME_OBJ.FNAME);
        GameObject obj = this.ObjectManager.createGameObject(prefab_name);
        EnemyBullet bullet = obj.GetComponent<EnemyBullet>();
        bullet.setParam(shot_pos, m_Data.m_Atk, c_ShotSpeed);

        GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
    }

    // アニメーション用コールバック.
    void onStartBlink()
    {
        m_IsInvisible = true;                   // 透明状態.
        m_IsNoAffectKnockBack = true;           // ノックバック無効.
        // The blink runs on the Unity animation, apart from the sprite animation; both flags stay
        // set until onEndBlink is called.
        m_UnityAnimation.Play("Blink");
    }

    // アニメーション用コールバック.
    void onEndBlink()
    {
        m_IsInvisible = false;                  // 透明解除.
        m_IsNoAffectKnockBack = false;          // ノックバック受付.
    }

}
