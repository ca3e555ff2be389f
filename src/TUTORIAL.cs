/*
 * Defines field ids TEXT through MESSAGE, numbered 0 to 13, and a second group from STATUS_END to
 * RESULT_END_LOSE. STATUS_END is 10, the same as IS_BREAK, and the other three are 17 to 19, so
 * the groups must not be mixed.
 */
using UnityEngine;

public class TUTORIAL
{
	public const int TEXT                = 0;
	public const int TEXT_ENG            = 1;
	public const int BOX_ANCHOR_X        = 2;
	public const int BOX_ANCHOR_Y        = 3;
	public const int PORTRAIT            = 4;
	public const int IS_FORCUS           = 5;
	public const int FORCUS_X            = 6;
	public const int FORCUS_Y            = 7;
	public const int FORCUS_W            = 8;
	public const int FORCUS_H            = 9;
	public const int IS_BREAK            = 10;
	public const int WAIT                = 11;
	public const int SCENE               = 12;
	public const int MESSAGE             = 13;

	public const int STATUS_END          = 10;
	public const int GAME_END            = 17;
	public const int RESULT_END_WIN      = 18;
	public const int RESULT_END_LOSE     = 19;
}
