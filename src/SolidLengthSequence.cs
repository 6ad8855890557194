/*
 * Reads and writes fixed-length records held in a ROM byte array, where each record field is a
 * bit-masked value at a byte offset inside the record. SolidLengthSequence resolves the table's
 * start through Standard.GetAddress1 or GetAddress2, then reads and writes fields with
 * Standard.BitLoad and BitSave. It can also shift records to insert a blank one or remove one
 * while keeping the record count fixed. ParamSequence bundles the constructor arguments.
 * GroundObjectSequence adds floor grouping read from an index block, X/Y fields, and renumbering
 * of a field that stores record indices. PasteGroundObject holds a copied set of field values.
 */
using System;
using System.Windows.Forms;

namespace DQ4_MAP
{   
    public class SolidLengthSequence
    {
    	/// <summary>
    	/// Stays 0 when no index block is used; otherwise it is the first byte at add_Index, which
    	/// GroundObjectSequence treats as format 1 or as any other format.
    	/// </summary>
    	private int type;		// フォーマットの格納ID
    	private int length;		// パラメータ配列1個のバイト長
		/// <summary>
		/// The ref_ fields are ROM positions holding pointers, and the add_ fields are the offsets
		/// those pointers resolve to.
		/// </summary>
		private int ref_Index;	// リファレンスインデックスの場所
		private int add_Index;
		private int ref_Data;	// リファレンスデータの場所
		private int add_Data;
		/// <summary>
		/// Number of record slots in the table. AddBytes and DelBytes move data only within these
		/// slots and never grow the table.
		/// </summary>
		protected int total;		// パラメータの要素数
		/// <summary>
		/// Byte offset of each field inside a record; indexed by field number, alongside bit_Flt.
		/// </summary>
		private int[] bit_Ind;	// ビットチェック起点
		/// <summary>
		/// Mask for each field, up to 24 bits wide; its lowest set bit gives the shift applied when
		/// reading and writing.
		/// </summary>
		private int[] bit_Flt;	// ビット初期値
		private string name_Object;	// オブジェクト名称
		private string[] name_Param;// タイトル部の名称
		private string name_Show;	// 編集画面の上部の名称
		
		// ゲッター用関数
		public int Bit_Ind(int paramID) { return bit_Ind[paramID]; }
		public int Bit_Flt(int paramID) { return bit_Flt[paramID]; }

		public SolidLengthSequence() { }
		/// <summary>
		/// add_Index is resolved, and type read from it, only when use_Index is set. Without it the
		/// index stays 0 and type is 0.
		/// </summary>
		public SolidLengthSequence(ParamSequence param)
		{
			length = param.length;
			ref_Index = param.ref_Index;
			if (param.use_Index) add_Index = Standard.GetAddress1(param.rom, ref_Index);
			ref_Data = param.ref_Data;
			add_Data = Standard.GetAddress1(param.rom, ref_Data);
			total = param.total;
			type = (param.use_Index == false)?0:param.rom[add_Index];
			bit_Ind = param.bit_Ind;
			bit_Flt = param.bit_Flt;
			name_Param = param.name_Param;
			name_Object = param.name_Object;
			name_Show = param.name_Show;
		}
		/// <summary>
		/// The data pointer's low and high 16-bit halves are read from two separate positions.
		/// Field layout and names are left unset.
		/// </summary>
		public SolidLengthSequence(bool use_Index, byte[] rom, int ref_Index, int ref_Data_1, int ref_Data_2, int length, int total) 
		{
			this.length = length;
			this.ref_Index = ref_Index;
			if (use_Index) this.add_Index = Standard.GetAddress1(rom, ref_Index);
			add_Data = Standard.GetAddress2(rom, ref_Data_1, ref_Data_2);
			this.type = (use_Index == false)?0:rom[this.add_Index];
			this.total = total;
		}
		/// <summary>
		/// Builds a table with no index block, so type is always 0 here.
		/// </summary>
		public SolidLengthSequence(byte[] rom, int length, int ref_Data, int total, int[] bit_Ind, int[] bit_Flt, string[] name_Param, string name_Object, string name_Show) 
		{
			this.length = length;
			this.add_Data = Standard.GetAddress1(rom, ref_Data);
			this.type = 0;
			this.total = total;
			this.bit_Ind = bit_Ind;
			this.bit_Flt = bit_Flt;
			this.name_Param = name_Param;
			this.name_Object = name_Object;
			this.name_Show = name_Show;
		}
		
