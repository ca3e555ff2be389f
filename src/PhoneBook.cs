/*
 * Holds one contact: a name and any number of phone numbers and email addresses, kept as strings
 * in the order they were added. getPhone and getEMail copy the lists into new arrays, so changing
 * a returned array does not alter the contact. outputDebugLog fetches every contact from
 * NativePlugin.getPhoneBook and writes each name, number and address to the Unity log, or a single
 * no-data line when that call returns null.
 */
using System.Collections;
using UnityEngine;

public class PhoneBook {
	private string 				name;		/** 氏名 */
	private ArrayList			phone;		/** 電話番号 */
	private ArrayList			email;		/** メールアドレス */
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PhoneBook(){
		this.name 	= string.Empty;
		this.phone 	= new ArrayList();
		this.email	= new ArrayList();
	}
	
	/// <summary>
	/// 氏名を設定する
	/// </summary>
	/// <param name='in_name'>
	/// 設定する氏名
	/// </param>
	public void setName( string in_name ){
		this.name = in_name;
	}
	
	/// <summary>
	/// 氏名を取得する
	/// </summary>
	/// <returns>
	/// 取得した氏名
	/// </returns>
	public string getName(){
		return( this.name );
	}
	
	/// <summary>
	/// 電話番号を追加する
	/// </summary>
	/// <param name='in_phone'>
	/// 追加する電話番号
	/// </param>
	public void addPhone( string in_phone ){
		this.phone.Add( in_phone );
	}
	
	/// <summary>
	/// 電話番号を取得する
	/// </summary>
	/// <returns>
	/// 取得した電話番号(配列)
	/// </returns>
	public string[] getPhone(){
		// ToArray(typeof(string)) builds a new array on each call, and the cast always matches
		// because addPhone accepts only strings.
		return((string[])this.phone.ToArray( typeof( string ) ) );
	}
	
	/// <summary>
	/// メールアドレスを追加する
	/// </summary>
	/// <param name='in_email'>
	/// 追加するメールアドレス
	/// </param>
	public void addEMail( string in_email ){
		this.email.Add( in_email );
	}
	
	/// <summary>
	/// メールアドレスを取得する
	/// </summary>
	/// <returns>
	/// 取得したメールアドレス(配列)
	/// </returns>
	public string[] getEMail(){
		return((string[])this.email.ToArray( typeof( string ) ) );
	}
	
	
	
	
	
	/// <summary>
	/// 電話帳の情報をデバッグログに出力する
	/// </summary>
	public static void outputDebugLog(){
	
		PhoneBook[] temp = NativePlugin.getPhoneBook();
			  
		if( temp != null ){
			
			UnityEngine.Debug.Log("UnityDebug_========================================");
			UnityEngine.Debug.Log("UnityDebug_PhoneBook_Start!");
			UnityEngine.Debug.Log("UnityDebug_========================================");
			
			UnityEngine.Debug.Log("UnityDebug_PhoneBook_RecordNum:" + temp.Length);
			UnityEngine.Debug.Log("UnityDebug_========================================");
		
			for( int i=0; i<temp.Length; i++ ){
				
				
				UnityEngine.Debug.Log("UnityDebug_PhoneBook_RecordNo:" + i);
				UnityEngine.Debug.Log("UnityDebug_PhoneBook_Name:" + temp[i].getName() );
				
				// A record may hold no numbers or addresses, and then only its index and name
				// lines are logged.
				for( int j=0; j<temp[i].getPhone().Length; j++ ){
					UnityEngine.Debug.Log("UnityDebug_PhoneBook_Phone:" + temp[i].getPhone()[j]);
				}
				
				for( int j=0; j<temp[i].getEMail().Length; j++ ){
					UnityEngine.Debug.Log("UnityDebug_PhoneBook_EMail:" + temp[i].getEMail()[j]);
				}
				
				UnityEngine.Debug.Log("UnityDebug_========================================");
			}
			
			UnityEngine.Debug.Log("UnityDebug_PhoneBook_End!");
			UnityEngine.Debug.Log("UnityDebug_========================================");
			
		}else{
			UnityEngine.Debug.Log("UnityDebug_PhoneBook_Data_None!");
		}
	}
}
