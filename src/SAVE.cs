/// <summary>
/// VALUE is slot 0. The rest are save entry numbers 0 to 68 without gaps or repeats, making 69
/// entries. They are grouped as progress, gold and crystals, equipment, player level and
/// experience, upgrade levels 14 to 36, and WEAPON_1 to WEAPON_32.
/// </summary>
public class SAVE {
	public	const	int	VALUE	=0 ;		//　セーブデータ値
	public	const	int	STAGE_LEVEL	=0 ;
	public	const	int	TUTORIAL_NO	=1 ;
	public	const	int	PROLOGUE	=2 ;
	public	const	int	GOLD	=3 ;		
	/// <summary>
	/// Crystals are split over four separate entries, 4 to 7.
	/// </summary>
	public	const	int	CRYSTAL_FREE	=4 ;		
	public	const	int	CRYSTAL_ANDROID	=5 ;		
	public	const	int	CRYSTAL_IOS	=6 ;		
	public	const	int	CRYSTAL_OTHER	=7 ;		
	/// <summary>
	/// The equipped weapon is at 8, and the three equipped magic slots are at 9 to 11.
	/// </summary>
	public	const	int	EQUIP_WEAPON	=8 ;		
	public	const	int	EQUIP_MAGIC_1	=9 ;		
	public	const	int	EQUIP_MAGIC_2	=10 ;	
	public	const	int	EQUIP_MAGIC_3	=11 ;	
	public	const	int	LEVEL	=12 ;		
	public	const	int	EXP	=13 ;		
	public	const	int	SHOT_POW_LEVEL	=14 ;		
	public	const	int	SHOT_SPEED_LEVEL	=15 ;	
	public	const	int	SHOT_KNOCKBACK_LEVEL	=16 ;	
	public	const	int	SHOT_CRITICAL_LEVEL	=17 ;	
	public	const	int	SHOT_MULTI_LEVEL	=18 ;
	public	const	int	EXP_BONUS_LEVEL	=19 ;	
	public	const	int	MAGIC_LEVEL	=20 ;	
	public	const	int	WALL_LEVEL	=21 ;	
	public	const	int	TOWER_LEVEL	=22 ;	
	public	const	int	ALL_ATTACK_MAGIC_LEVEL	=23 ;
	/// <summary>
	/// Element levels 24 to 32 run fire, ice, wind, each as short, middle, large. An entry is
	/// therefore 24 + 3 * element + size, with both counted from 0; for example, ICE_LARGE_LEVEL is
	/// 24 + 3 + 2 = 29.
	/// </summary>
	public	const	int	FIRE_SHORT_LEVEL	=24 ;	
	public	const	int	FIRE_MIDDLE_LEVEL	=25 ;	
	public	const	int	FIRE_LARGE_LEVEL	=26 ;	
	public	const	int	ICE_SHORT_LEVEL	=27 ;	
	public	const	int	ICE_MIDDLE_LEVEL	=28 ;	
	public	const	int	ICE_LARGE_LEVEL	=29 ;	
	public	const	int	WIND_SHORT_LEVEL	=30 ;	
	public	const	int	WIND_MIDDLE_LEVEL	=31 ;	
	public	const	int	WIND_LARGE_LEVEL	=32 ;	
	public	const	int	TOWER_BLAST_LEVEL	=33 ;	
	public	const	int	TOWER_SHOTGUN_LEVEL	=34 ;	
	public	const	int	TRAP_POWER_LEVEL	=35 ;	
	public	const	int	TRAP_SLOWLY_LEVEL	=36 ;	
	/// <summary>
	/// WEAPON_n equals 36 + n. For example, WEAPON_10 is 46, and WEAPON_32 is 68, which is the last
	/// entry.
	/// </summary>
	public	const	int	WEAPON_1	=37 ;	
	public	const	int	WEAPON_2	=38 ;	
	public	const	int	WEAPON_3	=39 ;	
	public	const	int	WEAPON_4	=40 ;	
	public	const	int	WEAPON_5	=41 ;	
	public	const	int	WEAPON_6	=42 ;	
	public	const	int	WEAPON_7	=43 ;	
	public	const	int	WEAPON_8	=44 ;	
	public	const	int	WEAPON_9	=45 ;	
	public	const	int	WEAPON_10	=46 ;	
	public	const	int	WEAPON_11	=47 ;	
	public	const	int	WEAPON_12	=48 ;	
	public	const	int	WEAPON_13	=49 ;	
	public	const	int	WEAPON_14	=50 ;	
	public	const	int	WEAPON_15	=51 ;	
	public	const	int	WEAPON_16	=52 ;	
	public	const	int	WEAPON_17	=53 ;	
	public	const	int	WEAPON_18	=54 ;	
	public	const	int	WEAPON_19	=55 ;	
	public	const	int	WEAPON_20	=56 ;	
	public	const	int	WEAPON_21	=57 ;	
	public	const	int	WEAPON_22	=58 ;	
	public	const	int	WEAPON_23	=59 ;
	public	const	int	WEAPON_24	=60 ;	
	public	const	int	WEAPON_25	=61 ;	
	public	const	int	WEAPON_26	=62 ;	
	public	const	int	WEAPON_27	=63 ;	
	public	const	int	WEAPON_28	=64 ;	
	public	const	int	WEAPON_29	=65 ;	
	public	const	int	WEAPON_30	=66 ;	
	public	const	int	WEAPON_31	=67 ;	
	public	const	int	WEAPON_32	=68 ;	
}
