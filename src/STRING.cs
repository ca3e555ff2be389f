/*
 * Numbers text entries with integer constants. TEXT and TEXT_EN, 0 and 1, choose between two text
 * variants, while every other constant identifies one entry. The entry ids form blocks, for shots,
 * magic, castle defences, bow levels, screens, items, mail subjects and shared words, that follow
 * on from one another from 0 to 151 with no gap or repeat. A new id therefore fits without a clash
 * only after 151.
 */
using UnityEngine;

public class STRING
{
	/// <summary>
	/// These values equal SHOT_POW_LABEL and SHOT_POW_DESCRIPTION, so the two groups are told apart
	/// only by where they are passed, not by value.
	/// </summary>
	public const int TEXT = 0;
	public const int TEXT_EN = 1;

	/// <summary>
	/// Most features have a LABEL, DESCRIPTION and CLOSED id in that order; the shot power and shot
	/// speed pairs here have no CLOSED id, so each next feature starts two ids later.
	/// </summary>
	public const int SHOT_POW_LABEL = 0;
	public const int SHOT_POW_DESCRIPTION = 1;
	public const int SHOT_SPEED_LABEL = 2;
	public const int SHOT_SPEED_DESCRIPTION = 3;
	public const int SHOT_KNOCKBACK_LABEL = 4;
	public const int SHOT_KNOCKBACK_DESCRIPTION = 5;
	public const int SHOT_KNOCKBACK_CLOSED = 6;
	public const int SHOT_CRITICAL_LABEL = 7;
	public const int SHOT_CRITICAL_DESCRIPTION = 8;
	public const int SHOT_CRITICAL_CLOSED = 9;
	public const int SHOT_MULTI_LABEL = 10;
	public const int SHOT_MULTI__DESCRIPTION = 11;
	public const int SHOT_MULTI_CLOSED = 12;
	public const int EXP_UP_LABEL = 13;
	public const int EXP_UP_DESCRIPTION = 14;
	public const int EXP_UP_CLOSED = 15;

	/// <summary>
	/// Magic ids run from 16 to 44; the short fire, ice and wind entries have only a label and a
	/// description, while middle, large and ALL add a CLOSED id.
	/// </summary>
	public const int MAGIC_POW_LABEL = 16;
	public const int MAGIC_POW_DESCRIPTION = 17;
	public const int FIRE_SHORT_LABEL = 18;
	public const int FIRE_SHORT_DESCRIPTION = 19;
	public const int ICE_SHORT_LABEL = 20;
	public const int ICE_SHORT__DESCRIPTION = 21;
	public const int WIND_SHORT_LABEL = 22;
	public const int WIND_SHORT_DESCRIPTION = 23;
	public const int FIRE_MIDDLE_LABEL = 24;
	public const int FIRE_MIDDLE_DESCRIPTION = 25;
	public const int FIRE_MIDDLE_CLOSED = 26;
	public const int ICE_MIDDLE_LABEL = 27;
	public const int ICE_MIDDLE__DESCRIPTION = 28;
	public const int ICE_MIDDLE__CLOSED = 29;
	public const int WIND_MIDDLE_LABEL = 30;
	public const int WIND_MIDDLE_DESCRIPTION = 31;
	public const int WIND_MIDDLE_CLOSED = 32;
	public const int FIRE_LARGE_LABEL = 33;
	public const int FIRE_LARGE_DESCRIPTION = 34;
	public const int FIRE_LARGE_CLOSED = 35;
	public const int ICE_LARGE_LABEL = 36;
	public const int ICE_LARGE__DESCRIPTION = 37;
	public const int ICE_LARGE__CLOSED = 38;
	public const int WIND_LARGE_LABEL = 39;
	public const int WIND_LARGE_DESCRIPTION = 40;
	public const int WIND_LARGE_CLOSED = 41;
	public const int ALL_LABEL = 42;
	public const int ALL_DESCRIPTION = 43;
	public const int ALL_CLOSED = 44;

	/// <summary>
	/// Castle ids run from 45 to 61, and only CASTLE lacks a CLOSED id.
	/// </summary>
	public const int CASTLE_LABEL = 45;
	public const int CASTLE_DESCRIPTION = 46;
	public const int TOWER_LABEL = 47;
	public const int TOWER_DESCRIPTION = 48;
	public const int TOWER_CLOSED = 49;
	public const int TOWER_BLAST_LABEL = 50;
	public const int TOWER_BLAST_DESCRIPTION = 51;
	public const int TOWER_BLAST_CLOSED = 52;
	public const int TOWER_MULTI_LABEL = 53;
	public const int TOWER_MULTI_DESCRIPTION = 54;
	public const int TOWER_MULTI_CLOSED = 55;
	public const int TRAP_LABEL = 56;
	public const int TRAP_DESCRIPTION = 57;
	public const int TRAP_CLOSED = 58;
	public const int TRAP_SLOWLY_LABEL = 59;
	public const int TRAP_SLOWLY_DESCRIPTION = 60;
	public const int TRAP_SLOWLY_CLOSED = 61;

