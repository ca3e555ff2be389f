/*
 * Holds two sets of ids that overlap in value: VALUE and STR_VAL are 0 and 1, and SOUND through
 * GUARDIAN_AGREE are 0 to 6.
 */
using UnityEngine;

public class SYS_SAVE
{
	public const int VALUE                = 0;
	public const int STR_VAL              = 1;

	public const int SOUND                = 0;
	public const int BGM                  = 1;
	public const int NOTIFICATION         = 2;
	public const int TERMS                = 3;
	public const int SHOW_REGIST_CAUTION  = 4;
	public const int IS_USER_REGIST       = 5;
	public const int GUARDIAN_AGREE       = 6;
}
