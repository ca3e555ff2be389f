/// <summary>
/// Decides, for each tune-up item of the player, skill and castle menus and for each weapon,
/// whether it is LOCK, UNLOCK or OPENED, reading the current levels from the save data held by the
/// GameCtrl singleton. Each check fetches that save data on every call and keeps nothing, so the
/// answer always matches the levels at that moment. Most items pass the same three tests in order:
/// a prerequisite level below its threshold gives LOCK, the item's own level below 1 gives UNLOCK,
/// and anything else gives OPENED. An ID with no case in a switch falls through to LOCK. The four
/// methods are independent and need no call order.
/// </summary>
public class StatusUnlockManager
{
    // ブロック状態
    public enum UNLOCK_STATE
    {
        LOCK = 0,       // ロック（解除不可）
        UNLOCK = 1,     // アンロック（解除可能）
        OPENED = 2,     // 解除済み
        /// <summary>
        /// INVALID shares the value 0 with LOCK, so the two compare equal and a switch on
        /// UNLOCK_STATE cannot have a case for each; the checks below only return LOCK.
        /// </summary>
        INVALID = LOCK, // 解放条件を満たしていない（LOCKと同じ）
    }

    // 各ステータスのアンチェック
    public UNLOCK_STATE checkUnlockPlayer( PlayerTuneUpManager.PRODUCT_ID productId ) 
    {
        GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;

        switch(productId) 
        {
        case PlayerTuneUpManager.PRODUCT_ID.POWER:
        case PlayerTuneUpManager.PRODUCT_ID.SPEED:
            // 表示から開放
            return UNLOCK_STATE.OPENED;
        // The prerequisite test comes first, so with m_ShotPowLevel below 5 the result is LOCK
        // even if knock-back was already bought; power 5 with knock-back 0 gives UNLOCK, power 5
        // with knock-back 2 gives OPENED.
        case PlayerTuneUpManager.PRODUCT_ID.KNOCK_BACK:
            if(saveData.m_ShotPowLevel < 5) {
                return UNLOCK_STATE.LOCK;
            } else if(saveData.m_knockBackLevel < 1) {
                return UNLOCK_STATE.UNLOCK;
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case PlayerTuneUpManager.PRODUCT_ID.CRITICAL:
            if(saveData.m_ShotSpeedLevel < 5) {
                return UNLOCK_STATE.LOCK;
            }
            else if(saveData.m_CriticalLevel < 1) {
                return UNLOCK_STATE.UNLOCK;
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case PlayerTuneUpManager.PRODUCT_ID.MULTI_ATTACK:
            // Both knock-back and critical must reach 5; either one short keeps this LOCK, e.g.
            // knock-back 7 with critical 4.
            if(saveData.m_knockBackLevel < 5 || saveData.m_CriticalLevel < 5) {
                return UNLOCK_STATE.LOCK;
            }
            else if(saveData.m_MultiAttackLevel < 1) {
                return UNLOCK_STATE.UNLOCK;
            } else {
                return UNLOCK_STATE.OPENED;
            }
        // Last link of the chain POWER/SPEED, KNOCK_BACK/CRITICAL, MULTI_ATTACK, EXP_BONUS, where
        // each step needs level 5 in the one before it.
        case PlayerTuneUpManager.PRODUCT_ID.EXP_BONUS:
            if(saveData.m_MultiAttackLevel < 5) {
                return UNLOCK_STATE.LOCK;
            }
            else if(saveData.m_ExpIncreaseLevel < 1) {
                return UNLOCK_STATE.UNLOCK;
            } else {
                return UNLOCK_STATE.OPENED;
            }
        }

        // Any PRODUCT_ID without a case above ends here as LOCK.
        return UNLOCK_STATE.LOCK;
    }
    public UNLOCK_STATE checkUnlockSkill(SkillTuneUpManager.PRODUCT_ID productId) 
    {
        GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;

        switch(productId) 
        {
        case SkillTuneUpManager.PRODUCT_ID.MAGIC_POINT:
        case SkillTuneUpManager.PRODUCT_ID.FIRE_TYPE_A:
            // 表示から開放
            return UNLOCK_STATE.OPENED;
        // The A variants of ice and wind have no prerequisite: they are never LOCK, only UNLOCK
        // while slot 0 of their row is 0 or less, then OPENED.
        case SkillTuneUpManager.PRODUCT_ID.ICE_TYPE_A:
            if(saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_2][0] <= 0) {
                return UNLOCK_STATE.UNLOCK;
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case SkillTuneUpManager.PRODUCT_ID.WIND_TYPE_A:
            if(saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_3][0] <= 0) {
                return UNLOCK_STATE.UNLOCK;
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case SkillTuneUpManager.PRODUCT_ID.FIRE_TYPE_B:
            // m_AttackMagicLevel is indexed by magic type, then by variant slot; the A cases read
            // slot 0, the B cases slot 1 and the C cases slot 2.
            int[] fireArray = saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_1];
            // Both are needed: slot 0 at 3 or more and m_MagicLevel at 5 or more; slot 0 = 4 with
            // m_MagicLevel 4 is still LOCK.
            if(fireArray[0] < 3 || saveData.m_MagicLevel < 5) {
                return UNLOCK_STATE.LOCK; // 炎レベル3以上とマナレベル5以上
            }
            else if(fireArray[1] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case SkillTuneUpManager.PRODUCT_ID.ICE_TYPE_B:
            int[] iceArray = saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_2];
            if(iceArray[0] < 3 || saveData.m_MagicLevel < 5) {
                return UNLOCK_STATE.LOCK; // 氷レベル3以上とマナレベル5以上
            }
            else if(iceArray[1] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case SkillTuneUpManager.PRODUCT_ID.WIND_TYPE_B:
            int[] windArray = saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_3];
            if(windArray[0] < 3 || saveData.m_MagicLevel < 5) {
                return UNLOCK_STATE.LOCK; // 風レベル3以上とマナレベル5以上
            }
            else if(windArray[1] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case SkillTuneUpManager.PRODUCT_ID.FIRE_TYPE_C:
            int[] fireArray2 = saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_1];
            // The C tier needs slot 1 at 5 and m_MagicLevel at 10; a row {5, 5, 0} with
            // m_MagicLevel 10 gives UNLOCK, and {5, 5, 1} gives OPENED.
            if(fireArray2[1] < 5 || saveData.m_MagicLevel < 10) {
                return UNLOCK_STATE.LOCK; // 炎レベル(2番目)5以上とマナレベル10以上
            }
            else if(fireArray2[2] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case SkillTuneUpManager.PRODUCT_ID.ICE_TYPE_C:
            int[] iceArray2 = saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_2];
            if(iceArray2[1] < 5 || saveData.m_MagicLevel < 10) {
                return UNLOCK_STATE.LOCK; // 氷レベル5以上とマナレベル10以上
            }
            else if(iceArray2[2] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case SkillTuneUpManager.PRODUCT_ID.WIND_TYPE_C:
            int[] windArray2 = saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_3];
            if(windArray2[1] < 5 || saveData.m_MagicLevel < 10) {
                return UNLOCK_STATE.LOCK; // 風レベル5以上とマナレベル10以上
            }
            else if(windArray2[2] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case SkillTuneUpManager.PRODUCT_ID.ALL_MAGIC:
            if(saveData.m_MagicLevel < 20) {
                return UNLOCK_STATE.LOCK; // マナレベル20以上
            }
            
            // The loop indexes rows 0 to 2 directly and needs slot 2 of each row at 5 or more; a
            // single row short returns LOCK before the own-level test runs.
            for(int i=0; i<3; i++) {
                if(saveData.m_AttackMagicLevel[i][2] < 5) {
                    return UNLOCK_STATE.LOCK; // 各属性のアタックC(３つ目のエフェクト)が解放済みであるか
                }
            }

            // The own level of this item is kept in m_AllAttackMagicLevel, not in the per-type
            // array.
            if(saveData.m_AllAttackMagicLevel < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        }

        return UNLOCK_STATE.LOCK;
    }
    public UNLOCK_STATE checkUnlockCastle(CastleTuneUpManager.PRODUCT_ID productId) 
    {
        GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;

        switch(productId) 
        {
        case CastleTuneUpManager.PRODUCT_ID.WALL:
            // 最初から解放
            return UNLOCK_STATE.OPENED;
        // The tower needs the wall at level 10; m_TowerLevel then decides between UNLOCK and
        // OPENED.
        case CastleTuneUpManager.PRODUCT_ID.SNIPING_TOWER:
            if(saveData.m_WallLevel < 10) {
                return UNLOCK_STATE.LOCK; // 防壁レベル10
            }
            else if(saveData.m_TowerLevel < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case CastleTuneUpManager.PRODUCT_ID.EXPLOSIVE:
            if(saveData.m_TowerLevel < 1) {
                return UNLOCK_STATE.LOCK; // 防衛塔（スナイビング）レベル1以上
            }
            else if(saveData.m_TowerAttackLevel[(int)SkillTuneUpManager.WEAPON_CHANGE_ID.EXPLOSION - 1] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case CastleTuneUpManager.PRODUCT_ID.SHOT:
            // Same gate as EXPLOSIVE: any tower level of 1 or more lets both tower attacks reach
            // UNLOCK.
            if(saveData.m_TowerLevel < 1) {
                return UNLOCK_STATE.LOCK; // 防衛塔（スナイビング）レベル1以上
            }
            else if(saveData.m_TowerAttackLevel[(int)SkillTuneUpManager.WEAPON_CHANGE_ID.SHOT - 1] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case CastleTuneUpManager.PRODUCT_ID.TRAP:
            if(saveData.m_WallLevel < 10) {
                return UNLOCK_STATE.LOCK; // 防壁レベル10以上
            }
            else if(saveData.m_GroundTrapLevel[(int)SkillTuneUpManager.TRAP_CHANGE_ID.DAMAGE - 1] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }
        case CastleTuneUpManager.PRODUCT_ID.SLOWLY:
            // SLOWLY is gated on the DAMAGE trap slot instead of the wall, so it follows TRAP:
            // DAMAGE 5 with SLOW 0 gives UNLOCK.
            if(saveData.m_GroundTrapLevel[(int)SkillTuneUpManager.TRAP_CHANGE_ID.DAMAGE - 1] < 5) {
                return UNLOCK_STATE.LOCK; // トラップダメージレベル5以上
            }
            else if(saveData.m_GroundTrapLevel[(int)SkillTuneUpManager.TRAP_CHANGE_ID.SLOW - 1] < 1) {
                return UNLOCK_STATE.UNLOCK; // アンロック
            } else {
                return UNLOCK_STATE.OPENED;
            }

        }

        return UNLOCK_STATE.LOCK;
    }

    public UNLOCK_STATE checkUnlockWeapon(int weaponId)
    {
        // The required level is read from the arrow table at row weaponId, column OPEN_LEVEL; a
        // player level of 8 against an open level of 10 gives LOCK, while 10 passes.
        GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;

        // アンチェック
        if(saveData.m_PlayerLevel < GameCtrl.Instance.m_DBArrow.getInt(weaponId, ARROW.OPEN_LEVEL)) {
            // プレーヤーレベル以下であること
            return UNLOCK_STATE.LOCK;
        }

        // weaponId also indexes m_GetWeapon directly, so the table and this array must cover the
        // same IDs; any count of 1 or more counts as owned.
        if(saveData.m_GetWeapon[weaponId] < 1) {
            // 入手済みでない
            return UNLOCK_STATE.UNLOCK;
        }

        // 入手済みフラグが立っている
        return UNLOCK_STATE.OPENED;
    }
}