	/// <summary>
	/// The label for bow level n is 61 + n, so BOW_LV1_LABEL is 62 and BOW_LV32_LABEL is 93; the
	/// description ids and BOW_CLOSED come after all 32 labels, not beside each one.
	/// </summary>
	public const int BOW_LV1_LABEL = 62;
	public const int BOW_LV2_LABEL = 63;
	public const int BOW_LV3_LABEL = 64;
	public const int BOW_LV4_LABEL = 65;
	public const int BOW_LV5_LABEL = 66;
	public const int BOW_LV6_LABEL = 67;
	public const int BOW_LV7_LABEL = 68;
	public const int BOW_LV8_LABEL = 69;
	public const int BOW_LV9_LABEL = 70;
	public const int BOW_LV10_LABEL = 71;
	public const int BOW_LV11_LABEL = 72;
	public const int BOW_LV12_LABEL = 73;
	public const int BOW_LV13_LABEL = 74;
	public const int BOW_LV14_LABEL = 75;
	public const int BOW_LV15_LABEL = 76;
	public const int BOW_LV16_LABEL = 77;
	public const int BOW_LV17_LABEL = 78;
	public const int BOW_LV18_LABEL = 79;
	public const int BOW_LV19_LABEL = 80;
	public const int BOW_LV20_LABEL = 81;
	public const int BOW_LV21_LABEL = 82;
	public const int BOW_LV22_LABEL = 83;
	public const int BOW_LV23_LABEL = 84;
	public const int BOW_LV24_LABEL = 85;
	public const int BOW_LV25_LABEL = 86;
	public const int BOW_LV26_LABEL = 87;
	public const int BOW_LV27_LABEL = 88;
	public const int BOW_LV28_LABEL = 89;
	public const int BOW_LV29_LABEL = 90;
	public const int BOW_LV30_LABEL = 91;
	public const int BOW_LV31_LABEL = 92;
	public const int BOW_LV32_LABEL = 93;
	public const int BOW_ATK_DESCRIPTION = 94;
	public const int BOW_SPEED_DESCRIPTION = 95;
	public const int BOW_CRITICAL_DESCRIPTION = 96;
	public const int BOW_KNOCKBACK_DESCRIPTION = 97;
	public const int BOW_MULTI_DESCRIPTION = 98;
	public const int BOW_CLOSED = 99;

	/// <summary>
	/// Screen and dialog ids run from 100 to 125 and drop the label, description and closed pattern
	/// used above.
	/// </summary>
	public const int TITLE_NEWS_TITLE = 100;
	public const int TITLE_SERVER_CHECK_WAIT = 101;
	public const int PLEASE_TAP_SCREEN = 102;
	public const int GAME_RETIRE = 103;
	public const int RESULT_MSG_ATTACK_UP = 104;
	public const int RESULT_MSG_NEW_WEAPON = 105;
	public const int REGIST_RECOMMENDED_SHOW = 106;
	public const int REGIST_RECOMMENDED_BODY = 107;
	public const int OPTION_ANNOUNCE = 108;
	public const int OPTION_CHANGE_MAIL = 109;
	public const int OPTION_RESET_PASSWORD = 110;
	public const int OPTION_NOTFICATION = 111;
	public const int OPTION_BUTTON_CHANGE = 112;
	public const int OPTION_BUTTON_RESET = 113;
	public const int OPTION_CRYSTAL_BUY = 114;
	public const int OPTION_CRYSTAL_FREE = 115;
	public const int INQUIRY_BODY_INIT_TEXT = 116;
	public const int INQUIRY_TYPE = 117;
	public const int INQUIRY_MAIL_WORD_DATE = 118;
	public const int INQUIRY_MAIL_WORD_TYPE = 119;
	public const int INQUIRY_PULLDOWN_TITLE_DATE = 120;
	public const int INQUIRY_PULLDOWN_TITLE_TIME = 121;
	public const int INQUIRY_PULLDOWN_TITLE_TYPE = 122;
	public const int INQUIRY_SEND_MAIL_CAUTION = 123;
	public const int INQUIRY_MAIL_WORD_CAUTION = 124;
	public const int INQUIRY_IS_USER_AGENT = 125;

	/// <summary>
	/// Item ids take 126 to 128, and the two mail subject ids below take 129 and 130.
	/// </summary>
	public const int READY_ITEM_TITLE = 126;
	public const int READY_ITEM_DESCRIPTION = 127;
	public const int NO_SUPPORTED_ITEM_DESCRIPTION = 128;

	public const int USER_REGIST_MAIL_SUBJECT = 129;
	public const int ADDRESS_CHANGE_MAIL_SSBJECT = 130;

	/// <summary>
	/// Single words and request status ids run from 131 to 151, the highest id.
	/// </summary>
	public const int BETWEEN = 131;
	public const int GOLD = 132;
	public const int CRYSTAL = 133;
	public const int UNIT = 134;
	public const int YEAR = 135;
	public const int MONTH = 136;
	public const int DAY = 137;
	public const int HOUR = 138;
	public const int MINUTE = 139;
	public const int REMAINING = 140;
	public const int PERIOD_NONE = 141;
	public const int RECEIVE = 142;
	public const int RECEIVED = 143;
	public const int CLOSE = 144;
	public const int AGREE = 145;
	public const int DISAGREE = 146;
	public const int SMALL = 147;
	public const int MEDIUM = 148;
	public const int LARGE = 149;
	/// <summary>
	/// REQUEST_TIMEOUT and REQUEST_KILLED close the list, so a new id would start at 152.
	/// </summary>
	public const int REQUEST_TIMEOUT = 150;
	public const int REQUEST_KILLED = 151;
}