		// オペレーション
		public int GetParam(byte[] rom, int id, int index)
		{
			// Field address is the table start plus the record offset plus the field's byte
			// offset. With length 8, id 3 and bit_Ind 2, the read starts at add_Data + 26.
			return Standard.BitLoad(rom, add_Data + id * length + Bit_Ind(index), Bit_Flt(index));
		}
		public int[] GetAllParam(byte[] rom, int id)
		{
			// One entry per field, since Num_Param is the length of bit_Ind.
			int[] ret = new int[Num_Param()];
			for (int i=0; i<ret.Length; i++) {
				ret[i] = GetParam(rom, id, i);
			}
			return ret;
		}
		
		// アクセサ
		public int Type() { return type; }
		public int Length() { return length; }
		public int Add_Index() { return add_Index; }
		public int Add_Data
		{
			set{ add_Data = value; }
			get{ return add_Data; }
		}
		public int Ref_Data {
			get {return ref_Data;}
		}
		public int Num_Param() { return bit_Ind.Length; }
		public string[] Name_Param() { return name_Param; }
		public string Name_Object {
			get {return name_Object;}
		}
		public string Name_Show() { return name_Show; }
		public int GetAddress(int id)
		{
			return add_Data + length * id;
		}
		/// <summary>
		/// Counts the set bits in the low 24 bits of each mask, giving each field's width. A mask
		/// of 0x0FF0 gives 8.
		/// </summary>
		public int[] Bit_Len()
		{
			int[] ret = new int[bit_Flt.Length];
			for (int i=0; i<ret.Length; i++) {
				int a = bit_Flt[i];
				for (int j=0; j<24; j++) {
					if ((a & 1) != 0) ret[i]++;
					a >>= 1;
				}
			}
			return ret;
		}
		
		// パラメータの設定パートアクター
		public void SetParam(int val, byte[] rom, int id, int index) 
		{ 
			Standard.BitSave(val, rom, add_Data + id * length + Bit_Ind(index), Bit_Flt(index));
		}
		public void SetAllParam(int[] param, byte[] rom, int id)
		{
			// Extra input values are ignored, and missing ones leave the remaining fields
			// untouched.
			int c = Math.Min(param.Length, Num_Param());
			for (int i=0; i<c; i++) SetParam(param[i], rom, id, i);
		}
		/// <summary>
		/// Records id..total-2 move back one slot, so the last record's contents are lost, and slot
		/// id is zero-filled.
		/// </summary>
		public void AddBytes(byte[] rom, int id)
		{
			// id以降のデータを1つ後ろへ
			Array.Copy(rom, add_Data + id * length, rom, add_Data + (id + 1) * length, length * (total - id - 1));
			// id番目のデータを0で埋める
			Array.Copy(new byte[length], 0, rom, add_Data + id * length, length);
		}
		/// <summary>
		/// Records id+1..total-1 move forward one slot, and the freed last slot is zero-filled.
		/// </summary>
		public void DelBytes(byte[] rom, int id)
		{
			// id以降のデータを1つ前へ
			Array.Copy(rom, add_Data + (id + 1) * length, rom, add_Data + id * length, length * (total - id - 1));
			// 最後のデータを0で埋める
			Array.Copy(new byte[length], 0, rom, add_Data + (total - 1) * length, length);
		}
    }

