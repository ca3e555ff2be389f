/// <summary>
/// Holds two unrelated runs of int constants: slot numbers 0 to 24 for player, magic, tower and
/// trap values, and LEVEL_0 to LEVEL_200, where each LEVEL_n equals n. Both runs are plain int, so
/// the compiler will not stop a slot number and a level number from being mixed; LEVEL_3 and ATK
/// are both 3. Because the values are const, they are compiled into the code that reads them, so a
/// renumbering reaches a caller only when that caller is rebuilt.
/// </summary>
public class DATA {

	// スロット定義
	public const int HP				= 0 ;	//	HP
	/// <summary>
	/// Slot numbers run from HP at 0 to TRAP_DECREASE_SPEED at 24 with no gaps or repeats. An array
	/// holding one value per slot therefore needs 25 elements, which is TRAP_DECREASE_SPEED + 1.
	/// </summary>
	public		const int	MP				= 1 ;	//	MP
	public		const int	NEXT_EXP		= 2 ;	//	NEXT_EXP
	/// <summary>
	/// ATK through EXP_BONUS take 3 to 9. Inserting a slot inside this run would shift every later
	/// number, including the magic, tower and trap slots.
	/// </summary>
	public		const int	ATK				= 3 ;	//	ATK
	public		const int	DELAY			= 4 ;	//	DELAY
	public		const int	KNOCK_BACK		= 5 ;	//	KNOCK_BACK
	public		const int	CRITICAL		= 6 ;	//	CRITICAL
	public		const int	MULTI_NUM		= 7 ;	//	MULTI_NUM
	public		const int	MULTI_ATK		= 8 ;	//	MULTI_ATK
	public		const int	EXP_BONUS		= 9 ;//	EXP_BONUS
	/// <summary>
	/// From 10 to 16, each element's attack slot is followed by its effect slot: FIRE_ATK 11 then
	/// BURN_TIME 12, ICE_ATK 13 then FREEZE_TIME 14, and WIND_ATK 15 then PUSH_RANGE 16. For all
	/// three elements, the effect slot is the attack slot plus one.
	/// </summary>
	public		const	int	MAGIC_ALL_ATK		= 10 ;	//	ATK
	public		const	int	FIRE_ATK			= 11 ;	//	ATK
	public		const	int	BURN_TIME			= 12 ;	//	BURN_TIME
	public		const	int	ICE_ATK			= 13 ;	//	ATK
	public		const	int	FREEZE_TIME		= 14 ;	//	FREEZE_TIME
	public		const	int	WIND_ATK			= 15 ;	//	ATK
	public		const	int	PUSH_RANGE		= 16 ;		//	PUSH_RANGE
	/// <summary>
	/// Tower slots fill 17 to 21 and trap slots fill 22 to 24, and each group is contiguous.
	/// </summary>
	public		const	int	TOWER_NUM			= 17 ;
	public		const	int	TOWER_SPEED		= 18 ;		//	TOWER_SPEED
	public		const	int	TOWER_ATK			= 19 ;
	public		const	int	TOWER_RANGE		= 20 ;
	public		const	int	TOWER_MULTI		= 21 ;		//	TOWER_MULTI
	public		const	int	TRAP_RANGE		= 22 ;		//	TRAP_RANGE
	public		const	int	TRAP_ATK			= 23 ;
	/// <summary>
	/// This is the last slot, so the next free slot number is 25.
	/// </summary>
	public		const	int	TRAP_DECREASE_SPEED	= 24 ;

