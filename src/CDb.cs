/*
 * Holds a table read from a compact little-endian binary layout as a jagged array of rows, and can
 * write it back in the same layout. init looks first for a saved copy in a platform-specific
 * documents folder and otherwise falls back to a bundled Resources text asset. Both routes end in
 * load(byte[], int), which fills mField and mData. Each row gets one extra trailing int column
 * holding a sequential object ID assigned at load time; getData leaves that column out, so it is
 * not saved. Queries, setters, sorting and deletion all work on mData in place, up to mCount rows.
 */
using UnityEngine;
using System.Text;
using System;


//【 db構造 】
// ・ヘッダ
// ２バイト  : カラム数（符号付きshort）
// ２バイト  : レコード数（符号付きshort）
// カラム数分の１バイト : 各カラムが保持するデータの形式
//   ０ : 符号付き２バイト整数
//   １ : バイト(unsigned byte)
//   ２ : 文字列（UTF-8、ヌル終端）
//   ３ : 整数値( int )
//
// ・レコード
// 文字列以外の値をレコード順に連続して並べ、
// その後ろに全レコードの文字列をヌル終端で並べる。

//ファイルの実態
public class CDb
{
	
	//-------------
	private const string cDbFolder = "Databases/";
	private const string cFileExt = ".bytes";
	private const int DB_FIELD_SHORT = 0;
	private const int DB_FIELD_BYTE = 1;
	private const int DB_FIELD_STRING = 2;
	private const int DB_FIELD_INT = 3;
    //-------------
	
	private class DataConv{
		
		/// <summary>
		/// Parses s with int.Parse; on any exception (null, bad format, overflow) it logs the error
		/// and returns 0, so a result of 0 does not tell valid input from bad input.
		/// </summary>
		public static int stringToInt( string s ){

			try {
				return int.Parse( s );
			} catch(Exception e){
				Debug.LogError(e.ToString());
				return 0;
			}
		}
		
        /**
         * long型に変換する。
         * @パラメータ s String long型に変換する文字列。
         */
        public static long stringToLong( string s ){

			// Same contract as stringToInt, for 64-bit values.
			try {
				return long.Parse( s );
			} catch(Exception e){
				Debug.LogError(e.ToString());
				return 0;
			}
        }
		
		
        //byteからshort型へ２バイトの変換
        public  static int byteToShort( byte[] data ,int idx ){
            // Reads a little-endian signed 16-bit value. The low byte goes to bits 16–23 and the
            // high byte to bits 24–31, so the arithmetic shift right by 16 sign-extends; e.g.
            // bytes FE FF give 0xFFFE0000 >> 16 = -2.
            int n = ( data[idx++]&0xFF ) <<16;
            n |= ( data[idx++]&0xFF ) <<24;	
            return n >> 16;
        }
		
        //byteからUnsigned shortへ２バイトの変換
        public static int byteToUShort( byte[] data ,int idx ){
            // Little-endian unsigned 16-bit read in the range 0..65535; e.g. bytes FE FF give
            // 65534.
            int n = data[idx++]&0xFF;
            n |= ( data[idx++]&0xFF ) <<8;	
            return n;
        }
		
        //int型からshort型へ２バイトの変換
        public static int shortToByte( ref byte[] data , int idx , int value ){
            // Writes the low 16 bits of value little-endian at data[idx] and returns the index
            // just past them; higher bits are dropped, so 70000 is stored as 4464.
            data[idx++] = (byte)( value&0xFF );
            data[idx++] = (byte)( value>>8&0xFF );
            return idx;
        }
		
        /// <summary>
        /// Variant of the writer above that returns a fresh two-byte array.
        /// </summary>
        public static byte[] shortToByte( int value ){
            byte[] data = new byte[2];
            int idx = 0;
            data[idx++] = (byte)( value&0xFF );
            data[idx++] = (byte)( value>>8&0xFF );
            return data;
        }
		
        //byteからint型へ４バイトの変換
        public static int byteToInt( byte[] data ,int idx ){
            // Little-endian 32-bit read; e.g. bytes 01 02 00 00 give 0x0201 = 513.
            int	n = data[idx++]&0xFF;
            n |= ( data[idx++]&0xFF ) <<8;
            n |= ( data[idx++]&0xFF ) <<16;
            n |= ( data[idx++]&0xFF ) <<24;
            return n;
        }
		
