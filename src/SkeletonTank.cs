/*
 * Tank enemy that stops at a fixed screen position to prepare an attack. Once x falls below 230 it
 * snaps there, sets a 250 shoot distance, pushes back with its wheels off and plays the stopping
 * animation. It keeps retreating each play step until onFinishStoping shows the driver and enters
 * ATTACK. Knockback in ATTACK wears down that distance. Bullet hits spawn a small explosion, death
 * spawns ten with a large final one, and magic only deals damage.
 */
using UnityEngine;



public class SkeletonTank : Enemy
{
    public GameObject m_FrontWheel;     // 前輪.
    public GameObject m_BackWheel;      // 後輪.
    public GameObject m_TankDriver;     // タンク運転手(顔).

    protected const string c_AttackAnimeName = "SkeletonTankAttack";
    protected const string c_DeadAnimeName = "SkeletonTankDead";
    protected const string c_FreezeAnimeName = "SkeletonTankFreeze";
    protected const string c_StopingAnimeName = "SkeletonTankStop";
    protected const string c_UpDownAnimationName = "SkeletonTankUpDown";

    protected const string c_BombEffectPrefab = "Prefabs/SkeltonTankBomb";

    protected const int c_BombNumMax = 10;
    protected const int c_CreateHitBombNum = 1;
    protected const int c_ShotSpeed = 10;

    protected bool m_IsStoping = false;


    protected override void doBeforeWait()
    {
        base.doBeforeWait();
        m_ShootPosDistance = 0.0f;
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

        // 運転席OFF.
        m_TankDriver.SetActive(false);
        // 車輪OFF.
        m_FrontWheel.SetActive(false);
        m_BackWheel.SetActive(false);

        // 爆発エフェクト.
        createBombEffect(c_BombNumMax, true);

        m_SpriteAnimation.Play(c_DeadAnimeName);
    }

