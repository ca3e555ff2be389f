using UnityEngine;


/***** 電話帳
*/
public class NativePlugin {
#if UNITY_ANDROID
	private static AndroidJavaClass	phoneBookInstance	= null;
	
	public static void openPhoneBookInstance() {
		if(phoneBookInstance == null) {
			phoneBookInstance = new AndroidJavaClass("jp.co.siliconstudio.addressbook.AddressBook");
		}
	}
	
	public static void closePhoneBookInstance() {
	}
	
	public static PhoneBook[] getPhoneBook() {
		PhoneBook[] phonebooks = null;
		
		if(phoneBookInstance == null) {
			return phonebooks;
		}
		
		// 全件数の取得
		int recordCnt = phoneBookInstance.CallStatic<int>("getPhoneBookRecordNum");
		if(recordCnt > 0) {
			phonebooks = new PhoneBook[recordCnt];
			for(int i = 0; i < recordCnt; i++) {
				phonebooks[i] = new PhoneBook();
			}
			
			// 名前の取得
			string[] name_all = phoneBookInstance.CallStatic<string[]>("getPhoneBookNameArray", recordCnt);
			for(int i = 0; i < recordCnt; i++) {
				phonebooks[i].setName(name_all[i]);
			}
			
			// 電話番号の取得
			string[] tel_all = phoneBookInstance.CallStatic<string[]>("getPhoneBookPhoneArray", recordCnt);
			string separator = "..";
			for(int i = 0; i < recordCnt; i++) {
				// 電話番号数取得
				int sepPoint = tel_all[i].IndexOf(separator);
				int phoneCnt = int.Parse(tel_all[i].Substring(0, sepPoint));
				tel_all[i] = tel_all[i].Remove(0, sepPoint+2);
				for(int no = 0; no < phoneCnt; no++) {
					// 電話番号取得
					sepPoint = tel_all[i].IndexOf(separator);
					string wk_tel_num = tel_all[i].Substring(0, sepPoint);
					phonebooks[i].addPhone(wk_tel_num);
					tel_all[i] = tel_all[i].Remove(0, sepPoint+2);
				}
			}
			
			// メールアドレスの取得
			string[] mail_all = phoneBookInstance.CallStatic<string[]>("getPhoneBookEMailArray", recordCnt);
			for(int i = 0; i < recordCnt; i++) {
				// meail数取得
				int sepPoint = mail_all[i].IndexOf(separator);
				int mailCnt = int.Parse(mail_all[i].Substring(0, sepPoint));
				mail_all[i] = mail_all[i].Remove(0, sepPoint+2);
				for(int no = 0; no < mailCnt; no++) {
					// meail取得
					sepPoint = mail_all[i].IndexOf(separator);
					string wk_mail = mail_all[i].Substring(0, sepPoint);
					phonebooks[i].addEMail(wk_mail);
					mail_all[i] = mail_all[i].Remove(0, sepPoint+2);
				}
			}
		}
		
		return phonebooks;
	}

#elif UNITY_IPHONE
	public static void openPhoneBookInstance() {
	}
	
	public static void closePhoneBookInstance() {
	}
	
	public static PhoneBook[] getPhoneBook() {
		PhoneBook[] phonebooks = new PhoneBook[1];
		phonebooks[0] = new PhoneBook();
		
		return phonebooks;
	}
#endif
}