        //int型からbyteへ４バイトの変換
        public static int intToByte( ref byte[] data , int idx , int value ){
            // Writes value as four little-endian bytes starting at idx and returns idx + 4.
            data[idx++] = (byte)( value&0xFF);
            data[idx++] = (byte)( value>>8&0xFF);
            data[idx++] = (byte)( value>>16&0xFF);
            data[idx++] = (byte)( value>>24&0xFF);
            return idx;
        }

        /// <summary>
        /// Variant of the writer above that returns a fresh four-byte array.
        /// </summary>
        public static byte[] intToByte( int value ){
            byte[] data = new byte[4];
            int idx = 0;

            data[idx++] = (byte)( value&0xFF);
            data[idx++] = (byte)( value>>8&0xFF);
            data[idx++] = (byte)( value>>16&0xFF);
            data[idx++] = (byte)( value>>24&0xFF);
            return data;
        }
		
	}
	//--------



	private class ByteArrayOutputStream{

		//------
		//外部的にはaddされた時点で書き込まれているという認識のようだから、
		//MemoryStream型ではMS.toByteArray()で完結した可変長ながらも固定長のbyte[]型に一気に変換しなければならんのだけれど、
		//書き込みの経過を見つつ一つずつ完成させていきたい方々には使い勝手が悪いので内部的には List<byte> で管理する
		private System.Collections.Generic.List<byte> m_buff;
		//------
		

		// コンストラグタ
		public ByteArrayOutputStream(){
			// The list is created by the first write, and close sets it back to null.
			m_buff = null;
		}

		// 復帰を許さぬ閉じ処理
		public void close(){

			//-------
			if(m_buff != null){
				m_buff.Clear();
			}
			m_buff = null;
			//-------

		}

		//バイト配列のサイズ *READ ONLY*
		public int Count{
		    get{
				return m_buff.Count;
			}
		}

		//ひとつのbyteを格納する
		public void write( byte b ){

			if(m_buff == null){
				m_buff = new System.Collections.Generic.List<byte>();
			}
			
			m_buff.Add(b);
		}


		//複数のデータをバイト配列からバイト配列に格納する
		public void write( byte[] bs , int s , int e  ){
		
			if(m_buff == null){
				m_buff = new System.Collections.Generic.List<byte>();
			}

			// Copies bs[s] up to but not including bs[e], so e is an exclusive end index.
			for(int i = s; i < e ; i++){
				m_buff.Add(bs[i]);
			}
		}


		//このByteArrayOutputStreamの現在の内容をバイト配列に作成します
		public byte[] toByteArray(){
			// Returns a copy of the bytes written so far; at least one write must have created the
			// list first.
			return m_buff.ToArray();
		}

	}
	//--------



	//ファイルとして保存するサイズ
	private int mCount;

	// Object ID
	private int mOidClm;

	// Object Identify
	private int mOID;

	//フィールドに記録されるフィールド情報を記録
	int[] mField;

	// Database本体
	private DbVal[][] mData;

	// 取り出し内容を格納する構造体
	private struct DbVal{
		/// <summary>
		/// mInt holds every numeric column value and the trailing object ID; mStr is set only for
		/// string columns and stays null elsewhere.
		/// </summary>
		public int		mInt;
		public string	mStr;
	}

	//データベースの読み込み
	public CDb( string name ){
		// Looks the table up by name, preferring a saved file over the bundled asset.
		mCount  = 0;
		mOidClm = 0;
		mOID    = 0;	
		init( name ,false);		
	}

	//データベースの読み込み
	public CDb( string name , bool is_force_load_resource ){
		mCount  = 0;
		mOidClm = 0;
		mOID    = 0;	
		init( name , is_force_load_resource );		
	}

	/// <summary>
	/// Parses an in-memory image starting at offset; with null data the instance stays empty and
	/// has no field table.
	/// </summary>
	public CDb( byte[] data , int offset ){
		mCount  = 0;
		mOidClm = 0;
		mOID    = 0;
		if( data != null ) {
			load( data , offset );
		}
	}

	/**
	 * 有効数を取得する。削除されたデータの数は含まれない。
	 * @return 有効数
	 */	
	public int count{
		get{
			return mCount;
		}
	}

	// coulumn形式：要素数をひとつの要素として数えた列数
	public int colmun{
		// Number of stored columns. It does not count the object-ID column that load appends at
		// index colmun.
		get{
			return mOidClm;
		}
	}
	
