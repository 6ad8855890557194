/*
 * Holds the editor's data types for map data read from a ROM image. Each entry class over
 * ByteSequence or SquareData copies named fields out of the inherited param array, at the slots an
 * index array gives, and its Write puts them back through the same index array. Two entry classes
 * strip a 0xC00000 base from addresses on read. Ground holds per-map lists, SelectedArea tracks a
 * dragged rectangle from a fixed start point, and CopyData captures a rectangle of layer values
 * and pastes it back, clipped and range-checked, after confirmation dialogs.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace DQ4_MAP {
	// アドレス+スパン+数　の構造体
	public class Info_On_ROM {
		private int add;
		private int span;
		private int num;

		public Info_On_ROM(int add, int span, int num) {
			this.add = add;
			this.span = span;
			this.num = num;
		}
	}

	// BG1-BG3レイヤーの基本クラス
	class BackGroundEntry : SquareData {

		// ファイルから読み込む時に使用
		public BackGroundEntry(byte[] rom, SolidLengthSequence sequence, int id, int[] index)
			: base(rom, sequence, id, index) {
		}

		// 通常の初期化時に使用
		public BackGroundEntry(SolidLengthSequence sequence)
			: base(sequence) {
		}

		/// <summary>
		/// Index slots are 0 Width, 1 Height, 2 Left, 3 Top, 4 add and 5 parts. A negative index[5]
		/// leaves parts as it was.
		/// </summary>
		public override void Read(byte[] bytes, int[] index) {
			Width = param[index[0]];
			Height = param[index[1]];
			Left = param[index[2]];
			Top = param[index[3]];
			if (index[5] >= 0) {
				parts = param[index[5]];
			}
			add = param[index[4]];
		}

		/// <summary>
		/// Uses the same slot layout as Read, so both must get the same index array or values land
		/// in the wrong param entries.
		/// </summary>
		public override void Write(int[] index) {
			param[index[0]] = Width;
			param[index[1]] = Height;
			param[index[2]] = Left;
			param[index[3]] = Top;
			param[index[4]] = add;
			if (index[5] >= 0) {
				param[index[5]] = parts;
			}
		}
	}

	// マップチップのエントリ
	class MapPartsEntry : ByteSequence {

		private const int HIROMSTART = 0xC00000;
		private int gstart;
		private int pstart;
		private int num;
		private int add;

		// ファイルから読み込む時に使用
		public MapPartsEntry(byte[] rom, SolidLengthSequence sequence, int id, int[] index)
			: base(rom, sequence, id) {

			gstart = param[index[0]];
			pstart = param[index[1]];
			num = param[index[2]];
			// 0xC00000をヘッダに使っている可能性を考慮する。
			if (num > 0x400) {
				num = 0;
			}
			add = param[index[3]];
		}

		//  圧縮後のgazouのサイズ
		public int GetGstart() {
			return gstart;
		}

		public void SetGstart(int a) {
			gstart = a;
		}

		// 圧縮後のパレットのサイズ
		public int GetPstart() {
			return pstart;
		}

		public void SetPstart(int a) {
			pstart = a;
		}

		// フレーム数
		public int GetNum() {
			return num;
		}

		public void SetNum(int a) {
			num = a;
		}

		// gazou/paletteアドレス
		public int GetAdd() {
			// Addresses from 0xC00000 up lose that base, so 0xC12345 gives 0x012345 and 0x012345
			// comes back unchanged. Only this getter strips the base: SetAdd and Write keep the
			// raw value.
			if (add < HIROMSTART) {
				return add;
			}
			else {
				return add - HIROMSTART;
			}
		}

		public void SetAdd(int a) {
			add = a;
		}

		/// <summary>
		/// Slot order matches the reading constructor: 0 gstart, 1 pstart, 2 num, 3 add.
		/// </summary>
		public override void Write(int[] index) {
			param[index[0]] = gstart;
			param[index[1]] = pstart;
			param[index[2]] = num;
			param[index[3]] = add;
		}
	}

	// 画像番号
	class GazouBangou : ByteSequence {

		private const int HIROMSTART = 0xC00000;
		private int gstart;
		private int num;
		private int add;

		/// <summary>
		/// Index slots are 0 gstart, 1 num and 2 add. Unlike MapPartsEntry, num is taken without a
		/// range check.
		/// </summary>
		public GazouBangou(byte[] rom, SolidLengthSequence sequence, int id, int[] index)
			: base(rom, sequence, id) {

			gstart = param[index[0]];
			num = param[index[1]];
			add = param[index[2]];
		}

		//  圧縮後のgazouのサイズ
		public int Gstart {
			get {
				return gstart;
			}
			set {
				gstart = value;
			}
		}

		// フレーム数
		public int GetNum() {
			return num;
		}

		public void SetNum(int a) {
			num = a;
		}

		// gazou/paletteアドレス
		public int GetAdd() {
			// Same base stripping as MapPartsEntry.GetAdd; the stored add stays raw for Write.
			if (add < HIROMSTART) {
				return add;
			}
			else {
				return add - HIROMSTART;
			}
		}

		public void SetAdd(int a) {
			add = a;
		}

		public override void Write(int[] index) {
			param[index[0]] = gstart;
			param[index[1]] = num;
			param[index[2]] = add;
		}
	}

	// FLOOR(イベント)
	class FLOOR : ByteSequence {
		private int bg1;
		private int bg2;
		private int bg3Day;
		private int bg3Night;
		private int pass;
		private int colord;
		private int colorn;
		private int name;

		// ファイルから読む時に使用
		public FLOOR(byte[] rom, SolidLengthSequence sequence, int id, int[] index)
			: base(rom, sequence, id) {

			// Index slots are 0 bg1, 1 bg2, 2 pass, 3 name, 4 colord and 5 colorn, where a
			// negative slot 5 means the data has no night color.
			bg1 = param[index[0]];
			bg2 = param[index[1]];
			pass = param[index[2]];
			colord = param[index[4]];
			if (index[5] >= 0) {
				colorn = param[index[5]];
			}
			else {
				colorn = 0;
			}
			name = param[index[3]];
		}

		// 宣言時に使用
		public FLOOR(SolidLengthSequence sequence)
			: base(sequence) {

			bg1 = 0;
			bg2 = 0;
			pass = 0;
			colord = 0;
			colorn = 0;
			name = 0;
		}

		public int GetBg1() {
			return bg1;
		}

		public void SetBg1(int a) {
			bg1 = a;
		}

		public int GetBg2() {
			return bg2;
		}

		public void SetBg2(int a) {
			bg2 = a;
		}

		public int GetPass() {
			return pass;
		}

		public void SetPass(int a) {
			pass = a;
		}

		public int GetColorD() {
			return colord;
		}

		public void SetColorD(int a) {
			colord = a;
		}

		public int GetColorN() {
			return colorn;
		}

		public void SetColorN(int a) {
			colorn = a;
		}

		public int GetName() {
			return name;
		}

		public void SetName(int a) {
			name = a;
		}

		public override void Write(int[] index) {
			param[index[0]] = bg1;
			param[index[1]] = bg2;
			param[index[2]] = pass;
			param[index[4]] = colord;
			// With a negative index[5], a value set through SetColorN is not written anywhere.
			if (index[5] >= 0) { param[index[5]] = colorn; }
			param[index[3]] = name;
		}

	}

	// FLOOR(BG3)
	class FLOORBG3 : ByteSequence {
		private int pal1;
		private int kYoko;
		private int kTate;
		private int bg3;
		private int pal2;
		private int colord;
		private int colorn;

		// ファイルから読む時に使用
		public FLOORBG3(byte[] rom, SolidLengthSequence sequence, int id, int[] index)
			: base(rom, sequence, id) {

			// Index slots 0 to 5 are pal1, kYoko, kTate, bg3, pal2 and colord. Slot 6 holds colorn
			// and is optional: when it is negative, colorn is 0.
			pal1 = param[index[0]];
			kYoko = param[index[1]];
			kTate = param[index[2]];
			bg3 = param[index[3]];
			pal2 = param[index[4]];
			colord = param[index[5]];
			if (index[6] >= 0) {
				colorn = param[index[6]];
			}
			else {
				colorn = 0;
			}

		}

		// 宣言時に使用
		public FLOORBG3(SolidLengthSequence sequence)
			: base(sequence) {

			pal1 = 0;
			kYoko = 0;
			kTate = 0;
			bg3 = 0;
			pal2 = 0;
			colord = 0;
			colorn = 0;
		}

		public int GetBg3() {
			return bg3;
		}

		public void SetBg3(int a) {
			bg3 = a;
		}

		public int GetColorD() {
			return colord;
		}

		public void SetColorD(int a) {
			colord = a;
		}

		public int GetColorN() {
			return colorn;
		}

		public void SetColorN(int a) {
			colorn = a;
		}

		public override void Write(int[] index) {
			param[index[0]] = pal1;
			param[index[1]] = kYoko;
			param[index[2]] = kTate;
			param[index[3]] = bg3;
			param[index[4]] = pal2;
			param[index[5]] = colord;
			if (index[6] >= 0) { param[index[6]] = colorn; }
		}
	}

	// テレポートの時に使用(主に地形マップ用)
	class Ground {
		public int addEv;
		public int floor;
		public int info;
		public List<int> npc0;
		public List<int> npc1;
		public List<int> npc2;
		public List<int> juel0;
		public List<int> juel1;
		public List<int> juel2;
		public List<int> juel3;
		public List<int> juel4;
		public List<int> step;
		public List<int> move0;
		public List<int> move1;
		public List<int> move2;
		public List<int> door;
		public bool allevchecked;	//地形取得済チェック

		public Ground() {
			addEv = 0;
			floor = 0;
			info = 0;
			npc0 = new List<int>();
			npc1 = new List<int>();
			npc2 = new List<int>();
			juel0 = new List<int>();
			juel1 = new List<int>();
			juel2 = new List<int>();
			juel3 = new List<int>();
			juel4 = new List<int>();
			step = new List<int>();
			move0 = new List<int>();
			move1 = new List<int>();
			move2 = new List<int>();
			door = new List<int>();
			allevchecked = false;
		}

		/// <summary>
		/// Resets floor and swaps in new lists, but leaves addEv, info and allevchecked unchanged.
		/// Because the lists are replaced rather than cleared, code still holding the old lists
		/// keeps their old contents.
		/// </summary>
		public void Init() {
			floor = 0;
			npc0 = new List<int>();
			npc1 = new List<int>();
			npc2 = new List<int>();
			juel0 = new List<int>();
			juel1 = new List<int>();
			juel2 = new List<int>();
			juel3 = new List<int>();
			juel4 = new List<int>();
			step = new List<int>();
			move0 = new List<int>();
			move1 = new List<int>();
			move2 = new List<int>();
			door = new List<int>();
		}
	}

	// 範囲選択
	public class SelectedArea {
		public int top;
		public int left;
		public int width;
		public int height;
		public int sx;
		public int sy;
		public int pretop;
		public int preleft;
		public int mouseLX;
		public int mouseLY;
		public bool selected;

		/// <summary>
		/// sx/sy is the fixed start point that SetEnd measures from. pretop/preleft start at the
		/// same corner.
		/// </summary>
		public SelectedArea(int left, int top) {
			this.top = top;
			this.left = left;
			sx = left;
			sy = top;
			pretop = top;
			preleft = left;
			width = 0;
			height = 0;
			selected = false;
		}

		public int Right {
			get {
				return left + width;
				}
		}

		public int Bottom {
			get {
				return top + height;
			}
		}

		public bool CheckInArea(int x, int y) {
			// The right and bottom edges are excluded. With left=4 and width=6, x=9 is inside and
			// x=10 is not, so an area of zero width or height contains no point.
			return !(left > x || Right <= x || top > y || Bottom <= y);
		}

		/// <summary>
		/// Width and height come from the distance to the start point sx/sy, and left/top are the
		/// smaller corner of the two. With sx=10 and right=4, or sx=4 and right=10, the width is 6
		/// and left is 4.
		/// </summary>
		public void SetEnd(int right, int bottom) {
			width = Math.Abs(right - sx);
			height = Math.Abs(bottom - sy);
			left = Math.Min(right, sx);
			top = Math.Min(bottom, sy);
		}

		/// <summary>
		/// Records the current corner. Move does not update it, so it keeps the position from
		/// before a drag.
		/// </summary>
		public void SetPrePoint() {
			preleft = left;
			pretop = top;
		}

		/// <summary>
		/// Only left/top move. sx/sy stay put, so a later SetEnd measures from the first start
		/// point again.
		/// </summary>
		public void Move(int x, int y) {
			left = x;
			top = y;
		}
	}

	// コピーデータ
	public class CopyData {
		private int width;
		private int height;
		private int[,] data;
		private int chip;
		private int type;

		// マップをコピー
		public CopyData(LayData laydata, int left, int top, int w, int h, int chip, int type) {
			// Copies a w by h block, with data[i,j] read from (left+i, top+j). If any read throws,
			// a message is shown and data becomes null while width and height keep their values.
			width = w;
			height = h;
			this.chip = chip;
			this.type = type;
			data = new int[w, h];

			try {
				for (int i = 0; i < w; i++) {
					for (int j = 0; j < h; j++) {
						data[i, j] = laydata.Read(i + left, j + top);
					}
				}
			}
			catch {
				MessageBox.Show("おそらく範囲のエラーです！", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				data = null;
			}
		}

		// マップを貼り付け
		public bool PasteData(LayData laydata, int left, int top, int right, int bottom, int chip, int type, int maximum) {
			// A different chip number or layer type asks for confirmation. Answering anything but
			// Yes returns false before any write.
			if (this.chip != chip) {
				if (MessageBox.Show("コピーされたマップチップ番号が違います。\n貼り付けを続行してよろしいですか？", "警告", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
					!= DialogResult.Yes) {
					return false;
				}
			}
			if (this.type != type) {
				if (MessageBox.Show("コピーされたマップの層が違います。\n貼り付けを続行してよろしいですか？", "警告", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
					!= DialogResult.Yes) {
					return false;
				}
			}
			for (int i = 0; i < width; i++) {
				for (int j = 0; j < height; j++) {
					// Clips only at right/bottom. With width 5, left 8 and right 10, only i=0 and
					// i=1 are written, and left/top themselves are not checked.
					if (i + left < right && j + top < bottom) {
						// Values at or above maximum are written as 0, so with maximum 256 a
						// copied 300 becomes 0.
						laydata.Write(data[i, j] < maximum ? data[i, j] : 0, i + left, j + top);
					}
				}
			}
			return true;
		}
	}

	enum EditMode {
		Mode_Map, Mode_Ground, Mode_BG3, Mode_World
	}

	public enum LayType {
		BG1, BG2, BG3, Pass, World
	}

	enum TypeGame {
		DQ4, DQ6, DQ3
	}
}