	// SolidLengthSequenceを初期化する変数
	public class ParamSequence
	{
		public bool use_Index;	// true:インデックスフォーマットを使う（相対アドレスの記述したインデックスを使用）
		public byte[] rom;		// ROMデータ
		public int length;		// パラメータ長さ
		public int ref_Index;	// インデックスを決めるアドレス
		public int ref_Data; 	// テーブルデータを決めるアドレス
		public int total;		// パラメータ数
		public int[] bit_Ind;	// パラメータビットを読み始める開始番地
		public int[] bit_Flt; 	// パラメータビットの数値形成を示すフィルタ
		public string[] name_Param;	// パラメータ群のタイトル名
		public string name_Object;	// オブジェクト名
		public string name_Show; 		// 表示上のオブジェクト名
		
		/// <summary>
		/// Stores every argument as given; arrays are kept by reference.
		/// </summary>
		public ParamSequence(bool use_Index, byte[] rom, int length, int ref_Index, int ref_Data, int total, int[] bit_Ind, int[] bit_Flt, string[] name_Param, string name_Object, string name_Show)
		{
			this.use_Index = use_Index;
			this.rom = rom;
			this.length = length;
			this.ref_Index = ref_Index;
			this.ref_Data = ref_Data;
			this.total = total;
			this.bit_Ind = bit_Ind;
			this.bit_Flt = bit_Flt;
			this.name_Param = name_Param;
			this.name_Object = name_Object;
			this.name_Show = name_Show;
		}
	}
	
	// グラフィックインデックス込みのオブジェクト
	public class GroundObjectSequence : SolidLengthSequence
	{
		/// <summary>
		/// Field numbers within a record. A negative x_Index or y_Index makes X or Y return -1.
		/// </summary>
		private int graphic_Index;
		private int x_Index;
		private int y_Index;
		/// <summary>
		/// Field whose value is a record index; when records are inserted or removed, it is
		/// renumbered in every record.
		/// </summary>
		private int eachother_Index;
		public GroundObjectSequence(ParamSequence param, int graphic_Index, int x_Index, int y_Index, int eachother_Index) : base(param)
		{
			this.graphic_Index = graphic_Index;
			this.x_Index = x_Index;
			this.y_Index = y_Index;
			this.eachother_Index = eachother_Index;
		}
		
		// アクセサ
		public int Graphic_Index() { return graphic_Index; }
		public int XIndex() { return x_Index; }
		public int YIndex() { return y_Index; }
		public int X(byte[] rom, int id) { if (x_Index >= 0) return GetParam(rom, id, XIndex()); else return -1; }
		public int Y(byte[] rom, int id) { if (y_Index >= 0) return GetParam(rom, id, YIndex()); else return -1; }
		
		// フロア区切りがある場合の制御
		public void GetFloorInfo(byte[] rom, int floor, ref int start, ref int num)
		{
			start = -1;
			num = 0;
			if (Type() > 0)
			{
				int mem = this.Add_Index() + 1;
				start = 0;
				switch (this.Type())
				{
					case 1:		// 一般フォーマット
						for (int i=0; i<floor; i++) start = start + rom[mem + i];
						num = rom[mem + floor];
						break;
					default:		// 違うフォーマット
						// 合致するまでスキップする
						while (BitConverter.ToUInt16(rom, mem) != floor && BitConverter.ToUInt16(rom, mem) != 0xFFFF) mem = mem + 4;
						if (BitConverter.ToUInt16(rom, mem) == 0xFFFF) {
							start = -1;
							break;
						}
						start = BitConverter.ToUInt16(rom, mem - 2);
						do {
							mem = mem + 4;
						} while (BitConverter.ToUInt16(rom, mem) == floor);
						num = BitConverter.ToUInt16(rom, mem - 2) - start;
						break;
				}
			} else {
				start = floor;
				num = 1;
			}
		}
		