	// データベースの初期化
	public bool init( string name , bool is_force_load_resource ){

		// A null or empty name loads nothing and returns false.
		if(string.IsNullOrEmpty(name)){
			return false;
		}
		// Unless forced, a saved file named name plus .bytes in the documents folder wins; forcing
		// goes straight to the bundled asset.
		byte[] data = false == is_force_load_resource ? load( name ) : null;
		if(data == null){
			// Resources paths have no extension and are relative to a Resources folder, so this
			// loads Databases/<name> as a TextAsset whose bytes are the raw table.
			name = cDbFolder + name;
			TextAsset textasset = Resources.Load(name) as TextAsset;
			if(textasset == null){
				return false;
			}

			if( textasset.bytes == null ){
				return false;
			}
				
			load(textasset.bytes , 0);
			textasset = null;
		}else{
			load(data , 0);
			data = null;
		}
		// True means some bytes were found and handed to load.
		return true;
	}

	//解放コードは削除
	public void release(){
		// Drops both arrays but leaves mCount and mOidClm as they are; load calls this before
		// parsing.
		mField = null;
		mData = null;
	}

	//int値の取得
	public int getInt( int r , int c ){
		// The row index wraps modulo mCount, so with mCount = 3 a request for row 5 reads row 2.
		// Passing c equal to colmun reads the object ID.
		return mData[r % mCount][c].mInt;
	}

	//文字列の取得
	public string getStr( int r , int c ){
		// Wraps the row index the same way as getInt; non-string columns return null here.
		return mData[r % mCount][c].mStr;
	}

