/*
 * Builds the editor's table of field descriptors for the loaded ROM data in `dqrom`, one per map
 * attribute, entry list and placed-object kind. Each `ParamSequence` or `SolidLengthSequence`
 * receives a record size, one or two reference constants or a count, and parallel arrays of
 * offsets, masks and display names, followed by a long label and a short label. The first 27
 * `GroundObjectSequence` fields are then gathered into `seq_seq_Add`. The NPC, stair, movement,
 * item and door sequences are left out of that array. Last, `index_*` arrays are set to give
 * per-view column orders, two of which contain -1.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace DQ4_MAP
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Where an offset repeats inside one descriptor, its masks share no set bits, as with
		/// NPC0's 63 and 16320 at offset 0, or Juel1's 12, 48 and 16777152 at offset 3. The four
		/// trailing integers of `GroundObjectSequence` are -1 or positions in the name array. For
		/// NPC0, 1, 3 and 4 pick 画像, X and Y. For Step, 4, 5 and 7 pick X, Y and 移動先階段移動.
		/// `seq_seq_Add` must be built after the fields it lists are assigned, because the array
		/// initializer copies each field's value at that moment and would store null for any field
		/// not yet set.
		/// </summary>
		private void DQ4_Init()
		{
			//音楽固定マップの設定
			sequence_Music_Fix = new GroundObjectSequence(new ParamSequence(true, dqrom,
				2, REF1_MUSIC_FIX, REF1_MUSIC_FIX_DATA, 511, new int[] { 0 }, new int[] { 65535 },
				new string[] { "音楽" },"音楽","音楽固定マップ"), -1, -1, -1, -1);
			//アウト時処理の設定
			sequence_Exec_Out = new GroundObjectSequence(new ParamSequence(true, dqrom,
				3, REF1_EXEC_OUT, REF1_EXEC_OUT_DATA, 1, new int[] { 0 }, new int[] { 16777215 },
				new string[] { "アドレス" }, "アウト時処理","アウト時処理"), -1, -1, -1, -1);
			//動き制御の設定
			sequence_Control_Move = new GroundObjectSequence(new ParamSequence(true, dqrom,
				3, REF1_CONTROL_MOVE, REF1_CONTROL_MOVE_DATA, 1, new int[] { 0 }, new int[] { 255 },
				new string[] { "Entry" },"動き制御","動き制御"),-1,-1,-1,-1);
			//相対速度の設定
			sequence_Speed_Floor = new GroundObjectSequence(new ParamSequence(true, dqrom,
				8, REF1_SPEED_FLOOR, REF1_SPEED_FLOOR_DATA, 1, new int[] { 0, 2, 4, 6 }, 
				new int[] { 65535, 65535, 65535, 65535 },
				new string[] { "上", "右", "下", "左" },"相対速度","相対速度"),-1,-1,-1,-1);
			//見た目位置の設定
			sequence_Sight_In = new GroundObjectSequence(new ParamSequence(true, dqrom,
				4, REF1_SIGHT_IN, REF1_SIGHT_IN_DATA, 1, new int[] { 0, 2 }, new int[] { 65535, 65535 },
				new string[] { "X", "Y" },"進入時視点","進入時視点"), -1, -1, -1, -1);
			//外部隠すの設定
			sequence_Hide_Outside = new GroundObjectSequence(new ParamSequence(true, dqrom,
				8, REF1_HIDE_OUTSIDE, REF1_HIDE_OUTSIDE_DATA, 1, new int[] { 0, 2, 4, 6 },
				new int[] { 65535, 65535, 65535, 65535 },
				new string[] { "上", "右", "下", "左" },"外部隠す","外部隠す"), -1, -1, -1, -1);
			//BG3存在の設定
			sequence_Exist_BG3 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				6, REF1_EXIST_BG3, 0x9c55, 1, new int[] { 0, 0, 1, 2,3, 4 }, 
				new int[] { 3, 2044, 4088, 16368, 192, 1023 },
				new string[] { "?", "X","Y", "アドレス", "?","色" },"BG3存在","BG3存在"), -1, -1, -1, -1);
			//フィールドになるの設定
			sequence_Become_Field = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				8, REF1_BECOME_FIELD, REF1_BECOME_FIELD_DATA, 1, new int[] { 2},
				new int[] { 16368},
				new string[] {"フィールド"},"フィールドになる","フィールドになる"), -1, -1, -1, -1);
			//BG処理の設定
			sequence_Exec_BG = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				3, REF1_EXEC_BG,REF1_EXEC_BG_DATA, 1, new int[] { 0 }, new int[] { 16777215 },
				new string[] { "アドレス" },"BG処理","BG処理"), -1, -1, -1, -1);
			//端を広げるの設定
			sequence_Spread_Border = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				2, REF1_SPREAD_BORDER, REF1_SPREAD_BORDER_DATA, 1, new int[] { 0, 0 }, 
				new int[] { 7, 2040 },new string[] {"Lay","方角"},"端を広げる","端を広げる"), -1, -1, -1, -1);
			//屋根の設定
			sequence_Roof = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				6, REF1_ROOF, REF1_ROOF_DATA, 255, new int[] { 0 }, new int[] { 3 },
				new string[] {"?"},"屋根","屋根"), -1, -1, -1, -1);
			//屋根BGの設定
			sequence_Roof_BG = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				3,REF1_ROOF_BG,REF1_ROOF_BG_DATA, 1, new int[] { 0 }, new int[] { 3 },
				new string[] {"?"},"屋根BG","屋根BG"), -1, -1, -1, -1);
			//屋根切り替え1の設定
			sequence_Roof_Point1 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				5, REF1_ROOF_POINT1, REF1_ROOF_POINT1_DATA, 255,new int[] { 0 }, new int[] { 3 },
				new string[] {"?"},"屋根切り替え1","屋根切り替え1"), -1, -1, -1, -1);
			//屋根切り替え2の設定
			sequence_Roof_Point2 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				5, REF1_ROOF_POINT2, REF1_ROOF_POINT2_DATA, 1, new int[] { 0 }, new int[] { 3 },
				new string[] {"?"},"屋根切り替え2","屋根切り替え2"), -1, -1, -1, -1);
			//アニメ通行の設定
			sequence_Anime_Pass = new GroundObjectSequence(new ParamSequence(true, dqrom,
				2, REF1_ANIME_PASS, REF1_ANIME_PASS_DATA, 1, new int[] { 0 }, new int[] { 3 }, 
				new string[] { "?" },"アニメ通行","アニメ通行"), -1, -1, -1, -1);
			//フィールド通行大きさの設定
			sequence_Field_Pass_Size = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				2, REF1_FIELD_PASS_SIZE,REF1_FIELD_PASS_SIZE_DATA, 1, new int[] { 0 }, new int[] { 511 },
				new string[] { "Width" },"フィールド通行大きさ","フィールド通行大きさ"), -1, -1, -1, -1);
			//キャラ表示処理の設定
			sequence_Representation_Chara = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 
				3,REF1_REPRESENTATION_CHARA,REF1_REPRESENTATION_CHARA_DATA,
				1, new int[] { 0 }, new int[] { 16777215 }, 
				new string[] { "アドレス"},"キャラ表示処理","キャラ表示処理"), -1, -1, -1, -1);
			//戦闘情報の設定
			sequence_Information_Battle = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 
					4,REF1_INFORMATION_BATTLE,REF1_INFORMATION_BATTLE_DATA, 1, 
					new int[] { 0,1,2 }, new int[] { 255, 255,65535 },
					new string[] { "エンカウント", "戦闘背景","フローミ"},"戦闘情報","戦闘情報"), -1, -1, -1, -1);
			//パーティー処理の設定
			sequence_Exec_Party = new GroundObjectSequence(
				new ParamSequence(true, dqrom,
					3,REF1_EXEC_PARTY,REF1_EXEC_PARTY_DATA, 1, new int[] { 0 }, 
					new int[] { 16777215 },new string[] { "アドレス" },"パーティー処理","パーティー処理"), 
					-1, -1, -1, -1);
			//パーティー移動の設定
			sequence_Shadow_Party = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 
					3,REF1_SHADOW_PARTY,REF1_SHADOW_PARTY_DATA, 1, 
					new int[] { 0 }, new int[] { 16777215 }, 
					new string[] { "アドレス" },"パーティー表示","パーティー表示"), -1,-1,-1,-1);
			//主人公制御の設定
			sequence_Exec_Hero = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				3,REF1_EXEC_HERO,REF1_EXEC_HERO_DATA,1, new int[] { 0 }, new int[] { 16777215 },
				new string[] { "アドレス" },"主人公制御","主人公制御"), -1, -1, -1, -1);
			//配置バージョンの設定
			sequence_Version_People = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 
					3,REF1_VERSION_PEOPLE,REF1_VERSION_PEOPLE_DATA,1, 
					new int[] { 0 }, new int[] { 16777215 }, 
					new string[] { "アドレス" },"配置バージョン","配置バージョン"), -1, -1, -1, -1);
			//地形処理の設定
			sequence_Landform = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 
					4, REF1_LANDFORM,REF1_LANDFORM_DATA,1, 
					new int[] { 0, 0, 1 }, new int[] { 1, 14, 16777215 }, 
					new string[] { "?", "?", "アドレス" },"地形処理","地形処理"), -1, -1, -1, -1);
			//移動配置の設定
			sequence_Landform2 = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 
					4,REF1_LANDFORM2,REF1_LANDFORM2_DATA, 1,
					new int[] { 0, 0, 1 }, new int[] { 1, 14, 16777215 },
					new string[] { "?", "?", "アドレス" },"移動配置","移動配置"), -1, -1, -1, -1);
			//アニメチップの設定
			sequence_Anime_Chip = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 
					3,REF1_ANIME_CHIP,REF1_ANIME_CHIP_DATA,1, 
					new int[] { 0 }, new int[] { 16777215 }, 
					new string[] { "アドレス" },"チップ処理","チップ処理"), -1, -1, -1, -1);
			//パレットの設定
			sequence_Palette = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 
					3, REF1_PALETTE, REF1_PALETTE_DATA, 1, new int[] { 0 }, new int[] { 16777215 }, 
					new string[] { "アドレス" },"パレット処理","パレット処理"), -1, -1, -1, -1);
			//地域データ2の設定
			sequence_Worldarea = new GroundObjectSequence(new ParamSequence(false, dqrom, 
				1, -1,REF1_WORLDAREA_DATA, 1024, 
				new int[] {  0 }, new int[] { 255 }, 
				new string[] { "番号"},"地域データ2","地域データ2"), -1, -1, -1, -1);
			//BG12ENTRYの設定
			sequence_BG12_Entry = new SolidLengthSequence(dqrom, 9, REF1BG12ENTRY, numBG12entry, 
				new int[] { 0, 1, 2, 3, 4,6 },
				new int[] { 255, 255, 255, 255, 65535, 16777215 },
				new string[] { "ID","画像","向き", "X", "Y","？", "？", "？","？", "アドレス" ,"アドレス"},
				"BG12","B");
			//BG3ENTRYの設定
			sequence_BG3_Entry = new SolidLengthSequence(dqrom, 9, REF1BG3ENTRY, numBG3entry, new int[] { 0, 1, 2, 3, 4,6 },
				new int[] { 255, 255, 255, 255, 65535, 16777215 },
				new string[] { "ID","画像","向き", "X", "Y", "？", "？", "？","？", "アドレス" ,"アドレス"},
				"BG12","B");
			//PASSENTRYの設定
			sequence_Pass_Entry = new SolidLengthSequence(dqrom, 8, REF1PASSENTRY, numPassentry, 
				new int[] { 0, 3, 4, 5, 6, 7 },
				new int[] { 16777215, 255, 255, 255, 255, 255 },
				new string[] { "ID","画像", "向き", "X", "Y", "？", "？", "？","？", "アドレス" ,"アドレス"},
				"通行","P");
			//MP1ENTRYの設定
			sequence_MapParts1_Entry = new SolidLengthSequence(dqrom, 8, REF1MP1ENTRY, numMP1entry, 
				new int[] { 0, 1, 3, 5 },new int[] { 1023, 262140, 65532,16777215},
				new string[] { "ID","画像","向き", "X", "Y", "？", "？", "？","？", "アドレス" ,"アドレス"},
				"MP1","MP1");
			//MP2ENTRYの設定
			sequence_MapParts2_Entry = new SolidLengthSequence(dqrom, 8, REF1MP2ENTRY, numMP2entry,
				new int[] { 0, 1, 3, 5 }, new int[] { 1023, 262140, 65532,16777215},
				new string[] { "ID","画像","向き", "X", "Y", "？", "？", "？","？", "アドレス" ,"アドレス"},
				"MP2","MP2");
			//GaouBangou1ENTRYの設定
			sequence_GazouBangou1_Entry = new SolidLengthSequence(dqrom, 7,REF1GAZOUBAN1,numGazouBan1,
				new int[] {0,2,4},new int[]{65535,65535,16777215},
				new string[] { "ID","画像","向き", "X", "Y", "？", "？", "？","？", "アドレス" ,"アドレス"},
				"GB1","GB1");
			//GaouBangou2ENTRYの設定
			sequence_GazouBangou2_Entry = new SolidLengthSequence(dqrom, 7, REF1GAZOUBAN2, numGazouBan2,
				new int[] {0, 2, 4},new int[]{ 65535, 65535, 16777215},
				new string[] { "ID","画像","向き", "X", "Y", "？", "？", "？", "？","アドレス", "アドレス"},
				"GB2","GB2");
			//WorldENTRYの設定
			sequence_World_Entry = new SolidLengthSequence(dqrom, 9, REF1WORLDENTRY, numWorldEntry, 
				new int[] { 0, 1, 2,3,4,6 }, new int[] { 255, 255, 255, 255, 
					1023, 16777215 },
				new string[] { "横", "縦", "開始横","開始縦", "パターン","アドレス" },
				"ワールドマップ","W");
			//FloorENTRYの設定
			sequence_Floor_Entry = new SolidLengthSequence(dqrom, 8, REF1FLOOR, numFloor, 
				new int[] { 0, 1, 2, 4, 6 },
				new int[] { 2047, 16376, 65472, 65535, 65535 },
				new string[] { "BG1", "BG2", "通行","色","名前"},
				"フロア","F");
			//FloorBG3ENTRYの設定
			sequence_FloorBG3_Entry = new SolidLengthSequence(dqrom, 6, 0x9c55, numFloorBG3, 
				new int[] {0,0,1,2,3,4}, new int[] { 3,2044,4088,16368,192,1023 },
				new string[] {"？","X","Y","BG3","？","色"},"フロアBG3","F");
			//NPC0の設定
			sequence_NPC0 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				10, REF1ENTNPC0,REF1NPC0, numNPC0,
				new int[] { 0,0,1,2,3,4,4,4,4,5,8 }, 
				new int[] { 63,16320,192,511,1022,28, 32,64,128,16777215, 65535 },
				new string[] {"ID", "画像","向き", "X", "Y","？","？", "？", "？", "アドレス","メッセージ"},
				"NPC0","NPC0"),1,3,4,-1);
			//NPC1の設定
			sequence_NPC1 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				11,REF1ENTNPC1,REF1NPC1,numNPC1,
				new int[] {0,0,1,2,3,4,4,4,4,5,8},
				new int[] { 63,16320,192,511,1022,28, 32,64,128,16777215, 16777215},
				new string[] {"ID", "画像","向き", "X", "Y", "？","？","？","？", "アドレス","アドレス" },
				"NPC1","NPC1"), 1, 3, 4,-1);
			//NPC2の設定
			sequence_NPC2 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				4, REF1ENTNPC2,REF1NPC2, numNPC2,
				new int[] { 0,  1 }, new int[] { 255,16777215 }, 
				new string[] {"ID", "アドレス" }, "NPC2","NPC2"),-1,-1,-1,-1);
			//階段移動の設定
			sequence_Step = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				7, REF1ENTSTEP, REF1STEPDATA, numStepData, 
				new int[] { 0, 0, 1, 3, 1, 2, 4, 4, 6 }, 
				new int[] {1, 2046, 24, 384,16352, 32704, 30, 131040,2  },
				new string[] {"配置", "フロア","通行上位", "通行下位","X", "Y", "表示部分", "移動先階段移動" ,"効果音"},
				"階段移動","階"),-1,4,5,7);
			//横線型移動の設定
			sequence_Move0 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				8, REF1ENTMOVE0, REF1MOVE0DATA, numMove0Data, 
				new int[] { 0, 0, 1, 5, 1, 2, 3, 5, 5, 7 },
				new int[] { 1, 2046, 24, 3,16352, 32704, 65408, 60, 262080, 4},
				new string[] {"配置", "フロア","通行上位", "通行下位", "X", "Y", "右端","表示部分", "移動先座標", "効果音"},
				"横線型移動","━"),-1,4,5,8);
			//縦線型移動の設定
			sequence_Move1 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				8, REF1ENTMOVE1, REF1MOVE1DATA, numMove1Data, 
				new int[] { 0, 0, 1, 5, 1, 2, 3, 5, 5, 7 },
				new int[] { 1, 2046, 24, 3, 16352, 32704,  65408, 60, 262080,4 },
				new string[] {"配置", "フロア","通行上位", "通行下位", "X", "Y", "下端","表示部分", "移動先座標", "効果音"},
				"縦線型移動","┃"), -1, 4, 5,8);
			//長方形型移動の設定
			sequence_Move2 = new GroundObjectSequence(new ParamSequence(true, dqrom,
				8, REF1ENTMOVE2, REF1MOVE2DATA, numMove2Data, 
				new int[] { 0, 0, 0, 5,0, 2, 3, 4,5, 7 }, 
				new int[] { 1, 30, 96, 24, 65408, 511, 1022, 2044,131040,2 },
				new string[] {"配置", "演出", "通行上位", "通行下位", "X", "Y","右端","下端", "移動先座標", "効果音" },
				"長方形型移動","■"), -1, 4, 5, -1);
			//アイテムの設定
			sequence_Juel0 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				7, REF1ENTJUEL0, REF1JUEL0DATA, numJuel0Data,new int[] { 0, 0, 3, 0,1, 2, 3,5,5 },
				new int[] { 1, 62, 12, 192,511, 1022,65520,7,65528 },
				new string[] {"配置", "収納物", "通行上位", "通行下位","X", "Y","アイテム","フラグ下位","フラグ上位"},
				"アイテム","宝"),-1,4,5,-1);
			//ゴールドの設定
			sequence_Juel1 = new GroundObjectSequence(new ParamSequence(true, dqrom,8, REF1ENTJUEL1,
				REF1JUEL1DATA, numJuel1Data, 
				new int[] { 0, 0, 3, 0, 1, 2, 3,3, 6, 6 }, 
				new int[] { 1, 62, 12, 192, 511, 1022, 48, 16777152,7,65528 },
				new string[] {"配置", "収納物", "通行上位", "通行下位", "X", "Y","倍率", "金額","フラグ下位", "フラグ上位"},
				"ゴールド","金"), -1, 4, 5, -1);
			//メッセージの設定
			sequence_Juel2 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				6, REF1ENTJUEL2, REF1JUEL2DATA, numJuel2Data, 
				new int[] { 0, 0, 3, 0, 1, 2, 3,3,4 },
				new int[] { 1, 62, 12, 192, 511, 1022, 16,32,65535 },
				new string[] {"配置", "収納物", "通行上位", "通行下位", "X", "Y","不明", "レミラーマ", "メッセージ" },
				"メッセージ","飾"),-1,4,5,-1);
			//モンスターの設定
			sequence_Juel3 = new GroundObjectSequence(
				new ParamSequence(true, dqrom, 7,REF1ENTJUEL3,REF1JUEL3DATA, numJuel3Data,
				new int[] { 0, 0, 3, 0, 1, 2, 3, 5,5  }, 
				new int[] { 1, 62, 12, 192, 511, 1022, 65520, 7,65528},
				new string[] {"配置", "収納物", "通行上位", "通行下位", "X", "Y", "モンスター","フラグ下位", "フラグ上位"},
					"モンスター","怪"), 
					-1, 4, 5, -1);
			//処理の設定
			sequence_Juel4 = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				9, REF1ENTJUEL4,REF1JUEL4DATA,numJuel4Data,
				new int[] { 0, 0, 3, 0, 1, 2, 3, 3,3,4, 7,7 },
				new int[] { 1, 62, 12, 192, 511,1022, 16,32,192,16777215, 7,65528 },
				new string[] {"配置", "収納物", "通行上位", "通行下位", "X", "Y", "不明", 
					"レミラーマ", "未使用","アドレス","フラグ下位","フラグ上位"},"処理","調"),-1,4,5,-1);
			//扉の設定
			sequence_Door = new GroundObjectSequence(new ParamSequence(true, dqrom, 
				8, REF1ENTDOOR, REF1DOORDATA, numDoorData,
				new int[] { 0, 0, 3,1,1,2, 4, 5, 6 },
				new int[] { 1, 1022,192,12,8176, 16352, 255, 255, 65535  },
				new string[] {"配置", "演出", "通行上位", "通行下位", "X", "Y", "種類","フラグ", "番号"}
				,"扉","扉"),-1,4,5,-1);
			//###################################
			//個別処理の組込
			seq_seq_Add = new GroundObjectSequence[]{
				sequence_Music_Fix,//音楽固定マップの設定
				sequence_Exec_Out,//アウト時処理の設定
				sequence_Control_Move,//動き制御の設定
				sequence_Speed_Floor,//相対速度の設定
				sequence_Sight_In,//見た目位置の設定
				sequence_Hide_Outside,//外部隠すの設定
				sequence_Exist_BG3,//BG3存在の設定
				sequence_Become_Field,//フィールドの設定
				sequence_Exec_BG,//BG処理の設定
				sequence_Spread_Border,//端を広げるの設定
				sequence_Roof,//屋根の設定
				sequence_Roof_BG,//屋根BGの設定
				sequence_Roof_Point1,//屋根切り替え1の設定
				sequence_Roof_Point2,//屋根切り替え2の設定
				sequence_Anime_Pass,//アニメ通行の設定
				sequence_Field_Pass_Size,//フィールド通行大きさの設定
				sequence_Representation_Chara,//キャラ表示処理の設定
				sequence_Information_Battle,//戦闘情報の設定
				sequence_Exec_Party,//パーティー処理の設定
				sequence_Shadow_Party,//パーティー移動の設定
				sequence_Exec_Hero,//主人公制御の設定
				sequence_Version_People,//配置バージョンの設定
				sequence_Landform,//地形処理の設定
				sequence_Landform2,//移動配置の設定
				sequence_Anime_Chip,//アニメチップの設定
				sequence_Palette,//パレットの設定
				sequence_Worldarea,//地域データ2の設定
			};
			//###################################
			//BG12の表示に使うインデックス
			index_BG12 = new int[] { 0, 1, 2, 3, 5, 4 };
			//BG3の表示に使うインデックス
			index_BG3 = new int[] { 0, 1, 2, 3, 5, 4 };
			//通行の表示に使うインデックス
			index_Pass = new int[] { 3, 4, 1, 2, 0, -1 };
			//ワールドの表示に使うインデックス
			index_World = new int[] { 0, 1, 2, 3, 5, 4 };
			//MP1の表示に使うインデックス
			index_MP1 = new int[] { 0, 1, 2, 3 };
			//MP2の表示に使うインデックス
			index_MP2 = new int[] { 0, 1, 2, 3 };
			//GB1の表示に使うインデックス
			index_GB1 = new int[] { 0, 1, 2};
			//GB2の表示に使うインデックス
			index_GB2 = new int[] { 0, 1, 2};
			//フロアの表示に使うインデックス
			index_Floor = new int[] { 0, 1, 2, 4, 3 , -1};
			//フロアBG3の表示に使うインデックス
			index_FloorBG3 = new int[] { 0, 1, 2, 3, 4, 5 , -1};
		}
	}
}
