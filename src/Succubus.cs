/*
 * Ranged enemy. Play steps run the shoot-border check, attack starts on the default animation and
 * switches on now_attack, and onShotBullet fires a heart bullet at speed 10. Knockback in ATTACK
 * only reduces m_ShootPosDistance, which is cleared on WAIT. Death raises the sprite offset to 40,
 * and two animation events scatter smoke and bats around the body using half the sprite size plus
 * that 40.
 */
using UnityEngine;



public class Succubus : Enemy
{
    protected const string c_AttackAnimeName = "SuccubusAttack";
    protected const string c_DeadAnimeName = "SuccubusDead";

    protected const string c_FreezeAnimeName = "SuccubusFreeze";
    
    protected const string c_SmokePrefabName = "Prefabs/SuccubusSmoke";
    protected const string c_BatPrefabName = "Prefabs/SuccubusBat";

    protected const int c_SmokeNumMax = 5;
    protected const int c_BatNumMax = 4;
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

        // 座標修正(死亡時のみ Y軸オフセット 40にしておく.
        Vector2 offset = m_Sprite.offset;
        offset.y = 40f;
        m_Sprite.offset = offset;
        // Commit makes the new offset take effect on the sprite.
        m_Sprite.Commit();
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
        // With 8 remaining, a knockback of 3 leaves 5 and the method returns false.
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

    private Vector2 getWidthAndHeight()
    {
        Vector2 width_height = Vector2.zero;
        width_height.x = GetComponent<exSprite>().width / 2;
        // The extra 40 matches the death offset so effects centre on the shifted body; a 100 by
        // 160 sprite gives 50 and 120.
        width_height.y = GetComponent<exSprite>().height / 2 + 40;
        return width_height;
    }


    // アニメーション用コールバック.
    void onShotBullet()
    {
        Vector3 shot_pos = getShotPos();

        string prefab_name = GameCtrl.Instance.m_DBGameObj.getStr(m_Data.m_BulletIdx, GAME_OBJ.FNAME);
        GameObject obj = this.ObjectManager.createGameObject(prefab_name);
        BulletHeart bullet = obj.GetComponent<BulletHeart>();
        bullet.setParam(shot_pos, m_Data.m_Atk, c_ShotSpeed);

        GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
    }

    // アニメーション用コールバック.
    void onShowSmoke()
    {
        Vector2 sprite_width_height = getWidthAndHeight();
  
        float width = sprite_width_height.x;
        float height = sprite_width_height.y;
        Vector3 pos = this.transform.localPosition;
        for (int i = 0; i < c_SmokeNumMax; ++i)
        {
            // ばくはつのエフェクトのアレに使うよ～.
            float offset_x = Random.Range(-width, width);
            float offset_y = Random.Range(-height, height);
            // The five puffs get waits 0, 5, 10, 15 and 20. Each is placed within the half width
            // sideways and the padded half height vertically, then lifted by that height.
            int wait = i * 5;

            GameObject obj = this.ObjectManager.createGameObject(c_SmokePrefabName);
            SuccubsSmoke effect = obj.GetComponent<SuccubsSmoke>();
            effect.setParam(pos.x + offset_x, pos.y + offset_y + height, pos.z - 1, wait);
        }
    }

    // アニメーション用コールバック.
    void onShowBat()
    {
        Vector2 sprite_width_height = getWidthAndHeight();

        float height = sprite_width_height.y;
        Vector3 pos = this.transform.localPosition;
        for (int i = 0; i < c_BatNumMax; ++i)
        {
            // The four bats get waits 0, 2, 4 and 6 with only a 5-unit jitter, so they leave from
            // near one point.
            int wait = i * 2;

            // ばくはつのエフェクトのアレに使うよ～.
            float offset_x = Random.Range(-5.0f, 5.0f);
            float offset_y = Random.Range(-5.0f, 5.0f);

            GameObject obj = this.ObjectManager.createGameObject(c_BatPrefabName);
            SuccubusBat bat = obj.GetComponent<SuccubusBat>();
            // Each bat sits one unit further forward in z, from pos.z - 1 to pos.z - 4. The last
            // argument alternates true, false, true, false by index parity.
            bat.setParam(pos.x + offset_x, pos.y + offset_y + height, pos.z - (1+i), wait, ((i%2)==0) );
        }
    }
}