	//指定位置からの整数検索
	public int strInt( int rStart, int c , int val){
		// Scans linearly from rStart and returns the first row whose column c equals val, or -1
		// when there is none.
		for(int i = rStart ; i < mCount ; i++ ){
			if(mData[i][c].mInt == val ){
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Counts every match from rStart to the end instead of returning the first one.
	/// </summary>
	public int countInt( int rStart ,int c , int val){
		int cnt = 0;
		for(int i = rStart ; i < mCount ; i++ ){
			if(mData[i][c].mInt == val ){
				cnt++;
			}
		}
		return cnt;
	}


	//文字列検査
	public int strStr( int rStart ,int c , string str){		
		// Only string columns are searched. Null or empty entries are skipped, so searching for an
		// empty str never matches. CompareTo is culture-sensitive, not an ordinal comparison.
		if(mField[c] == DB_FIELD_STRING){						// 文字列型
			for(int i = rStart ; i < mCount ; i++ ){
				if(!string.IsNullOrEmpty(mData[i][c].mStr)){
					if(mData[i][c].mStr.CompareTo(str)==0){
						return i;
					}
				}
			}
		}
		return -1;
	}


	/// <summary>
	/// Counting counterpart of strStr, with the same skipping rules.
	/// </summary>
	public int countStr( int rStart ,int c , string str){
		int cnt = 0;
		if(mField[c] == DB_FIELD_STRING){						// 文字列型
			for(int i = rStart ; i < mCount ; i++ ){
				if(!string.IsNullOrEmpty(mData[i][c].mStr)){
					if(mData[i][c].mStr.CompareTo(str)==0){
						cnt++;
					}
				}
			}
		}
		return cnt;
	}

	//指定した値を持たない列まで走行
	public int strNotInt(int rStart ,int c , int val){
		// Returns the first row from rStart whose value differs from val. A caller can use this to
		// step past a run of equal values, for example after sorting on c.
		for(int i = rStart ; i < mCount ; i++ ){
			if(mData[i][c].mInt != val ){
				return i;
			}
		}
		return -1;
	}

	//指定した値を持たない列まで走行
	public int strNotStr(int rStart ,int c , string str){
		// Null or empty entries are skipped rather than treated as differing.
		if( mField[c] == DB_FIELD_STRING ){		// 文字列型
			for(int i = rStart ; i < mCount ; i++ ){
				if(!string.IsNullOrEmpty(mData[i][c].mStr)){
					if(mData[i][c].mStr.CompareTo(str)!=0){
						return i;
					}
				}
			}
		}
		return -1;
	}
	
	//int値の保持
	public bool setInt( int r , int c , int val){
		// The bounds check admits the object-ID column (c == colmun), because mField has colmun +
		// 1 entries. There is no type check, so any column's mInt can be set.
		if(0 <= r && r < mCount
		 &&0 <= c && c < mField.Length ){
			mData[r][c].mInt = val;
			return true;
		}	
		return false;
    }
	
	//文字列の保持
	public bool setStr( int r , int c , string str){
		// Only string columns accept a string; an out-of-range index or another column type
		// returns false and changes nothing.
		if(0 <= r && r < mCount
		 &&0 <= c && c < mField.Length
		 &&mField[c] == DB_FIELD_STRING ){
			mData[r][c].mStr = str;
			return true;
		}	
		return false;
    }


	//指定したカラムの値でソート
	public void sort( int c , int rVal ){
	
	}
	
	// ソートのサブ処理
	public void sortSub( int fIdx, int lIdx, int sCol ,int rVal){
		// lIdx arrives as an exclusive end and becomes the last index. rVal sets the direction
		// because each difference is multiplied by it: 1 sorts column sCol ascending, -1
		// descending.
		lIdx--;
		if(fIdx != lIdx){
			// The pivot is the middle row. Whole row arrays are swapped, so the object-ID column
			// moves with its row.
			DbVal[] pivot = mData[(fIdx+lIdx)/2];
			DbVal[] temp;
			int nowFIdx = fIdx;
			int nowLIdx = lIdx;
			while(true){
				// Partition step: the left index advances while its row sorts before the pivot,
				// and the right index retreats while its row sorts after it.
				while((mData[nowFIdx][sCol].mInt-pivot[sCol].mInt)*rVal<0){
					nowFIdx++;
				}
				while((mData[nowLIdx][sCol].mInt-pivot[sCol].mInt)*rVal>0){
					nowLIdx--;
				}
				if(nowFIdx >= nowLIdx){
					break;
				}
				temp = mData[nowFIdx];
				mData[nowFIdx] = mData[nowLIdx];
				mData[nowLIdx] = temp;
				nowFIdx++;
				nowLIdx--;
			}
			// After the loop both indexes step back by one, and each side recurses using the
			// exclusive-end (+1) convention.
			nowFIdx--;
			nowLIdx++;
			if(fIdx<nowFIdx){
				sortSub(fIdx, nowFIdx+1, sCol, rVal);
			}
			if(nowLIdx<lIdx){
				sortSub(nowLIdx, lIdx+1, sCol, rVal);
			}
		}
	}

	//全削除
	public void deleteAll(){
		// Drops the rows but keeps mField, so getData still writes a header with zero records.
		mData  = null;
    	mCount = 0;
	}

	//指定開始位置までnumだけ上移動
    public void deleteRecord( int rStart, int num){
		// Moves rows from rStart + num up by num and clears their old slots. E.g. with mCount 5,
		// rStart 1 and num 2, rows 3 and 4 move to 1 and 2 and mCount becomes 3. The array keeps
		// its length.
		for(int i = rStart ; i < mCount-num ; i++ ){
			mData[i]       = mData[i+num];
			mData[i + num] = null;
		}	
		mCount -= num;
	}


	//データベースの読み込みをするC#関数
   public bool load(byte[] data , int offset ){

		//-----------
		mCount  = 0;
		mOidClm = 0;
		mOID    = 0;
		//-----------

		bool ret = true;
		// Clears the previous tables before parsing. mOID restarts at 0, so object IDs run from 0
		// to count-1 in file order.
		release();

		if( data != null ) {
						
			//---------
			//１バイト目 ０度目
			int idx = offset;
			// The header holds the column count and then the record count, each a signed
			// little-endian short.
			int clm = DataConv.byteToShort( data , idx ); idx+=2;	// 有効なカラム数の取得
			int num = DataConv.byteToShort( data, idx ); idx+=2;	// 有効項目数の取得

			//---------
			// 有効項目数の保持
			mCount = num;

			//---------
			// フィールド構造を作る
			mField = new int[clm+1];
			
			//1バイトごとにフィールド情報を切り出して、構造体に。
			for(int i=0; i < clm ; i++){
				mField[i] = (data[idx] & 0xFF);
				idx++;											// フィールド種別が1byte単位で
			}
			
			//---------

			mOidClm = clm;							// 列数(0から数える場合を格納)
			// The extra slot marks the appended object-ID column as int. getData writes only
			// mField.Length - 1 columns, so this one is left out.
			mField[mOidClm] = DB_FIELD_INT;
			
			// A zero or negative record count leaves mData null and mCount 0, but the field table
			// is kept.
			if( 0 < num )
			{
				//---------
				// フィールド構造から1レコードに対して
				//各要素のバイト数を算出して、
				//総バイト数を得る
				//data配列のポインタを論理完了の位置に移動する
				int	s = 0;
				// s first sums the fixed bytes per record (string and unknown type codes add
				// nothing). Multiplying by num and adding idx gives where the string area starts.
				// E.g. columns SHORT, STRING, 3 records, offset 0: idx = 4 + 2 = 6, s = 2 * 3 + 6
				// = 12.
				for( int i=0 ; i < clm ; ++i )
				{
					switch( mField[i] )
					{
						case DB_FIELD_SHORT: s += 2; break;
						case DB_FIELD_BYTE:  s += 1; break;
						case DB_FIELD_STRING: break;
						case DB_FIELD_INT:   s += 4; break;
					}
				}

				s *= num;
				s += idx;
				
				//---
				//1次元目のレコード数分の２次元目を確保
				mData = new DbVal[num][];									//２次元レコード列

				//レコード数である1次元目ごとに
				for( int i = 0 ; i < num ; i++ )
				{
					mData[i] = new DbVal[clm+1];							//カラム数ずつ確保
				}

				//---
				//１次元目のレコード数分だけ回す
				//２次元目を1要素＝カラム数分回し、値を入れていく
				for( int i = 0 ; i < num ; i++ )
				{
					// The trailing column receives the next object ID.
					mData[i][clm].mInt  = mOID;								//次元目の2レコードを埋める

					//+++
					mOID++;													//Object ID自動加算の継続
					//+++
					
					for( int j = 0 ; j < clm ; j++ )
					{
						switch( mField[j] )
						{
							case DB_FIELD_SHORT:
								mData[i][j].mInt = DataConv.byteToShort(data , idx );//２バイトずつ取り出し１次元目レコードの２次元目カラムに格納する
								idx+=2;										//取り出したので、dataのポインタを移動させる
								break;
							case DB_FIELD_BYTE:
								mData[i][j].mInt = data[idx]&0xFF;
								idx++;
								break;
							case DB_FIELD_STRING:						//文字列型の扱い
							// Strings are read from the separate cursor s, not idx, in
							// record-then-column order. sIdx scans to the terminating zero, the
							// bytes in between are decoded as UTF-8, and s moves past the zero so
							// the next string follows. A zero at s gives an empty string.
							int sIdx;
								sIdx  = s;
								if( data[s] == 0 )
								{
									mData[i][j].mStr = string.Empty;
								}
								else
								{
									do{ sIdx++;} while( data[sIdx] != 0 );
                                    mData[i][j].mStr = System.Text.Encoding.UTF8.GetString(data, s
                                        , sIdx - s);
								}

								s = sIdx + 1;
								break;
							case DB_FIELD_INT:
								mData[i][j].mInt = DataConv.byteToInt(data , idx );
								idx+=4;
								break;
						}
					}
				}
			}
			else
			{
				mData = null;
				mCount = 0;
			}
		}
		else
		{
			ret = false;
		}
		return ret;
	}

	/// <summary>
	/// Serializes in the layout load reads: header, type codes, the fixed-size values of each
	/// record, then all strings. Returns null if anything throws.
	/// </summary>
	public byte[] getData(){
		byte[] data = null;
		ByteArrayOutputStream bos = null;
		byte[] temp = null;

		try
		{
			//--------------	
			//多分容量確保コード
			bos = new ByteArrayOutputStream();
			// One four-byte scratch buffer serves every numeric write; the short writer fills only
			// its first two bytes.
			temp = new byte[4];
			//--------------
			DataConv.shortToByte( ref temp ,0,mField.Length - 1 );
			// The column count written here excludes the object-ID column.
			bos.write( temp , 0 , 2 );
			//--------------
			DataConv.shortToByte( ref temp ,0,count );
			bos.write( temp , 0 , 2 );
			//--------------
			for(int i = 0 ; i < mField.Length - 1 ; i++)
			{
				bos.write(	(byte)( mField[i]&0xFF )	);						// フィールドのタイプ情報を書き込んで
			}
			//--------------
			 //原始型を格納
			for(int i = 0 ; i < count ; i++)								//データ数分ループ
			{
				/// 原始型のみ書き込み
				for(int j = 0 ; j < mField.Length - 1 ; j++)
				{
					switch( mField[j] )
					{
						case DB_FIELD_SHORT:
							// Values outside 16 bits are truncated here, and byte columns keep
							// only their low 8 bits.
							DataConv.shortToByte( ref temp ,0,mData[i][j].mInt );
							bos.write( temp , 0 , 2 );
							break;
						case DB_FIELD_BYTE:
							bos.write(	(byte)( mData[i][j].mInt&0xFF )	);
							break;
						case DB_FIELD_INT:
							DataConv.intToByte( ref temp ,0,mData[i][j].mInt );
							bos.write( temp , 0 , 4 );
							break;
						case DB_FIELD_STRING:
							break;
					}
				}
			}
			//--------------
			//集合体を格納
			for(int i = 0 ; i < count ; i++){
				/// 文字列まわり書き込み
				for(int j = 0 ; j < mField.Length - 1 ; j++)
				{
					if(mField[j] == DB_FIELD_STRING)
					{
						// A null string is written as just its terminator, so it loads back as an
						// empty string.
						if(mData[i][j].mStr != null)
						{
							byte[] sDataBytes = System.Text.Encoding.UTF8.GetBytes(mData[i][j].mStr);
							bos.write(sDataBytes,0,sDataBytes.Length);
						}
						bos.write((byte)0);								//文字列の終端にヌル文字
					}
				}
			}
			//--------------
			data = bos.toByteArray();
			//--------------

        }
		catch(Exception e)
		{
			Debug.LogError(e.ToString());
			data = null;
		}
		finally
		{
			// close empties the buffer after toByteArray has already taken its copy.
			if(bos != null)
			{
				try
				{
					bos.close();
				}
				catch(Exception e)
				{
					Debug.LogError(e.ToString());
				}
			}
			temp = null;
		}
		return data;
	}


	/// <summary>
	/// Writes getData's bytes to name plus .bytes in the documents folder, replacing any existing
	/// file. Returns false when serialization or the write fails.
	/// </summary>
	public bool save(string name){
		byte[] data = getData();
		bool ret = data == null ? false : true;
		string fn = name+cFileExt;
		string filePath = getPathForDocumentsFile(fn);

		//-------------
		if(ret){
			System.IO.FileStream fs = null;

			try
			{
				fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				fs.Write( data , 0 , data.Length );
				ret = true;
			}
			catch(Exception e){
				Debug.LogError(e.ToString());
				ret = false;
			}
			finally
			{
				if(fs != null){
					fs.Close();
				}
				fs = null;
			}
		}
		//--------------

		return ret;
	}

	/// <summary>
	/// Reads the whole saved file name plus .bytes from the documents folder. Returns null when the
	/// file is absent or opening it throws.
	/// </summary>
	public byte[] load(string name ){

		//--------------
		byte[] ret = null;
		string fn = name+cFileExt;
		string filePath = getPathForDocumentsFile(fn);

		//-------------
		if( System.IO.File.Exists(filePath) )
		{
		
			System.IO.FileStream fs = null;
			try
			{
				fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				ret = new byte[fs.Length];
				fs.Read( ret , 0 , (int)fs.Length );
			}
			catch(Exception e){
				Debug.LogError(e.ToString());
			}
			finally
			{
				if(fs != null){
					fs.Close();
					fs.Dispose();
				}
				fs = null;
			}
		}
		//--------------
		return ret;
	}
	
	
	//--------------
	private string getPathForDocumentsFile(string name)
	{
		// Picks a writable folder for each platform; iOS uses persistentDataPath directly.
		string path = string.Empty;

		RuntimePlatform platform = Application.platform;	
		if(platform == RuntimePlatform.IPhonePlayer)
		{
			string iPhonePath = Application.persistentDataPath;
			path = System.IO.Path.Combine(iPhonePath, name); 
		}
		else if( platform == RuntimePlatform.Android )
		{
			//Application.persistentDataPath=/data/data/[youdataurl]/files

			/// この場合 dragonLove/files がapplicationDataPathなのでここから下は dragonLove からのPathになるっぽい
			string path2 = Application.persistentDataPath;

			//修正：persistentDataPathに確実にアプリの書き込み可能フォルダを指すよう修正する
			//※修正理由：persistentPath参照が確実ではないため

			string[] split_string = path2.Split('/');
			// Rebuilds the folder under data/data/ from the last two segments of
			// persistentDataPath; e.g. a path ending in pkg/files becomes data/data/pkg/files/
			// followed by name.
			path2 = System.IO.Path.Combine( "data/data/", split_string[split_string.Length-2] );
			path2 = System.IO.Path.Combine( path2, split_string[split_string.Length-1] );
			path2 += "/";
			path = System.IO.Path.Combine(path2, name); 
		}
		else
		{
			// Other platforms use the parent folder of Application.dataPath; e.g. /project/Assets
			// becomes /project.
			string iPhonePath = Application.dataPath;
			iPhonePath = iPhonePath.Substring( 0, iPhonePath.LastIndexOf( '/' ) );
			path = System.IO.Path.Combine(iPhonePath, name); 
		}

		return path;
	}
	//--------------

}
