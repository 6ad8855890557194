/*
 * Builds the record layouts that the map view reads from the ROM image in dqrom, and runs the
 * ground page that uses them. DQ6_Init or DQ3_Init assigns every sequence field and index array
 * for one game. Common_Init then groups the object sequences by category and checks their data
 * addresses, so one of the two Init methods must run before it. groundOpen redraws the page for
 * one ground number. The toolbar and button handlers change that number, rewrite its floor in
 * dqrom, or add an object record, and each one ends by calling groundOpen so the page shows the
 * new state.
 */
using System;
using System.Windows.Forms;

namespace DQ4_MAP
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Assigns the DQ6 layout to every sequence and index field that Common_Init and the ground
		/// page read. Calling DQ3_Init afterwards replaces all of them, except that it empties
		/// seq_seq_Add.
		/// </summary>
		private void DQ6_Init() {
			// In each ParamSequence, the integer array of byte offsets pairs entry by entry with
			// the array after it, the value masks. Here one field of mask 65535 (two bytes) starts
			// at offset 0 of a two-byte record. The final count of 1 matches the other seq_seq_Add
			// members, which also use a count of 1.
			this.sequence_Music_Fix = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 2, REF1_MUSIC_FIX, REF1_MUSIC_FIX_DATA, 1,
					new int[]{0},
					new int[]{65535},
					new string[]{"音楽"}, "音楽", "音楽固定マップ"),
				-1, -1, -1, -1);

			this.sequence_Exec_Out = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 3, REF1_EXEC_OUT, REF1_EXEC_OUT_DATA, 1,
					new int[]{0},
					new int[]{16777215},
					new string[]{"アドレス"}, "アウト時処理", "アウト時処理"),
				-1, -1, -1, -1);

			this.sequence_Control_Move = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 3, REF1_CONTROL_MOVE, REF1_CONTROL_MOVE_DATA, 1,
					new int[]{0},
					new int[]{16777215},
					new string[]{"アドレス"}, "動き制御", "動き制御"),
				-1, -1, -1, -1);

			// Four two-byte fields at offsets 0, 2, 4 and 6 exactly fill the record size of 8.
			this.sequence_Speed_Floor = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 8, REF1_SPEED_FLOOR, REF1_SPEED_FLOOR_DATA, 1,
					new int[]{0, 2, 4, 6},
					new int[]{65535, 65535, 65535, 65535},
					new string[]{"上", "上", "上", "上"}, "相対速度", "相対速度"),
				-1, -1, -1, -1);

			this.sequence_Sight_In = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 4, REF1_SIGHT_IN, REF1_SIGHT_IN_DATA, 1,
					new int[]{0, 2},
					new int[]{65535, 65535},
					new string[]{"X", "Y"}, "進入時視点", "進入時視点"),
				-1, -1, -1, -1);

			this.sequence_Hide_Outside = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 8, REF1_HIDE_OUTSIDE, REF1_HIDE_OUTSIDE_DATA, 1,
					new int[]{0, 2, 4, 6},
					new int[]{65535, 65535, 65535, 65535},
					new string[]{"上", "上", "上", "上"}, "外部隠す", "外部隠す"),
				-1, -1, -1, -1);

			// The mask 16368 is 0x3FF0, which covers bits 4 to 13 of the value at offset 2.
			// Sequence_FloorBG3_Entry uses the same literal 40021 in place of a named data
			// constant.
			this.sequence_Exist_BG3 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 6, REF1_EXIST_BG3, 40021, 1,
					new int[]{2},
					new int[]{16368},
					new string[]{"アドレス"}, "BG3存在", "BG3存在"),
				-1, -1, -1, -1);

			this.sequence_Become_Field = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 8, REF1_BECOME_FIELD, REF1_BECOME_FIELD_DATA, 1,
					new int[]{2},
					new int[]{16368},
					new string[]{"フィールド"}, "フィールドになる", "フィールドになる"),
				-1, -1, -1, -1);

			// For a SolidLengthSequence the arguments are the ROM, the record size, the reference
			// constant, the record count, then offsets, masks, names, a title and a short label.
			// Here offset 4 with mask 65535 covers bytes 4 and 5, and offset 6 with 16777215
			// (0xFFFFFF) covers bytes 6 to 8, which fills the size of 9.
			this.sequence_BG12_Entry = new SolidLengthSequence(
				dqrom, 9, REF1BG12ENTRY, numBG12entry,
				new int[]{0, 1, 2, 3, 4, 6},
				new int[] { 255, 255, 255, 255, 65535, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"BG12", "B");

			this.sequence_BG3_Entry = new SolidLengthSequence(
				dqrom, 9, REF1BG3ENTRY, numBG3entry,
				new int[]{0, 1, 2, 3, 4, 6},
				new int[] { 255, 255, 255, 255, 65535, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"BG3", "B");

			// A three-byte field at offset 0 (mask 0xFFFFFF) ends at byte 2, so the single-byte
			// fields begin at offset 3 and run through byte 7, matching the size of 8.
			this.sequence_Pass_Entry = new SolidLengthSequence(
				dqrom, 8, REF1PASSENTRY, numPassentry,
				new int[]{0, 3, 4, 5, 6, 7},
				new int[] { 16777215, 255, 255, 255, 255, 255 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"BG12", "B");

			// The masks are not byte-aligned: 262140 is 0x3FFFC at offset 1, and 65532 is 0xFFFC
			// at offset 3. The last field, 0xFFFFFF at offset 5, ends at byte 7 of the 8-byte
			// record.
			this.sequence_MapParts1_Entry = new SolidLengthSequence(
				dqrom, 8, REF1MP1ENTRY, numMP1entry,
				new int[]{0, 1, 3, 5},
				new int[] { 1023, 262140, 65532, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"BG12", "B");

			this.sequence_MapParts2_Entry = new SolidLengthSequence(
				dqrom, 8, REF1MP2ENTRY, numMP2entry,
				new int[]{0, 1, 3, 5},
				new int[] { 1023, 262140, 65532, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"MP2", "MP2");

			this.sequence_GazouBangou1_Entry = new SolidLengthSequence(
				dqrom, 7, REF1GAZOUBAN1, numGazouBan1,
				new int[]{0, 2, 4},
				new int[] { 65535, 65535, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"BG12", "B");

			this.sequence_GazouBangou2_Entry = new SolidLengthSequence(
				dqrom, 7, REF1GAZOUBAN2, numGazouBan2,
				new int[]{0, 2, 4},
				new int[] { 65535, 65535, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"GB2", "GB2");

			this.sequence_World_Entry = new SolidLengthSequence(
				dqrom, 9, REF1WORLDENTRY, numWorldEntry,
				new int[]{0, 1, 2, 3, 4, 6},
				new int[] { 255, 255, 255, 255, 1023, 16777215 },
				new string[] { "横", "縦", "開始横", "開始縦", "パターン", "アドレス" },
				"ワールドマップ", "W");

			this.sequence_Floor_Entry = new SolidLengthSequence(
				dqrom, 8, REF1FLOOR, numFloor,
				new int[]{0, 1, 2, 4, 6},
				new int[] { 2047, 16376, 65472, 65535, 65535 },
				new string[] { "BG1", "BG2", "通行", "色", "名前" },
				"フロア", "F");

			// The first two fields share offset 0 with disjoint masks: 3 covers bits 0 and 1, and
			// 2044 (0x7FC) covers bits 2 to 10.
			this.sequence_FloorBG3_Entry = new SolidLengthSequence(
				dqrom, 6, 40021, numFloorBG3,
				new int[] { 0, 0, 1, 2, 3, 4 },
				new int[] { 3, 2044, 4088, 16368, 192, 1023 },
				new string[] { "？", "X", "Y", "BG3", "？", "色" },
				"フロアBG3", "F");

			// Several fields share one offset with non-overlapping masks. For example, at offset
			// 0, 63 (0x3F) covers bits 0 to 5 and 16320 (0x3FC0) covers bits 6 to 13, and at
			// offset 4 the masks 28, 32, 64 and 128 cover separate bits. The trailing 1, 3 and 4
			// are the positions of "画像", "X" and "Y" in the name array.
			this.sequence_NPC0 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 10, REF1ENTNPC0, REF1NPC0, numNPC0,
					new int[]{0, 0, 1, 2, 3, 4, 4, 4, 4, 5, 8},
					new int[]{63, 16320, 192, 511, 1022, 28, 32, 64, 128, 16777215, 65535},
					new string[]{"ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "メッセージ"},
					"NPC0", "NPC0"),
				1, 3, 4, -1);

			this.sequence_NPC1 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 11, REF1ENTNPC1, REF1NPC1, numNPC1,
					new int[]{0, 0, 1, 2, 3, 4, 4, 4, 4, 5, 8},
					new int[]{63, 16320, 192, 511, 1022, 28, 32, 64, 128, 16777215, 16777215},
					new string[]{"ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス"},
					"NPC1", "NPC1"),
				1, 3, 4, -1);

			this.sequence_NPC2 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 4, REF1ENTNPC2, REF1NPC2, numNPC2,
					new int[]{0, 1},
					new int[]{255, 16777215},
					new string[]{"ID", "アドレス"},
					"NPC2", "NPC2"),
				-1, -1, -1, -1);

			// The trailing arguments -1, 4, 5 and 7 point at the "X", "Y" and "移動先階段移動" entries of
			// the name array. Sequences with no such field pass -1.
			this.sequence_Step = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 7, REF1ENTSTEP, REF1STEPDATA, numStepData,
					new int[]{0, 0, 1, 3, 1, 2, 4, 4, 6},
					new int[]{1, 2046, 24, 384, 16352, 32704, 30, 131040, 2},
					new string[]{"配置", "フロア", "通行上位", "通行下位", "X", "Y", "表示部分", "移動先階段移動", "効果音" },
					"階段移動", "階"),
				-1, 4, 5, 7);

			this.sequence_Move0 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 8, REF1ENTMOVE0, REF1MOVE0DATA, numMove0Data,
					new int[]{0, 0, 1, 5, 1, 2, 3, 5, 5, 7},
					new int[]{1, 2046, 24, 3, 16352, 32704, 65408, 60, 262080, 4},
					new string[] { "配置", "フロア", "通行上位", "通行下位", "X", "Y", "右端", "表示部分", "移動先座標", "効果音" },
					"横線型移動", "━"),
				-1, 4, 5, 8);

			this.sequence_Move1 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 8, REF1ENTMOVE1, REF1MOVE1DATA, numMove1Data,
					new int[]{0, 0, 1, 5, 1, 2, 3, 5, 5, 7},
					new int[]{1, 2046, 24, 3, 16352, 32704, 65408, 60, 262080, 4},
					new string[] { "配置", "フロア", "通行上位", "通行下位", "X", "Y", "下端", "表示部分", "移動先座標", "効果音" },
					"縦線型移動", "┃"),
				-1, 4, 5, 8);

			// Unlike Move0 and Move1, this layout packs its first fields into offset 0. Its X and
			// Y still sit at name positions 4 and 5, so the same trailing 4 and 5 apply.
			this.sequence_Move2 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 8, REF1ENTMOVE2, REF1MOVE2DATA, numMove2Data,
					new int[]{0, 0, 0, 5, 0, 2, 3, 4, 5, 7},
					new int[]{1, 30, 96, 24, 65408, 511, 1022, 2044, 131040, 2},
					new string[] { "配置", "演出", "通行上位", "通行下位", "X", "Y", "右端", "下端", "移動先座標", "効果音" },
					"長方形型移動", "■"),
				-1, 4, 5, 8);

			this.sequence_Juel0 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 7, REF1ENTJUEL0, REF1JUEL0DATA, numJuel0Data,
					new int[]{0, 0, 3, 0, 1, 2, 3, 5, 5},
					new int[]{1, 62, 12, 192, 511, 1022, 65520, 7, 65528},
					new string[] { "配置", "収納物", "通行上位", "通行下位", "X", "Y", "アイテム", "フラグ下位", "フラグ上位" },
					"アイテム", "宝"),
				-1, 4, 5, -1);

			this.sequence_Juel1 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 8, REF1ENTJUEL1, REF1JUEL1DATA, numJuel1Data,
					new int[]{0, 0, 3, 0, 1, 2, 3, 3, 6, 6},
					new int[]{1, 62, 12, 192, 511, 1022, 48, 16777152, 7, 65528},
					new string[] { "配置", "収納物", "通行上位", "通行下位", "X", "Y", "倍率", "金額", "フラグ下位", "フラグ上位" },
					"ゴールド", "金"),
				-1, 4, 5, -1);

			this.sequence_Juel2 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 6, REF1ENTJUEL2, REF1JUEL2DATA, numJuel2Data,
					new int[]{0, 0, 3, 0, 1, 2, 3, 3, 4},
					new int[]{1, 62, 12, 192, 511, 1022, 16, 32, 65535},
					new string[] { "配置", "収納物", "通行上位", "通行下位", "X", "Y", "不明", "レミラーマ", "メッセージ" },
					"メッセージ", "飾"),
				-1, 4, 5, -1);

			this.sequence_Juel3 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 7, REF1ENTJUEL3, REF1JUEL3DATA, numJuel3Data,
					new int[]{0, 0, 3, 0, 1, 2, 3, 5, 5},
					new int[]{1, 62, 12, 192, 511, 1022, 65520, 7, 65528},
					new string[] { "配置", "収納物", "通行上位", "通行下位", "X", "Y", "モンスター", "フラグ下位", "フラグ上位" },
					"モンスター", "怪"),
				-1, 4, 5, -1);

			this.sequence_Juel4 = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 9, REF1ENTJUEL4, REF1JUEL4DATA, numJuel4Data,
					new int[]{0, 0, 3, 0, 1, 2, 3, 3, 3, 4, 7, 7},
					new int[]{1, 62, 12, 192, 511, 1022, 16, 32, 192, 16777215, 7, 65528},
					new string[] { "配置", "収納物", "通行上位", "通行下位", "X", "Y", "不明", "レミラーマ", "未使用", "アドレス", "フラグ下位", "フラグ上位" },
					"処理", "調"),
				-1, 4, 5, -1);

			// The X and Y fields both start at offset 1 but use different masks, 8176 (0x1FF0) and
			// 16352 (0x3FE0).
			this.sequence_Door = new GroundObjectSequence(
				new ParamSequence(
					true,
					dqrom, 8, REF1ENTDOOR, REF1DOORDATA, numDoorData,
					new int[]{0, 0, 3, 1, 1, 2, 4, 5, 6},
					new int[]{1, 1022, 192, 12, 8176, 16352, 255, 255, 65535},
					new string[] { "配置", "演出", "通行上位", "通行下位", "X", "Y", "種類", "フラグ", "番号" },
					"扉", "扉"),
				-1, 4, 5, -1);

			// Only DQ6 fills this array. Each of its eight members is built above with a record
			// count of 1.
			this.seq_seq_Add = new GroundObjectSequence[8];
			this.seq_seq_Add[0] = this.sequence_Music_Fix;
			this.seq_seq_Add[1] = this.sequence_Exec_Out;
			this.seq_seq_Add[2] = this.sequence_Control_Move;

			this.seq_seq_Add[3] = this.sequence_Speed_Floor;
			this.seq_seq_Add[4] = this.sequence_Sight_In;
			this.seq_seq_Add[5] = this.sequence_Hide_Outside;
			this.seq_seq_Add[6] = this.sequence_Exist_BG3;
			this.seq_seq_Add[7] = this.sequence_Become_Field;

			// These arrays are reordered index lists whose -1 entries mark slots with no match.
			// DQ3_Init assigns its own values, so the last Init to run decides which values are
			// used.
			this.index_BG12 = new int[] { 0, 1, 2, 3, 5, 4 };
			this.index_BG3 = new int[] { 0, 1, 2, 3, 5, 4 };
			this.index_Pass = new int[] { 3, 4, 1, 2, 0, -1 };
			this.index_World = new int[] {0, 1, 2, 3, 5, 4};
			this.index_MP1 = new int[] { 0, 1, 2, 3 };
			this.index_MP2 = new int[] { 0, 1, 2, 3 };
			this.index_GB1 = new int[] { 0, 1, 2 };
			this.index_GB2 = new int[] { 0, 1, 2 };
			this.index_Floor = new int[] { 0, 1, 2, 4, 3, -1 };
			this.index_FloorBG3 = new int[] { 0, 1, 2, 3, 4, 5, -1 };
	}
		
		/// <summary>
		/// Assigns the DQ3 layouts. Every ParamSequence here passes false as its first argument,
		/// where DQ6_Init passes true, and several record sizes and masks differ even where the
		/// names match.
		/// </summary>
		private void DQ3_Init() {
			this.sequence_BG12_Entry = new SolidLengthSequence(
				dqrom, 9, REF1BG12ENTRY, numBG12entry,
				new int[]{0, 1, 2, 3, 4, 6},
				new int[] { 255, 255, 255, 255, 65535, 16777215 },
				new string[] { "横", "縦", "開始横", "開始縦", "マップパーツ", "アドレス" },
				"BG12", "B");

			// The name list has more entries than the six offsets.
			this.sequence_BG3_Entry = new SolidLengthSequence(
				dqrom, 9, REF1BG3ENTRY, numBG3entry,
				new int[]{0, 1, 2, 3, 4, 6},
				new int[] { 255, 255, 255, 255, 65535, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"BG3", "B");

			this.sequence_Pass_Entry = new SolidLengthSequence(
				dqrom, 8, REF1PASSENTRY, numPassentry,
				new int[]{0, 3, 4, 5, 6, 7},
				new int[] { 16777215, 255, 255, 255, 255, 255 },
				new string[] { "アドレス", "開始横", "開始縦", "横", "縦", "01" },
				"通行", "通");

			this.sequence_MapParts1_Entry = new SolidLengthSequence(
				dqrom, 8, REF1MP1ENTRY, numMP1entry,
				new int[]{0, 1, 3, 5},
				new int[] { 1023, 262140, 65532, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"MP1", "M");

			this.sequence_MapParts2_Entry = new SolidLengthSequence(
				dqrom, 8, REF1MP2ENTRY, numMP2entry,
				new int[]{0, 1, 3, 5},
				new int[] { 1023, 262140, 65532, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"MP2", "MP2");

			this.sequence_GazouBangou1_Entry = new SolidLengthSequence(
				dqrom, 7, REF1GAZOUBAN1, numGazouBan1,
				new int[]{0, 2, 4},
				new int[] { 65535, 65535, 16777215 },
				new string[] { "ID", "画像", "向き" },
				"GB1", "G");

			this.sequence_GazouBangou2_Entry = new SolidLengthSequence(
				dqrom, 7, REF1GAZOUBAN2, numGazouBan2,
				new int[]{0, 2, 4},
				new int[] { 65535, 65535, 16777215 },
				new string[] { "ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス" },
				"GB2", "GB2");

			this.sequence_World_Entry = new SolidLengthSequence(
				dqrom, 9, REF1WORLDENTRY, numWorldEntry,
				new int[]{0, 1, 2, 3, 4, 6},
				new int[] { 255, 255, 255, 255, 1023, 16777215 },
				new string[] { "横", "縦", "開始横", "開始縦", "パターン", "アドレス" },
				"ワールドマップ", "W");

			// The DQ3 floor record is 11 bytes long. Its last field, mask 1023 at offset 9, covers
			// bits 0 to 9 of the value starting at byte 9.
			this.sequence_Floor_Entry = new SolidLengthSequence(
				dqrom, 11, REF1FLOOR, numFloor,
				new int[]{0, 1, 2, 3, 5, 6, 7, 9},
				new int[] { 255, 2047, 16376, 131008, 4094, 16368, 65472, 1023 },
				new string[] { "？", "BG1", "BG2", "BG3昼", "BG3夜", "通行", "色昼", "色夜" },
				"Floor", "F");

			// Uses the same reference, count, offsets, masks and names as sequence_Floor_Entry.
			// Only the title differs, so both sequences describe the same table.
			this.sequence_FloorBG3_Entry = new SolidLengthSequence(
				dqrom, 11, REF1FLOOR, numFloor,
				new int[]{0, 1, 2, 3, 5, 6, 7, 9},
				new int[] { 255, 2047, 16376, 131008, 4094, 16368, 65472, 1023 },
				new string[] { "？", "BG1", "BG2", "BG3昼", "BG3夜", "通行", "色昼", "色夜" },
				"フロアBG3", "F");


			// The fields at offsets 4 and 5 are split differently from DQ6: the masks 28 and 224
			// share offset 4, and 7 and 248 share offset 5.
			this.sequence_NPC0 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 11, REF1ENTNPC0, REF1NPC0, numNPC0,
					new int[]{0, 0, 1, 2, 3, 4, 4, 5, 5, 6, 9},
					new int[]{63, 16320, 192, 511, 1022, 28, 224, 7, 248, 16777215, 65535},
					new string[]{"ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "メッセージ"},
					"NPC0", "NPC0"),
				1, 3, 4, -1);

			this.sequence_NPC1 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 12, REF1ENTNPC1, REF1NPC1, numNPC1,
					new int[]{0, 0, 1, 2, 3, 4, 4, 5, 5, 6, 9},
					new int[]{63, 16320, 192, 511, 1022, 28, 224, 7, 248, 16777215, 16777215},
					new string[]{"ID", "画像", "向き", "X", "Y", "？", "？", "？", "？", "アドレス", "アドレス"},
					"NPC1", "NPC1"),
				1, 3, 4, -1);

			this.sequence_NPC2 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 4, REF1ENTNPC2, REF1NPC2, numNPC2,
					new int[]{0, 1},
					new int[]{255, 16777215},
					new string[]{"ID", "アドレス"},
					"NPC2", "NPC2"),
				-1, -1, -1, -1);

			// Here X and Y are at name positions 2 and 3, and the destination field "移動先座標" is at
			// position 5, which is why the trailing arguments are -1, 2, 3 and 5.
			this.sequence_Step = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 6, REF1ENTSTEP, REF1STEPDATA, numStepData,
					new int[]{0, 3, 1, 2, 3, 4, 5},
					new int[]{1023, 48, 2044, 4088, 960, 16380, 64},
					new string[]{"フロア", "通行", "X", "Y", "表示部分", "移動先座標", "効果音" },
					"階段移動", "階"),
				-1, 2, 3, 5);

			this.sequence_Move0 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 7, REF1ENTMOVE0, REF1MOVE0DATA, numMove0Data,
					new int[]{0, 4, 1, 2, 3, 4, 5, 6},
					new int[]{1023, 96, 2044, 4088, 8176, 1920, 32760, 128},
					new string[] { "フロア", "通行", "X", "Y", "右端", "表示部分", "移動先座標", "効果音" },
					"横線型移動", "━"),
				-1, 2, 3, 6);

			this.sequence_Move1 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 7, REF1ENTMOVE1, REF1MOVE1DATA, numMove1Data,
					new int[]{0, 4, 1, 2, 3, 4, 5, 6},
					new int[]{1023, 96, 2044, 4088, 8176, 1920, 32760, 128},
					new string[] { "フロア", "通行", "X", "Y", "下端", "表示部分", "移動先座標", "効果音" },
					"縦線型移動", "┃"),
				-1, 2, 3, 6);

			// Passes -1 as the fourth trailing argument even though "移動先座標" appears at name
			// position 6.
			this.sequence_Move2 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 7, REF1ENTMOVE2, REF1MOVE2DATA, numMove2Data,
					new int[]{0, 5, 0, 1, 2, 3, 5, 6},
					new int[]{15, 3, 8176, 16352, 32704, 65408, 16380, 64},
					new string[] { "演出", "通行", "X", "Y", "右端", "下端", "移動先座標", "効果音" },
					"長方形型移動", "■"),
				-1, 2, 3, -1);

			this.sequence_Juel0 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 7, REF1ENTJUEL0, REF1JUEL0DATA, numJuel0Data,
					new int[]{0, 2, 0, 1, 3, 3, 5, 5},
					new int[]{31, 384, 16352, 32704, 126, 65408, 7, 65528},
					new string[] { "収納物", "通行", "X", "Y", "?", "アイテム", "フラグ下位", "フラグ上位" },
					"アイテム", "宝"),
				-1, 2, 3, -1);

			this.sequence_Juel1 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 8, REF1ENTJUEL1, REF1JUEL1DATA, numJuel1Data,
					new int[]{0, 2, 0, 1, 3, 4, 6, 6},
					new int[]{31, 384, 16352, 32704, 126, 65535, 7, 65528},
					new string[] { "収納物", "通行", "X", "Y", "?", "金額", "フラグ下位", "フラグ上位" },
					"ゴールド", "金"),
				-1, 2, 3, -1);

			this.sequence_Juel2 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 7, REF1ENTJUEL2, REF1JUEL2DATA, numJuel2Data,
					new int[]{0, 2, 0, 1, 3, 3, 4, 5},
					new int[]{31, 384, 16352, 32704, 126, 384, 254, 65535},
					new string[] { "収納物", "通行", "X", "Y", "不明", "不明", "不明", "メッセージ" },
					"メッセージ", "飾"),
				-1, 2, 3, -1);

			this.sequence_Juel3 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 7, REF1ENTJUEL3, REF1JUEL3DATA, numJuel3Data,
					new int[]{0, 2, 0, 1, 3, 3, 5, 5},
					new int[]{31, 384, 16352, 32704, 126, 65408, 7, 65528},
					new string[] { "収納物", "通行", "X", "Y", "?", "モンスター", "フラグ下位", "フラグ上位" },
					"モンスター", "怪"),
				-1, 2, 3, -1);

			this.sequence_Juel4 = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 13, REF1ENTJUEL4, REF1JUEL4DATA, numJuel4Data,
					new int[]{0, 2, 0, 1, 3, 3, 4, 5, 8, 11, 11},
					new int[]{31, 384, 16352, 32704, 126, 384, 254, 16777215, 16777215, 7, 65528},
					new string[] { "収納物", "通行", "X", "Y", "不明", "不明", "未使用", "アドレス", "アドレス", "フラグ下位", "フラグ上位" },
					"処理", "調"),
				-1, 2, 3, -1);

			// Door is the only DQ3 object layout whose X and Y sit at name positions 1 and 2,
			// hence the trailing 1 and 2.
			this.sequence_Door = new GroundObjectSequence(
				new ParamSequence(
					false,
					dqrom, 8, REF1ENTDOOR, REF1DOORDATA, numDoorData,
					new int[]{0, 1, 2, 3, 4, 5, 6},
					new int[]{511, 1022, 2044, 248, 255, 255, 65535},
					new string[] { "演出", "X", "Y", "?", "種類", "?", "番号" },
					"扉", "扉"),
				-1, 1, 2, -1);

			// An empty array, so any loop over seq_seq_Add does nothing for DQ3.
			this.seq_seq_Add = new GroundObjectSequence[0];

			this.index_BG12 = new int[]{ 0, 1, 2, 3, 5, 4 };
			this.index_BG3 = new int[]{ 0, 1, 2, 3, 5, 4 };
			this.index_Pass = new int[]{ 3, 4, 1, 2, 0, -1 };
			this.index_World = new int[] {0, 1, 2, 3, 5, 4};
			this.index_MP1 = new int[] {0, 1, 2, 3};
			this.index_MP2 = new int[] {0, 1, 2, 3};
			this.index_GB1 = new int[] { 0, 1, 2 };
			this.index_GB2 = new int[] { 0, 1, 2 };
			// Unlike DQ6, this list has no -1 entry and points at positions up to 7 of the
			// eight-field DQ3 floor layout.
			this.index_Floor = new int[] { 1, 2, 5, 0, 6, 7 };
			// Several slots repeat 0.
			this.index_FloorBG3 = new int[] { 0, 0, 0, 3, 0, 5, -1 };
		}

		/// <summary>
		/// Builds the four object categories, fills comboBox1 with one title per category, and
		/// checks that each sequence's Add_Data lies inside dqrom. It returns false at the first
		/// bad address. The sequence fields must already be set by an Init method, or reading
		/// Name_Object throws a NullReferenceException.
		/// </summary>
		public bool Common_Init() {

			bool boNoError = true;

			// This is a jagged array. The inner sizes 3, 4, 5 and 1 must equal the number of
			// sequences assigned to each category below, or the item loop would meet null entries.
			this.seq_seq_Obj = new GroundObjectSequence[4][];
			this.seq_seq_Obj[0] = new GroundObjectSequence[3];	// 人
			this.seq_seq_Obj[1] = new GroundObjectSequence[4];	// 移動
			this.seq_seq_Obj[2] = new GroundObjectSequence[5];	// アイテム
			this.seq_seq_Obj[3] = new GroundObjectSequence[1];	// 扉

			this.seq_seq_Obj[0][0] = this.sequence_NPC0;
			this.seq_seq_Obj[0][1] = this.sequence_NPC1;
			this.seq_seq_Obj[0][2] = this.sequence_NPC2;

			this.seq_seq_Obj[1][0] = this.sequence_Step;
			this.seq_seq_Obj[1][1] = this.sequence_Move0;
			this.seq_seq_Obj[1][2] = this.sequence_Move1;
			this.seq_seq_Obj[1][3] = this.sequence_Move2;

			this.seq_seq_Obj[2][0] = this.sequence_Juel0;
			this.seq_seq_Obj[2][1] = this.sequence_Juel1;
			this.seq_seq_Obj[2][2] = this.sequence_Juel2;
			this.seq_seq_Obj[2][3] = this.sequence_Juel3;
			this.seq_seq_Obj[2][4] = this.sequence_Juel4;

			this.seq_seq_Obj[3][0] = this.sequence_Door;

			// Clearing first keeps repeated calls from adding duplicate titles.
			this.comboBox1.Items.Clear();
			int group;
			for (group = 0; group < this.seq_seq_Obj.Length; group++) {
				int item;
				// The category title comes from its first sequence and is added before that
				// category is validated. So even when the check fails, every category up to and
				// including the failing one has an item.
				this.comboBox1.Items.Add(this.seq_seq_Obj[group][0].Name_Object);
				for (item = 0; item < this.seq_seq_Obj[group].Length; item++) {
					int addData = this.seq_seq_Obj[group][item].Add_Data;
					// Valid addresses run from 0 to dqrom.Length - 1. The message prints both
					// addresses as six hex digits; for example, 0x12345 is shown as 0x012345.
					if (addData >= dqrom.Length || addData < 0) {
						MessageBox.Show(String.Format("データアドレスエラー {0}[0x{1, 0:X6} at 0x{2, 0:X6}]",
													  this.seq_seq_Obj[group][item].Name_Object,
													  this.seq_seq_Obj[group][item].Add_Data,
													  this.seq_seq_Obj[group][item].Ref_Data),
													  "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						// The break leaves only the item loop, so the check after it stops the
						// category loop as well. Categories after the failing one get no combo
						// item.
						boNoError = false;
						break;
					}
				}
				if (!boNoError) {
					break;
				}
			}
			// This is always valid, because at least the first category's title was added before
			// any check could fail.
			comboBox1.SelectedIndex = 0;

			return boNoError;
		}

		/// <summary>
		/// Redraws every ground-page control for entry id of grounder, and finally opens that
		/// entry's floor on the map. The object list is filled using the category currently
		/// selected in comboBox1.
		/// </summary>
		private void groundOpen(int id) {	// フロアを開く

			// フィールド
			this.textGrEvAdd.Text = String.Format("0x{0, 0:X6}", grounder[id].addEv);
			this.textGrLocAdd.Text = "";
			// WinForms throws an exception if Items.Clear is called while DataSource is bound, so
			// the binding is removed first.
			this.listGrObj.DataSource = null;
			this.listGrObj.Items.Clear();

			// アドレス
			this.SetGroundAddress(id);

			// オブジェクト
			this.setGroundObj(id, this.comboBox1.SelectedIndex);

			// 移動先
			this.textGrToFl.Text = String.Format("0x{0, 0:X3}", grounder[id].floor);

			// フロア開く
			MapOpen(grounder[id].floor);
		}

		/// <summary>
		/// The five toolbar buttons step the ground number by -10, -1, 0, +1 or +10. Zero re-reads
		/// the number typed in tSPage.
		/// </summary>
		private void tS2Dec_Click(object sender, EventArgs e) {
			this.ChangeNowGround(-10);
		}

		private void tS2Minus_Click(object sender, EventArgs e) {
			this.ChangeNowGround(-1);
		}

		private void tS2Now_Click(object sender, EventArgs e) {
			this.ChangeNowGround(0);
		}

		private void tS2Plus_Click(object sender, EventArgs e) {
			this.ChangeNowGround(+1);
		}

		private void tS2Inc_Click(object sender, EventArgs e) {
			this.ChangeNowGround(+10);
		}

		/// <summary>
		/// Does nothing while romselect is 0. Otherwise it clears the selection rectangle, computes
		/// the new ground number from the tSPage text and diff, shows it again as three hex digits,
		/// and reopens it.
		/// </summary>
		private void ChangeNowGround(int diff) {
			if (romselect == 0) return;

			this.EraseSelectedArea();	// 矩形削除
			// Standard.CheckInput receives the text, the step, numGroundEv and radix 16. Its
			// result becomes the shared nowground that the other handlers use.
			nowground = Standard.CheckInput(this.tSPage.Text, diff, numGroundEv, 16);
			// Writes the number back in normalized form; for example, 26 becomes "01A".
			this.tSPage.Text = String.Format("{0, 0:X3}", nowground);

			this.groundOpen(nowground);
		}

		private void BtChFloor_Click(object sender, EventArgs e) {	// フロア切り替え

			// Points the current ground at the floor typed in textGrToFl, read as hex. It stores
			// the floor in dqrom, then in grounder, and then redraws.
			if (romselect == 0) return;

			// 読めないフロア番号は書かない
			int floor = Standard.GetInputValue(this.textGrToFl.Text, 16);
			// Values below 0 or at least numFloor are dropped before anything is written. The ROM
			// slot is ADDGRFIGURE + nowground * 2 because each ground keeps a two-byte floor
			// number, written under mask 65535.
			if (floor < 0 || floor >= numFloor) return;
			// 切り替え先記録
			Standard.BitSave( floor, dqrom, ADDGRFIGURE + nowground * 2, 65535);
			// 変数記録
			grounder[nowground].floor = floor;

			// Reopening shows the new floor in textGrToFl and loads its map.
			this.groundOpen(nowground);
		}

		/// <summary>
		/// Adds a record of the object type picked by comboBox1 (category) and comObj (type within
		/// it) to the current ground. Both selections must be 0 or more, or the array access throws
		/// IndexOutOfRangeException.
		/// </summary>
		private void butAddObj_Click(object sender, EventArgs e) {	// オブジェ追加

			if (romselect == 0) return;

			this.seq_seq_Obj[ this.comboBox1.SelectedIndex ] [ this.comObj.SelectedIndex ].AddRecordToFloor(dqrom, nowground);

			// Rewrites tSPage from nowground so the page field matches the ground that was just
			// edited, then redraws the page so the new record appears in the list.
			this.tSPage.Text = String.Format("{0, 0:X3}", nowground);
			this.groundOpen(nowground);
		}
	}
}
