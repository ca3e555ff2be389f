/*
 * Declares three account states, nested inside an otherwise empty class.
 */
using UnityEngine;





public class AccountBanData {

	public enum ACCOUNT_STATE {

        ACCOUNT_STATE_VALID,

        ACCOUNT_STATE_STOP,

        ACCOUNT_STATE_INVALID
	}
}
