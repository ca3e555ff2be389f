/*
 * Spider enemy built on Enemy's state hooks. Entering attack holds frame 0 of the attack sprite
 * animation until doAttack plays it, and each play step runs the shoot-border check. The attack
 * animation's onShotBullet event spawns a spider-line bullet. Knockback during attack eats into
 * m_ShootPosDistance instead of moving the enemy.
 */
using UnityEngine;



public class Arachne : Enemy
{
    protected const string c_AttackAnimeName = "ArachneAttack";
    protected const string c_DeadAnimeName = "ArachneDead";

    protected const string c_FreezeAnimeName = "ArachneFreeze";
    
    protected const int c_ShotSpeed = 10;

    protected override void doBeforeAttack()
    {
        base.doBeforeAttack();
        // Stopping first keeps the attack pose still on its first frame until doAttack receives
        // now_attack.
        m_SpriteAnimation.Stop();
        m_SpriteAnimation.SetFrame(c_AttackAnimeName, 0);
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
        // Returns true once the distance is used up: 30 left and a knockback of 40 gives -10 and
        // returns true. Outside ATTACK, or with no distance left, it returns false.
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

        string prefab_name = GameCtrl.Instance.m_DBGameObj.getStr(m_Data.m_BulletIdx, GAME_OBJ.FNAME);
        GameObject obj = this.ObjectManager.createGameObject(prefab_name);
        BulletSpiderLine bullet = obj.GetComponent<BulletSpiderLine>();
        bullet.setParam(shot_pos, m_Data.m_Atk, c_ShotSpeed);

        GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
    }

}