    /// <summary>
    /// While preparing, each play step pushes against its own force so the tank backs off;
    /// otherwise it checks the stopping position.
    /// </summary>
    protected override void doPlay()
    {
        // 攻撃準備中.
        if (m_IsStoping)
        {
            // 背後に戻るまで何もしない(戻っていく).
            addForce(-m_Force);
        }
        else
        {
            procHitShootBorder();
        }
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

    protected override void procHitShootBorder()
    {
        // 画面に侵入していない場合、無効.
        Vector3 pos = this.transform.localPosition;
        // At x 228 the tank is moved to exactly 230; at 230 or more nothing happens this step.
        if (pos.x < 230)
        {
            // ピッタリに移動.
            pos.x = 230f;
            // The 250 shoot distance set next is the budget doKnockBack wears down; two knockbacks
            // of 125 use it up and return true.
            this.transform.localPosition = pos;

            // 攻撃準備中フラグ.
            m_ShootPosDistance = 250;
            // のけ反る.
            addForce(-m_Force);

            // 攻撃準備中設定.
            m_IsStoping = true;

            // 車輪OFF.
            m_FrontWheel.SetActive(false);
            m_BackWheel.SetActive(false);

            // 必殺技を使うモーション発動.
            m_SpriteAnimation.Play(c_StopingAnimeName);
        }
    }

    void createBombEffect(int num, bool is_finish)
    {
        Vector3 pos = this.transform.localPosition;
        // Explosions are scattered within the sprite's half width and half height around its
        // position, raised by the half height and placed one unit nearer in z.
        float width = m_Sprite.width / 2;
        float height = m_Sprite.height / 2;
        for (int i = 0; i < num; ++i)
        {
            GameObject obj = this.ObjectManager.createGameObject(c_BombEffectPrefab);

            // ばくはつのエフェクトのアレに使うよ～.
            float offset_x = Random.Range(-width, width);
            float offset_y = Random.Range(-height, height);

            // Wait values rise by 2 per bomb. For a ten-bomb death the first nine get 0 to 16, and
            // the last gets 18 doubled to 36.
            int wait = i * 2;
            // Only the last bomb of a finishing burst is centred and enlarged to 200 by 200; a
            // single hit bomb uses is_finish false and keeps its random spot.
            if (i == num - 1 && is_finish)
            {
                offset_x = 0;
                offset_y = 0;
                
                exSprite sprite = obj.GetComponent<exSprite>();
                sprite.width = 200;
                sprite.height = 200;
                sprite.Commit();
                
                wait *= 2;
            }

            SkeltonTankBomb effect = obj.GetComponent<SkeltonTankBomb>();
            effect.setParam(pos.x + offset_x, pos.y + offset_y + height, pos.z - 1, wait);
        }
    }

    protected override void OnTriggerEnter(Collider col)
    {
        // Collisions outside PLAY and ATTACK are dropped before the base handler sees them.
        if (m_State != STATE.PLAY && m_State != STATE.ATTACK)
        {
            return;
        }

        GameObject collide_obj = col.gameObject;
        // プレイヤーの攻撃(弾).
        if (collide_obj.layer == LayerMask.NameToLayer("bullet"))
        {
            // 爆発エフェクト.
            createBombEffect(c_CreateHitBombNum, false);
        }

        base.OnTriggerEnter(col);
    }

    public override void onAffectFireMagic(FireBallBarn fire_ball)
    {
        // Fire applies only damage through addDamageFromMagics, without calling the base handler;
        // ice and wind do the same.
        if (m_State == STATE.DEAD || m_State == STATE.DELETE || m_State == STATE.NONE)
        {
            return;
        }

        // ダメージ計算.
        addDamageFromMagics(fire_ball.m_Pow);
    }

    public override void onAffectIceMagic(Ice ice)
    {
        if (m_State == STATE.DEAD || m_State == STATE.DELETE || m_State == STATE.NONE)
        {
            return;
        }

        // ダメージ計算.
        addDamageFromMagics(ice.m_Pow);
    }

    public override void onAffectWindMagic(Wind wind)
    {
        // ダメージ計算まで.
        // 吸い込むのは戻るまで待機.
        m_InBacume = false;         // こいつはバキューム変数使わないけど一応，念のため.

        // m_InBacume was already cleared above, so it ends false even when this hit is ignored.
        if (m_State == STATE.DEAD || m_State == STATE.DELETE || m_State == STATE.NONE)
        {
            return;
        }


        // ダメージ計算.
        addDamageFromMagics(wind.m_Pow);
    }

    public override void onFinishAffectWindMagic(Wind wind)
    {
        m_InBacume = false;
        // When the wind ends while the tank is in PLAY or ATTACK, the wind's power is added as
        // damage a second time.
        if (m_State == STATE.PLAY || m_State == STATE.ATTACK)
        {
            // ダメージ計算.
            addDamageFromMagics(wind.m_Pow);
        }
    }


    // アニメーション用コールバック.
    void onShotBullet()
    {
        Vector3 shot_pos = getShotPos();

        string prefab_name = GameCtrl.Instance.m_DBGameObj.getStr(m_Data.m_BulletIdx, GAME_OBJ.FNAME);
        GameObject obj = this.ObjectManager.createGameObject(prefab_name);
        BulletSkeletonHead bullet = obj.GetComponent<BulletSkeletonHead>();
        bullet.setParam(shot_pos, m_Data.m_Atk, c_ShotSpeed);

        GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
    }

    // アニメーション用コールバック.
    void onUpDownBody()
    {
        m_UnityAnimation.Play(c_UpDownAnimationName);
    }

    // アニメーション用コールバック.
    void onFinishStoping()
    {
        // 攻撃準備完了.
        m_IsStoping = false;

        // 運転席ON.
        m_TankDriver.SetActive(true);
        // 攻撃開始.
        setNextState(STATE.ATTACK);
    }

}
