/*
 * Ranged enemy using Enemy's state hooks. Each play step runs the shoot-border check, and attack
 * starts on the default animation, switching to the attack animation when doAttack gets
 * now_attack. The onShotBullet animation event fires an EnemyBullet. Knockback in ATTACK consumes
 * m_ShootPosDistance, and onFallDown starts the separate Unity animation for falling.
 */
using UnityEngine;



public class DragonPuppy : Enemy
{
    protected const string c_AttackAnimeName = "DragonPuppyAttack";
    protected const string c_DeadAnimeName = "DragonPuppyDead";

    protected const string c_FreezeAnimeName = "DragonPuppyFreeze";
    
    protected const string c_FallDownAnimeName = "DragonPuppyDown";

    protected const int c_ShotSpeed = 10;

    protected override void doBeforeWait()
    {
        base.doBeforeWait();
        // Clearing the distance here means a knockback taken later does nothing until something
        // sets a positive distance again.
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
        
        // The prefab name comes from the game object table row given by m_Data.m_BulletIdx; the
        // bullet starts at getShotPos with this enemy's attack value and speed 10.
        string prefab_name = GameCtrl.Instance.m_DBGameObj.getStr(m_Data.m_BulletIdx, GAME_OBJ.FNAME);
        GameObject obj = this.ObjectManager.createGameObject(prefab_name);
        EnemyBullet bullet = obj.GetComponent<EnemyBullet>();
        bullet.setParam(shot_pos, m_Data.m_Atk, c_ShotSpeed);

        GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
    }

    // アニメーション用コールバック.
    void onFallDown()
    {
        m_UnityAnimation.Play(c_FallDownAnimeName);
    }
}