		// フロア区切りがある場合にレコードを新しく追加する
		public int AddRecordToFloor(byte[] rom, int floor)
		{
			int ret = -1;
			if (Type() > 0)
			{
				int mem = this.Add_Index() + 1;
				int i = 0; 
				switch (this.Type())
				{
					case 1:		// 一般フォーマット
						// 最後のレコードのインデックスを決める
						ret = 0;
						for (i=0; i<=floor; i++) ret = ret + rom[mem + i];
						Standard.BitSave(rom[mem + floor] + 1, rom, mem + floor, 0xFF);
						break;
					default:		// 違うフォーマット
						// 合致するまでスキップする
						while (BitConverter.ToUInt16(rom, mem) != floor && BitConverter.ToUInt16(rom, mem) != 0xFFFF) mem = mem + 4;
						// フロアが次の章に飛ぶ場合
						if (BitConverter.ToUInt16(rom, mem) == 0xFFFF) {
							// indexを決める
							ret = BitConverter.ToUInt16(rom, mem - 2);
							// データを移動する
							Standard.BitSave(floor, rom, mem, 0xFFFF);
							Standard.BitSave(BitConverter.ToUInt16(rom, mem - 2) + 1, rom, mem + 2, 0xFFFF);
							Standard.BitSave(0xFFFF, rom, mem + 4, 0xFFFF);
						} else {
							// 最後のレコードのインデックスを決める
							ret = BitConverter.ToUInt16(rom, mem + 2);
							// フロア情報を更新する
							while(BitConverter.ToUInt16(rom, mem) != 0xFFFF)
							{
								Standard.BitSave(BitConverter.ToUInt16(rom, mem + 2) + 1, rom, mem + 2, 0xFFFF);
								mem += 4;
							}
						}
						break;
				}
				// The record is inserted only when the slot lies inside the table. Stored
				// references at or above the slot then move up by one.
				if (ret < total) {
					AddBytes(rom, ret);
					// reference_indexを更新する
					if (eachother_Index >= 0)
					{
						int refindex = 0;
						for(i=0; i<total; i++)
						{
							refindex = GetParam(rom, i, eachother_Index);
							if (refindex >= ret) SetParam(refindex + 1, rom, i, eachother_Index);
						}
					}
				}
			}
			return ret;
		}

		// フロア区切りがある場合にレコードを削除する
		public void DelRecordFromFloor(byte[] rom, int floor, int index)
		{
			if (Type() > 0)
			{
				int mem = this.Add_Index() + 1;
				int i = 0;
				int refindex = 0;
				switch (this.Type())
				{
					case 1:		// 一般フォーマット
						Standard.BitSave(rom[mem + floor] - 1, rom, mem + floor, 0xFF);
						DelBytes(rom, index);
						break;
					default:		// 違うフォーマット
						// 合致するまでスキップする
						while (BitConverter.ToUInt16(rom, mem) != floor && BitConverter.ToUInt16(rom, mem) != 0xFFFF) mem = mem + 4;
						if (BitConverter.ToUInt16(rom, mem) != 0xFFFF) {
							DelBytes(rom, index);
							// フロア情報を更新する
							while(BitConverter.ToUInt16(rom, mem) != 0xFFFF)
							{
								Standard.BitSave(BitConverter.ToUInt16(rom, mem + 2) - 1, rom, mem + 2, 0xFFFF);
								mem += 4;
							}
						}
						break;
				}
				// reference_indexを更新する
				if (eachother_Index >= 0)
				{
					for(i=0; i<total; i++)
					{
						 refindex = GetParam(rom, i, eachother_Index);
						if (refindex >= index) SetParam(refindex - 1, rom, i, eachother_Index);
					}
				}				
			}
		}
	}
	// 地形データをコピーして貼り付けるクラス
	public class PasteGroundObject
	{
		/// <summary>
		/// The constructor copies param, so later changes to the caller's array do not alter the
		/// held values.
		/// </summary>
		private int[] param;
		private int selected_high;
		private int selected_low;

		public PasteGroundObject(int[] param, int high, int low)
		{
			this.param = new int[param.Length];
			Array.Copy(param, this.param, this.param.Length);
			selected_high = high;
			selected_low = low;
		}
		public int[] GetAllParam()
		{
			return param;
		}
		public int Selected_High {
			get {return selected_high;}
		}
		public int Selected_Low {
			get {return selected_low;}
		}	
	}

}