    /// <summary>
    /// Each LEVEL_n has the value n, so LEVEL_k - LEVEL_0 is k. A level constant can therefore
    /// index a zero-based array directly; LEVEL_37 reaches element 37.
    /// </summary>
    public const int LEVEL_0 = 0;
    public const int LEVEL_1 = 1;
    public const int LEVEL_2 = 2;
    public const int LEVEL_3 = 3;
    public const int LEVEL_4 = 4;
    public const int LEVEL_5 = 5;
    public const int LEVEL_6 = 6;
    public const int LEVEL_7 = 7;
    public const int LEVEL_8 = 8;
    public const int LEVEL_9 = 9;
    public const int LEVEL_10 = 10;
    public const int LEVEL_11 = 11;
    public const int LEVEL_12 = 12;
    public const int LEVEL_13 = 13;
    public const int LEVEL_14 = 14;
    public const int LEVEL_15 = 15;
    public const int LEVEL_16 = 16;
    public const int LEVEL_17 = 17;
    public const int LEVEL_18 = 18;
    public const int LEVEL_19 = 19;
    public const int LEVEL_20 = 20;
    public const int LEVEL_21 = 21;
    public const int LEVEL_22 = 22;
    public const int LEVEL_23 = 23;
    public const int LEVEL_24 = 24;
    /// <summary>
    /// LEVEL_0 to LEVEL_24 share their numbers with the 25 slot constants above. LEVEL_25 is the
    /// first level value that no slot also uses.
    /// </summary>
    public const int LEVEL_25 = 25;
    public const int LEVEL_26 = 26;
    public const int LEVEL_27 = 27;
    public const int LEVEL_28 = 28;
    public const int LEVEL_29 = 29;
    public const int LEVEL_30 = 30;
    public const int LEVEL_31 = 31;
    public const int LEVEL_32 = 32;
    public const int LEVEL_33 = 33;
    public const int LEVEL_34 = 34;
    public const int LEVEL_35 = 35;
    public const int LEVEL_36 = 36;
    public const int LEVEL_37 = 37;
    public const int LEVEL_38 = 38;
    public const int LEVEL_39 = 39;
    public const int LEVEL_40 = 40;
    public const int LEVEL_41 = 41;
    public const int LEVEL_42 = 42;
    public const int LEVEL_43 = 43;
    public const int LEVEL_44 = 44;
    public const int LEVEL_45 = 45;
    public const int LEVEL_46 = 46;
    public const int LEVEL_47 = 47;
    public const int LEVEL_48 = 48;
    public const int LEVEL_49 = 49;
    /// <summary>
    /// LEVEL_50 is 50. A table indexed by level needs at least 51 entries to reach it, because
    /// LEVEL_0 is counted too.
    /// </summary>
    public const int LEVEL_50 = 50;
    public const int LEVEL_51 = 51;
    public const int LEVEL_52 = 52;
    public const int LEVEL_53 = 53;
    public const int LEVEL_54 = 54;
    public const int LEVEL_55 = 55;
    public const int LEVEL_56 = 56;
    public const int LEVEL_57 = 57;
    public const int LEVEL_58 = 58;
    public const int LEVEL_59 = 59;
    public const int LEVEL_60 = 60;
    public const int LEVEL_61 = 61;
    public const int LEVEL_62 = 62;
    public const int LEVEL_63 = 63;
    public const int LEVEL_64 = 64;
    public const int LEVEL_65 = 65;
    public const int LEVEL_66 = 66;
    public const int LEVEL_67 = 67;
    public const int LEVEL_68 = 68;
    public const int LEVEL_69 = 69;
    public const int LEVEL_70 = 70;
    public const int LEVEL_71 = 71;
    public const int LEVEL_72 = 72;
    public const int LEVEL_73 = 73;
    public const int LEVEL_74 = 74;
    public const int LEVEL_75 = 75;
    public const int LEVEL_76 = 76;
    public const int LEVEL_77 = 77;
    public const int LEVEL_78 = 78;
    public const int LEVEL_79 = 79;
    public const int LEVEL_80 = 80;
    public const int LEVEL_81 = 81;
    public const int LEVEL_82 = 82;
    public const int LEVEL_83 = 83;
    public const int LEVEL_84 = 84;
    public const int LEVEL_85 = 85;
    public const int LEVEL_86 = 86;
    public const int LEVEL_87 = 87;
    public const int LEVEL_88 = 88;
    public const int LEVEL_89 = 89;
    public const int LEVEL_90 = 90;
    public const int LEVEL_91 = 91;
    public const int LEVEL_92 = 92;
    public const int LEVEL_93 = 93;
    public const int LEVEL_94 = 94;
    public const int LEVEL_95 = 95;
    public const int LEVEL_96 = 96;
    public const int LEVEL_97 = 97;
    public const int LEVEL_98 = 98;
    public const int LEVEL_99 = 99;
    /// <summary>
    /// LEVEL_100 is 100, which is exactly half of LEVEL_200. The run keeps stepping by one with no
    /// gaps.
    /// </summary>
    public const int LEVEL_100 = 100;
    public const int LEVEL_101 = 101;
    public const int LEVEL_102 = 102;
    public const int LEVEL_103 = 103;
    public const int LEVEL_104 = 104;
    public const int LEVEL_105 = 105;
    public const int LEVEL_106 = 106;
    public const int LEVEL_107 = 107;
    public const int LEVEL_108 = 108;
    public const int LEVEL_109 = 109;
    public const int LEVEL_110 = 110;
    public const int LEVEL_111 = 111;
    public const int LEVEL_112 = 112;
    public const int LEVEL_113 = 113;
    public const int LEVEL_114 = 114;
    public const int LEVEL_115 = 115;
    public const int LEVEL_116 = 116;
    public const int LEVEL_117 = 117;
    public const int LEVEL_118 = 118;
    public const int LEVEL_119 = 119;
    public const int LEVEL_120 = 120;
    public const int LEVEL_121 = 121;
    public const int LEVEL_122 = 122;
    public const int LEVEL_123 = 123;
    public const int LEVEL_124 = 124;
    public const int LEVEL_125 = 125;
    public const int LEVEL_126 = 126;
    public const int LEVEL_127 = 127;
    public const int LEVEL_128 = 128;
    public const int LEVEL_129 = 129;
    public const int LEVEL_130 = 130;
    public const int LEVEL_131 = 131;
    public const int LEVEL_132 = 132;
    public const int LEVEL_133 = 133;
    public const int LEVEL_134 = 134;
    public const int LEVEL_135 = 135;
    public const int LEVEL_136 = 136;
    public const int LEVEL_137 = 137;
    public const int LEVEL_138 = 138;
    public const int LEVEL_139 = 139;
    public const int LEVEL_140 = 140;
    public const int LEVEL_141 = 141;
    public const int LEVEL_142 = 142;
    public const int LEVEL_143 = 143;
    public const int LEVEL_144 = 144;
    public const int LEVEL_145 = 145;
    public const int LEVEL_146 = 146;
    public const int LEVEL_147 = 147;
    public const int LEVEL_148 = 148;
    public const int LEVEL_149 = 149;
    public const int LEVEL_150 = 150;
    public const int LEVEL_151 = 151;
    public const int LEVEL_152 = 152;
    public const int LEVEL_153 = 153;
    public const int LEVEL_154 = 154;
    public const int LEVEL_155 = 155;
    public const int LEVEL_156 = 156;
    public const int LEVEL_157 = 157;
    public const int LEVEL_158 = 158;
    public const int LEVEL_159 = 159;
    public const int LEVEL_160 = 160;
    public const int LEVEL_161 = 161;
    public const int LEVEL_162 = 162;
    public const int LEVEL_163 = 163;
    public const int LEVEL_164 = 164;
    public const int LEVEL_165 = 165;
    public const int LEVEL_166 = 166;
    public const int LEVEL_167 = 167;
    public const int LEVEL_168 = 168;
    public const int LEVEL_169 = 169;
    public const int LEVEL_170 = 170;
    public const int LEVEL_171 = 171;
    public const int LEVEL_172 = 172;
    public const int LEVEL_173 = 173;
    public const int LEVEL_174 = 174;
    public const int LEVEL_175 = 175;
    public const int LEVEL_176 = 176;
    public const int LEVEL_177 = 177;
    public const int LEVEL_178 = 178;
    public const int LEVEL_179 = 179;
    public const int LEVEL_180 = 180;
    public const int LEVEL_181 = 181;
    public const int LEVEL_182 = 182;
    public const int LEVEL_183 = 183;
    public const int LEVEL_184 = 184;
    public const int LEVEL_185 = 185;
    public const int LEVEL_186 = 186;
    public const int LEVEL_187 = 187;
    public const int LEVEL_188 = 188;
    public const int LEVEL_189 = 189;
    public const int LEVEL_190 = 190;
    public const int LEVEL_191 = 191;
    public const int LEVEL_192 = 192;
    public const int LEVEL_193 = 193;
    public const int LEVEL_194 = 194;
    public const int LEVEL_195 = 195;
    public const int LEVEL_196 = 196;
    public const int LEVEL_197 = 197;
    public const int LEVEL_198 = 198;
    public const int LEVEL_199 = 199;
    /// <summary>
    /// This is the highest named level, making 201 level constants in all. A level above 200 has no
    /// constant and would need a literal or a new entry.
    /// </summary>
    public const int LEVEL_200 = 200;

}
