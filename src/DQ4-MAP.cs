/*
 * Edits the floor data of the ROM image in dqrom for the form. The current floor's object and
 * address records are listed through the sequence tables seq_seq_Obj and seq_seq_Add. Form5 or
 * Form7 then edits, deletes, pastes or moves a record, and groundOpen redraws afterwards. The list
 * builders and click handlers share objectNumbering and addressNumbering, whose positions must
 * match the list box rows. For DQ3 the object list comes from researchGrEv, which walks the
 * floor's event script and collects the indices it references. WorldMap turns a world map into
 * deduplicated 4x4 blocks and packs the index grid with a sliding-window compressor.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace DQ4_MAP
{
	public partial class Form1 : System.Windows.Forms.Form
	{
//**** begin DQ44 ----------------Form
		public static int Type_Game = 1;//TypeGameの値(0:DQ4、1:DQ6、2:DQ3)

		public static int[] threestart = new int[5]; //三重消点の開始アドレス
		public static int[] threeend = new int[5]; //三重消点の終了アドレス
		public static bool[] usebank = new bool[96];
//**** end DQ44 ----------------Form

//**** begin DQ44  - メソッド定義

		private void butDelObj_Click(object sender, System.EventArgs e)
		{
			if (listGrObj.Items.Count == 0 || listGrObj.SelectedIndex < 0) return;
			int Addr = (int)listGrObj.SelectedValue;
			int c = objectNumbering[listGrObj.SelectedIndex].Kind;


				// The record's parameters go into paste_Obj before it is deleted, so
				// butPasteObj_Click can rebuild the same record on whatever floor is open.
				paste_Obj = new PasteGroundObject(seq_seq_Obj[comboBox1.SelectedIndex][c].GetAllParam(dqrom,Addr),comboBox1.SelectedIndex,c);			
				seq_seq_Obj[comboBox1.SelectedIndex][c].DelRecordFromFloor(dqrom, nowground,Addr);

				tSPage.Text = string.Format("{0, 0:X3}", nowground);
				groundOpen(nowground);
		}
		private void butPasteObj_Click(object sender, System.EventArgs e)
		{

			if(romselect == 0 || paste_Obj == null)
				return;
			// Pasting needs a loaded ROM (romselect nonzero) and an earlier delete; a new slot is
			// appended to the current floor, then filled with the saved parameters.
			int Addr = seq_seq_Obj[paste_Obj.Selected_High][paste_Obj.Selected_Low].AddRecordToFloor(dqrom,nowground);
			seq_seq_Obj[paste_Obj.Selected_High][paste_Obj.Selected_Low].SetAllParam(paste_Obj.GetAllParam(),dqrom,Addr);
			tSPage.Text = string.Format("{0, 0:X3}", nowground);
			groundOpen(nowground);
		}





		private void setGroundObj(int id, int selected)
		{
			//オブジェクト一覧の変更
			objectNumbering = new List<numberingdata>();
			comObj.Items.Clear(); //comboBox操作
			if ((TypeGame)Type_Game != TypeGame.DQ3) {
				// Each kind j reports its first record loc and count num for this floor, and
				// records loc to loc+num-1 become rows with Kind j; loc 0x12 and num 3 give rows
				// 012, 013 and 014.
				for (int j = 0; j < seq_seq_Obj[selected].Length; j++) {
					int num = 0, loc = 0;
					comObj.Items.Add (seq_seq_Obj [selected] [j].Name_Show ()); //comboBox操作
					seq_seq_Obj [selected] [j].GetFloorInfo (dqrom, nowground, ref loc, ref num); //オブジェクトデータの大きさ
					for (int s = 0; s < num; s++) {

						objectNumbering.Add (new numberingdata (string.Format ("{0}_{1, 0:X3} (X: {2, 0:X3}, Y: {3, 0:X3})",
							seq_seq_Obj [selected] [j].Name_Show (), loc + s, seq_seq_Obj [selected] [j].X (dqrom, loc + s), seq_seq_Obj [selected] [j].Y (dqrom, loc + s)),
							loc + s, j));
					}
				}
			} else {
				// The event scan refills grounder[nowground]'s lists before they are read below.
				researchGrEv(nowground); //オブジェクト情報取得
				// Row selected supplies the lists for the chosen group, pairing sequence i with
				// list i, so the group must not have more sequences than its row has lists (3, 4,
				// 5 and 1).
				List<int>[][] liCell = new List<int>[][] {
					new List<int>[] { grounder [nowground].npc0, grounder [nowground].npc1, grounder [nowground].npc2 },
					new List<int>[] { grounder [nowground].step, grounder [nowground].move0, grounder [nowground].move1, grounder [nowground].move2 },
					new List<int>[] { grounder [nowground].juel0, grounder [nowground].juel1, grounder [nowground].juel2, grounder [nowground].juel3, grounder [nowground].juel4 },
					new List<int>[] { grounder [nowground].door } };
				for (int i = 0; i < seq_seq_Obj [selected].Length; i++) {
					comObj.Items.Add (seq_seq_Obj [selected] [i].Name_Show ()); //comboBox操作

					for (int j = 0; j < liCell [selected] [i].Count; j++) {
						objectNumbering.Add (new numberingdata (string.Format ("{0}_{1, 0:X3} (X: {2, 0:X3}, Y: {3, 0:X3})",
							seq_seq_Obj [selected] [i].Name_Show (), liCell [selected] [i] [j], seq_seq_Obj [selected] [i].X (dqrom, liCell [selected] [i] [j]), seq_seq_Obj [selected] [i].Y (dqrom, liCell [selected] [i] [j])),
							liCell [selected] [i] [j], i));
					}
				}
			}
			comObj.SelectedIndex=0;//comboBox操作
			// Binding objectNumbering last makes SelectedIndex in the click handlers point at the
			// same entry as the row.
			listGrObj.DataSource = objectNumbering;
			//表示
			listGrObj.DisplayMember = "showName";
			listGrObj.ValueMember = "realValue";
		}
		// 入口情報等を探す
		private int researchGrEv(int gr)
		{

			// Walks the script from grounder[gr].addEv one instruction at a time, following calls
			// through JmpStack. Returns the address of the first opcode flagged in opdanger, or -1
			// when the script returned out of its top level; allevchecked is true only in that
			// second case.
			int addr = grounder[gr].addEv;
			int cell;
			int op, adc;
			int datm = -1;
			ArrayList JmpStack = new ArrayList(); // ジャンプスタック
			bool found;
			// 各種情報リセット
			grounder[gr].Init();

			// This entry is the top-level frame: a return taken at idx 0 pops it, drives idx to -1
			// and ends the loop.
			JmpStack.Add(0); // 初期値
			int idx = 0;
			bool flg = false;
			// Every continue still runs addr += oplength[op], so jump targets are set minus 4 and
			// the fixed addr += n cases add on top of that step.
			for (; !flg && idx >= 0; addr += oplength[op])
			{
				op = dqrom[addr];
				switch (op)
				{

				case 0x22:
					// For opcode 0x22 the three-byte address after it picks the case; listed
					// targets take the 16-bit word two bytes before the instruction as an index
					// and keep it only below the matching count, so a word of 5 with numStepData 5
					// is dropped.
					adc = Standard.GetAddress1(dqrom, addr + 1);
					switch (adc)
					{
					case 0xC996F:
						continue;
					case 0x614BB:
						cell = Standard.BitLoad(dqrom,addr-2,0xffff);
						if (cell >= numStepData)
							continue;
						grounder[gr].step.Add(cell);
						continue;

					case 0x614D5:
						cell = Standard.BitLoad(dqrom,addr - 2,0xffff);
						if (cell >= numMove0Data)
							continue;
						grounder[gr].move0.Add(cell);
						continue;
					case 0x614EF:
						cell = Standard.BitLoad(dqrom,addr - 2,0xffff);
						if (cell >= numMove1Data)
							continue;
						grounder[gr].move1.Add(cell);
						continue;
					case 0x61509:
						cell =Standard.BitLoad(dqrom, addr - 2,0xffff);
						if (cell >= numMove2Data)
							continue;
						grounder[gr].move2.Add(cell);
						continue;
					case 0x62407:
						cell = Standard.BitLoad(dqrom, addr - 2, 0xffff);
						if (cell >= numDoorData)
							continue;
						grounder[gr].door.Add(cell);
						continue;
					case 0x66696:
						cell = BitConverter.ToUInt16(dqrom,addr-2);
						if (cell >= numJuel0Data)
							continue;
						grounder[gr].juel0.Add(cell);
						continue;
					case 0x666AF:
						cell = BitConverter.ToUInt16(dqrom,addr-2);
						if (cell >= numJuel1Data)
							continue;
						grounder[gr].juel1.Add(cell);
						continue;
					case 0x666C8:
						cell = BitConverter.ToUInt16(dqrom,addr-2);
						if (cell >= numJuel2Data)
							continue;
						grounder[gr].juel2.Add(cell);
						continue;
					case 0x666E1:
						cell = BitConverter.ToUInt16(dqrom, addr - 2);
						if (cell >= numJuel3Data)
							continue;
						grounder[gr].juel3.Add(cell);
						continue;
					case 0x666FA:
						cell = BitConverter.ToUInt16(dqrom,addr-2);
						if (cell >= numJuel4Data)
							continue;
						grounder[gr].juel4.Add(cell);
						continue;
					case 0x691AD:
						addr += 5;
						continue;
					case 0x69234:
						addr += 5;
						continue;
					case 0x6928E:
						addr += 5;
						continue;
					case 0x738E2:
						addr += 5;
						continue;
					case 0x75828:
						found = false;
						cell = Standard.BitLoad(dqrom,addr-2,0xffff);
						// Only npc1 and npc2 skip an index already collected; the other lists keep
						// repeats.
						for (int i = 0; i < grounder[gr].npc1.Count; i++)
							if (grounder[gr].npc1[i] == cell)
								found = true;
						if (found)
							continue;
						if ( cell >= numNPC1)
							continue;
						grounder[gr].npc1.Add(cell);
						continue;
					case 0x758DE:
						found = false;
						cell = Standard.BitLoad(dqrom, addr - 2,0xffff);
						for (int i = 0; i < grounder[gr].npc2.Count; i++)
							if (grounder[gr].npc2[i] == cell)
								found = true;
						if (found)
							continue;
						if (cell >= numNPC2)
							continue;
						grounder[gr].npc2.Add(cell);
						continue;
					case 0x77365:
						grounder[gr].floor = Standard.BitLoad(dqrom, addr - 2, 0xffff);
						continue;
					case 0x773FE:
						addr += 3;
						continue;
					case 0x77470:
						addr += 3;
						continue;
					case 0x774AA:
						addr += 3;
						continue;
					case 0x774E4:
						addr += 3;
						continue;
					case 0x77791:
						addr += 4;
						continue;
					case 0x77808:
						addr += 8;
						continue;
					case 0x77843:
						// Pushes addr+3 and continues at the address stored at addr+4, which is
						// also shown in textGrLocAdd.
						JmpStack.Add(addr+3);
						idx++;
						textGrLocAdd.Text = string.Format("0x{0, 0:X6}", Standard.GetAddress1(dqrom, addr + 4));
						addr = Standard.GetAddress1(dqrom, addr + 4) - 4;
						continue;
					case 0x77851:
						addr += 3;
						continue;
					case 0x7785F:
						addr += 3;
						continue;
					case 0x7786D:
						addr += 3;
						continue;
					case 0x7787B:
						addr += 3;
						continue;
					case 0x77889:
						addr += 3;
						continue;
					case 0x778A5:
						addr += 3;
						continue;
					// Unlisted targets below 0xA0000 are stepped over; higher ones are entered as
					// subroutines with the call address pushed.
					default:
						if (adc < 0xA0000)
							continue;
						JmpStack.Add(addr);
						idx++;
						addr = Standard.GetAddress1(dqrom, addr + 1) - 4;
						continue;
					}
				case 0x6B:
					// A return resumes three bytes past the pushed address, plus the loop step for
					// opcode 0x6B.
					addr = (int)JmpStack[idx]+3;
					JmpStack.RemoveAt(idx);
					idx--;
					continue;
				default:
					break;
				}
				// A flagged opcode stops the scan even inside a call, which leaves idx at or above
				// 0 and allevchecked false.
				if (opdanger[op] == 1)
				{
					flg = true;
					datm = addr;
				}
			}
			if (idx >= 0) {
				grounder[gr].allevchecked = false;
			}else
				grounder[gr].allevchecked = true;
			return datm;
		}

		private void SetGroundAddress(int id)
		{
			// Each address sequence adds exactly one row. Kind holds the record count, and 0 marks
			// a floor with no record, which listGrAdd_Click uses to decide whether to create one.
			addressNumbering=new List<numberingdata>();
			for(int i=0;i<seq_seq_Add.Length;i++)
			{
				int loc=0,num=0;
				seq_seq_Add[i].GetFloorInfo(dqrom,nowground,ref loc,ref num);
				if(loc>=0&&num>0)
				{
					addressNumbering.Add(new numberingdata(seq_seq_Add[i].Name_Show()+":"+
					                                       loc.ToString("X3")+":"+
					                                       seq_seq_Add[i].GetParam(dqrom,loc,0).ToString("X6"),loc,num));
				}else
					addressNumbering.Add(new numberingdata(seq_seq_Add[i].Name_Show()+":なし",loc,0));
			}
			listGrAdd.DataSource=addressNumbering;
			//表示
			listGrAdd.DisplayMember="showName";
			listGrAdd.ValueMember="realValue";
		}
		


		private void listGrObj_Click(object sender, System.EventArgs e)
		{
			if (listGrObj.Items.Count == 0 || listGrObj.SelectedIndex < 0)
				return;

			int addr = (int)listGrObj.SelectedValue;
			int offkind = objectNumbering[listGrObj.SelectedIndex].Kind;
			// change_Object is the shared state that the dialog works on and that is read back
			// once it returns OK.
			change_Object = new ChangeObject(seq_seq_Obj[comboBox1.SelectedIndex][offkind], dqrom, addr);// ダイアログクラスのメモリ確保

			// Outside DQ4 the picture is switched off; when it stays on, the record's picture
			// parameter is drawn into charabitmap before the dialog opens.
			if ( (TypeGame)Type_Game != TypeGame.DQ4 )
				change_Object.Flag_Picture = false;

			//キャラモード ダイヤログのドロップダウンを合わせる
			if ( change_Object.Flag_Picture ) {
				makeCharaGraphic( seq_seq_Obj[comboBox1.SelectedIndex][offkind].GetParam( dqrom, addr, seq_seq_Obj[comboBox1.SelectedIndex][offkind].Graphic_Index() ) );
			}

			Form5 changeobj = new Form5();//ダイヤログ画面
			if (changeobj.ShowDialog() ==  DialogResult.OK)
			{
				seq_seq_Obj[comboBox1.SelectedIndex][offkind].SetAllParam(change_Object.GetAllParam(), dqrom, addr);

				objectNumbering[listGrObj.SelectedIndex] = new numberingdata( seq_seq_Obj[comboBox1.SelectedIndex][offkind].Name_Show( ) + string.Format( "{0, 0:X3} (X: {1, 0:X3}, Y: {2, 0:X3})",
				addr, seq_seq_Obj[comboBox1.SelectedIndex][offkind].X( dqrom, addr ), seq_seq_Obj[comboBox1.SelectedIndex][offkind].Y( dqrom, addr ) ), addr, offkind );
				int s = listGrObj.SelectedIndex;
				// Clearing and resetting DisplayMember makes the list box re-read the replaced
				// entry's text, then the selection is restored.
				listGrObj.DisplayMember = null;
				listGrObj.DisplayMember = "showName";
				listGrObj.SelectedIndex = s;
			}
		}
		private void listGrAdd_Click(object sender, System.EventArgs e)
		{
			if(listGrAdd.SelectedIndex<0)
				return;
			int addr = (int)listGrAdd.SelectedValue;
			int offkind = addressNumbering[listGrAdd.SelectedIndex].Kind;
			change_Object=new ChangeObject(seq_seq_Add[listGrAdd.SelectedIndex],dqrom,addr);
			change_Object.Flag_Picture=false;
			Form5 changeobj=new Form5();
			if(changeobj.ShowDialog()==DialogResult.OK)
			{
				// offkind is the record count; at 0 a record is appended and filled, then
				// GetFloorInfo reloads addr and offkind so the row shows the new index and count.
				if(offkind>0)
					seq_seq_Add[listGrAdd.SelectedIndex].SetAllParam(change_Object.GetAllParam(),dqrom,addr);
				else
				{
					addr=seq_seq_Add[listGrAdd.SelectedIndex].AddRecordToFloor(dqrom,nowground);
					seq_seq_Add[listGrAdd.SelectedIndex].SetAllParam(change_Object.GetAllParam(),dqrom,addr);
					seq_seq_Add[listGrAdd.SelectedIndex].GetFloorInfo(dqrom,nowground,ref addr,ref offkind);
				}
				addressNumbering[listGrAdd.SelectedIndex]=new numberingdata(seq_seq_Add[listGrAdd.SelectedIndex].Name_Show()+":"+
				                                                            addr.ToString("X3")+":"+
				                                                            seq_seq_Add[listGrAdd.SelectedIndex].GetParam(dqrom,addr,0).ToString("X6"),
				                                                            addr,offkind);
				int i=listGrAdd.SelectedIndex;
				listGrAdd.DisplayMember=null;
				listGrAdd.DisplayMember="showName";
				listGrAdd.SelectedIndex=i;
			}
		}
		



		/// <summary>
		/// Draws character entry id into a 16x24 charabitmap from six 8x8 tiles, two columns of
		/// three, using eight palettes from the colour table.
		/// </summary>
		void makeCharaGraphic(int id){
			int k, color;
			int start,gazouID;

			charabitmap = new System.Drawing.Bitmap(16,24);

			// パレットをいったん必要分だけ作る
			int[][,] bufpal = new int[8][,];
			int stpal = addColor + 0x10;
			int tileAdd;
			for(k = 0 ; k < 8; k++){
				// Each word at stpal selects a 32-byte palette of 16 colours; each 15-bit colour
				// splits into 5-bit channels scaled by 8, so 0x7FFF gives 248 for red, green and
				// blue.
				int addrx = addPal + (BitConverter.ToInt16(dqrom,stpal)<<0x5);
				bufpal[k] = new int[16,4];
				for(int i = 0; i < 16; i++){
					color = BitConverter.ToUInt16(dqrom,addrx);
					bufpal[k][i,0] = ((color&0x01F)<<0x3);
					bufpal[k][i,1] = ((color&0x3E0)>>0x2);
					bufpal[k][i,2] = ((color&0x7C00)>>0x7);
					addrx+=0x2;
				}
				stpal += 2;
			}
			// Entries are 100 bytes apart; the first word picks the gazouban1 table and the six
			// chip words start 52 bytes in.
			start = addcgraentry+id*100;
			gazouID = Standard.BitLoad(dqrom,start,0xffff);
			int imgAdd = addImg1 + gazouban1[gazouID].Gstart*2;
			start += 52;

			for(k = 0 ; k < 6 ; k++){
				int chipEntry = Standard.BitLoad(dqrom,start,0xffff);
				// The low 10 bits index the tile table, whose word times 32 gives the tile's
				// offset from addGRA1. Bits 10-12 choose one of the eight palettes and the 0xC000
				// bits go to MakeBMP8. Chip k lands at column k/3, row k%3, so k=4 is column 1,
				// row 1.
				int tileNum = BitConverter.ToUInt16(dqrom,imgAdd+(chipEntry&0x3FF)*2); //画像ロード
				tileAdd = (tileNum << 0x5) + addGRA1; //画像アドレス計算
				byte[] gtemp = new byte[0x20];
				Array.Copy(dqrom, tileAdd, gtemp, 0, 0x20);
				int[,] gtempimage = new int[8, 8];
				Standard.MakeImageData8(gtemp, gtempimage, false);
				Standard.MakeBMP8(charabitmap, k / 3 , k % 3, gtempimage, bufpal[Standard.BitLoad(dqrom,start,0x1C00)], Standard.BitLoad(dqrom,start,0xC000));
				start += 2;
			}
		}
		// オブジェクトの移動//
		private void btObjMove_Click(object sender, EventArgs e)
		{
			Form7 comob = new Form7();
			if(comob.ShowDialog() == DialogResult.OK)
			{
				// Mission 0 saves a record's parameters, deletes it here and writes them into a
				// new slot on floor dist.
				if(comob.GetMission()==0){
					int kind = comob.GetObjectKind(), id = comob.GetObjectID(), dist = comob.GetDistFloor();
					GroundObjectSequence seq = seq_seq_Obj[comboBox1.SelectedIndex][kind];
					int[] param = seq.GetAllParam(dqrom, id);
					seq.DelRecordFromFloor(dqrom, nowground, id);
					seq.SetAllParam(param, dqrom, seq.AddRecordToFloor(dqrom, dist));
				}else{
					int ad1 = comob.GetStartAddress();
					int ad2 = comob.GetInsertFloor();
					// From ad1+1 come four-byte entries, a floor word then a value word, ended by
					// 0xFFFF. The scan stops at floor ad2's entry or appends one, copying the
					// previous value word (0 if the list was empty) and writing a new terminator.
					int ct=ad1+1;
					while(true){
						if(BitConverter.ToUInt16(dqrom,ct)==ad2){
							break;
						}else if(BitConverter.ToUInt16(dqrom,ct)==0xFFFF){
							Standard.BitSave(ad2,dqrom,ct,0xFFFF);
							if(ct==ad1+1)
								Standard.BitSave(0,dqrom,ct+2,0xFFFF);
							else
								Standard.BitSave(BitConverter.ToUInt16(dqrom,ct-2),dqrom,ct+2,0xFFFF);
							Standard.BitSave(0xFFFF,dqrom,ct+4,0xFFFF);
							break;
						}
						ct+=4;
					}
					// Each value word from that entry to the end rises by one: entries (5,3),(8,4)
					// with ad2 8 become (5,3),(8,5), and ad2 9 appends (9,4) then makes it (9,5).
					while(BitConverter.ToUInt16(dqrom,ct)!=0xFFFF){
						ct+=2;
						Standard.BitSave(BitConverter.ToUInt16(dqrom,ct)+1,dqrom,ct,0xFFFF);
						ct+=2;
					}
				}


				groundOpen( nowground );
			}
		}
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( romselect == 1 )
				setGroundObj( nowground, comboBox1.SelectedIndex );
		}
		

		//マップパーツ作成系====================================================

		private void MakeMapChip(int[,] mpdata,Bitmap[] bmps,int num){
			// Each part has four words, one per 8x8 quarter (i&1 across, i>>1 down). A word holds
			// the imgdata index in bits 0-9, the palette in bits 10-12 and bits 14-15 for
			// MakeBMP8, so 0x4C05 gives tile 5, palette 3 and 1.
			int k;
			int a, b, c;
			for(k = 0 ; k < num ; k++){
				for(int i = 0 ; i < 4 ; i++){
					a = mpdata[k,i]&0x3FF;
					b = (mpdata[k,i]>>0xA) & 0x7;
					c = mpdata[k,i]>>0xE;
					Standard.MakeBMP8( bmps[k], (i&0x1) , i>>1 , imgdata[a], paldata[b], c);
				}
			}
		}


		private void ShowMapChip(int[,] mpdata,Bitmap[] bmps,int num){
			Bitmap imlast;
			Graphics ig;

			// The new bitmap is installed before the old one is disposed, so the picture box is
			// not left holding a disposed image.
			imlast = new Bitmap( picMapTip.Width, picMapTip.Height);
			Image oldImage = picMapTip.Image;
			picMapTip.Image = imlast;
			if(oldImage != null) oldImage.Dispose();
			ig = Graphics.FromImage(picMapTip.Image);

			for(int i = 0;i < Math.Min( num ,512); i++){
				// Parts go 16 per row, and i & 0x1F0 equals row times 16, so part 37 is drawn at
				// (80, 32); at most 512 parts are drawn.
				ig.DrawImage(bmps[i],(i&0xF)*16,(i&0x1F0),16,16);
			}
			picMapTip.Refresh();
			ig.Dispose();
		}

		private void GetMapParts(SquareData square, bool isBG3, bool isSupport){
			// Loads the parts set square.Parts for the BG3 or the other layer and records the set
			// and image table in the now* fields. It then decodes the tiles into imgdata and
			// builds the part bitmaps; isSupport skips the preview.
			int ad;
			int[,] data;
			//パーツ情報読み込み
			if(isBG3){
				ad = addMapParts2;
				nowparts2 = square.Parts;
			}else{
				ad = addMapParts1;
				nowparts1 = square.Parts;
			}
			// Each part is four 16-bit words, so the set starts Pstart*8 bytes into the parts
			// table.
			MapPartsEntry mp = isBG3?mp2entry[square.Parts]:mp1entry[square.Parts];
			//パーツデータ取得
			ad+=mp.GetPstart()*8;
			if(isBG3)
				nowgazouban2 = mp.GetGstart();
			else
				nowgazouban1 = mp.GetGstart();

			if(isBG3){
				mp2data = new int[mp.GetNum(),4];
				data = mp2data;
			}else{
				mp1data = new int[mp.GetNum(),4];
				data = mp1data;
			}
			for(int k = 0 ; k < mp.GetNum() ; k++){
				for(int i = 0 ; i < 4 ; i++){
					data[k,i] = BitConverter.ToUInt16(dqrom,ad);
					ad+=2;
				}
			}
			//画像番号情報読み込み
			GazouBangou gazouban = isBG3?gazouban2[nowgazouban2]:gazouban1[nowgazouban1];

			imgdata = new int[gazouban.GetNum()][,];
			ad = (isBG3?addImg2:addImg1) + gazouban.Gstart*2;
			for(int i=0;i<imgdata.Length;i++){
				// BG3 tiles take 16 bytes and the others 32, hence the shift by 4 or 5 and the
				// buffer size.
				int tileAdd = (Standard.BitLoad(dqrom,ad,0xffff)<<(isBG3?0x4:0x5)) + (isBG3?addGRA2:addGRA1);
				byte[] gtemp = new byte[isBG3?0x10:0x20];
				Array.Copy(dqrom, tileAdd, gtemp, 0, gtemp.Length);
				imgdata[i] = new int[8, 8];
				Standard.MakeImageData8(gtemp, imgdata[i],isBG3);
				ad+=2;
			}

			//マッププレビュー
			if(!isSupport)
			if(mp.GetNum()>512){
				// Shown when the set has more parts than the 512 that ShowMapChip draws; the else
				// belongs to this inner if, so neither branch runs when isSupport is set.
				buttonTipUP.Visible = true;
				buttonTipDOWN.Visible = true;
			}else{
				buttonTipUP.Visible = false;
				buttonTipDOWN.Visible = false;
			}
			// MakeMapChip reads the imgdata just filled, so it must follow the tile loop.
			MakeMapChip(data,isBG3?bmpparts8:bmpparts16,mp.GetNum());
			if(!isSupport)
				ShowMapChip(data,isBG3?bmpparts8:bmpparts16,mp.GetNum());
		}
	public class WorldMap : SquareData{
		public int pattern;
		public int partsOffset;
		public int[,] tileData;
		public List<WorldTile> worldtile;
		/// <summary>
		/// Size and position are stored in four-tile units and scaled up here; Write divides them
		/// back, so a width of 64 is saved as 16. index names the param slot of each field: 0
		/// width, 1 height, 2 left, 3 top, 4 add, 5 pattern.
		/// </summary>
		public WorldMap(byte[] rom,SolidLengthSequence sequence,int id,int[] index): base(rom,sequence,id,index) {
			width*=4;
			height*=4;
			left*=4;
			top*=4;
			//参照するパターンの取得
			pattern = param[index[5]];
		}
		public override void Write(int[] index){
			param[index[0]] = Width/4;
			param[index[1]] = Height/4;
			param[index[2]] = Left/4;
			param[index[3]] = Top/4;
			param[index[5]] = pattern;
			param[index[4]] = add;

		}
		//実地上マップの圧縮圧縮
		public void WorldCompact(){
			// Gives each 4x4 block of changedata an index in worldtile, reusing the index of an
			// identical block, and stores it in tileData. Blocks are found through a tree keyed by
			// the sum of their 16 cells. Smaller sums go left and larger ones right; equal sums
			// with different contents go down ctree.
			int k,l;
			worldtile=new List<WorldTile>();
			tileData=new int[Width/4,Height/4];
			//ヌルデータ追加
			worldtile.Add(new WorldTile(0,0));

			//木を構成
			for(int j=Top;j<Bottom;j+=4){
				for(int i=Left;i<Right;i+=4){
					WorldTile nowTile=new WorldTile(i,j);
					for(k=0;k<4;k++)
						for(l=0;l<4;l++)
							nowTile.sum+=changedata[i+l,j+k];
					// Entry 0 is a placeholder no block uses, so the search starts at 1. Following
					// a missing link first sets it to worldtile.Count, which the next pass finds
					// past the end and appends the block there.
					for(k=1;;){
						if(k>=worldtile.Count){
							//新規格納
							worldtile.Add(new WorldTile(nowTile));
							k=worldtile.Count-1;
							tileData[(i-Left)/4,(j-Top)/4]=k;
							break;
						}
						//ノードを漁る
						if(worldtile[k].sum<nowTile.sum){
							if(worldtile[k].rtree<0)
								worldtile[k].rtree=worldtile.Count;
							k = worldtile[k].rtree;
						}else if(worldtile[k].sum>nowTile.sum){
							if(worldtile[k].ltree<0)
								worldtile[k].ltree=worldtile.Count;
							k = worldtile[k].ltree;
						}else{
							//ノードの中身を調べる
							bool flag=true;
							// Equal sums are checked cell by cell: a block of all 1s and one
							// holding a single 16 both sum to 16 but differ.
							for(int m=0;m<4;m++){
								for(int n=0;n<4;n++){
									if(changedata[worldtile[k].left+n,worldtile[k].top+m]!=changedata[i+n,j+m]){
										flag=false;
										break;
									}
								}
								if(!flag)
									break;
							}
							if(flag){
								//格納
								tileData[(i-Left)/4,(j-Top)/4]=k;
								break;
							}
							//無ければ同じ合計値のノードを当たる
							if(worldtile[k].ctree<0)
								worldtile[k].ctree=worldtile.Count;
							k=worldtile[k].ctree;
						}
					}
				}
			}
			// The finished index grid is packed into cptdata.
			cptdata = TileCompact(Width/4,Height/4);
			}

		//圧縮の内容
		public List<byte> TileCompact(int yoko,int tate){
			// Each index becomes two little-endian bytes, row by row, so a 10x8 grid gives 160
			// bytes.
			int sumpos = yoko*tate*2;
			int k,l;
			byte[] cdata = new byte[sumpos];
			k = 0;
			//ソース!!
			for(l=0;l<tate;l++){
				for(int i=0;i<yoko;i++){
					cdata[k] = (byte)((tileData[i,l])&0xff);
					k++;
					cdata[k] = (byte)(((tileData[i,l])>>0x8)&0xff);
					k++;
				}
			}


			k = 0;
			l = 0;
			byte flags;
			int flagind=0;
			int compind=0;
			// The encoder mirrors its output in a zero-filled 1024-byte ring starting at 0x3BE,
			// and each group of eight items follows one flag byte reserved in advance.
			int destind = 0x3BE;
			bool[] bits=new bool[8];
			byte[] work = new byte[1024];
			int bestlen;
			byte[] destdata = new byte[1024];
			List<byte> CompData = new List<byte>();
			CompData.Add(0);
			//圧縮ルーチン
			while(l < sumpos){
				if(k==8){
					//圧縮ブロック作成
					flags = 0;
					for(int i=7;i>=0;i--){
						flags*=2;
						flags+=(byte) (bits[i]?1:0);
					}
					CompData[flagind]=flags;
					flagind = CompData.Count;
					CompData.Add(0);
					bits = new bool[8];
					k=0;
				}
				bestlen = 0;
				Array.Copy(destdata, work, 1024);
				// Every ring position is tried as a match start; when its 66-byte window reaches
				// the write position, work is updated as the copy would go, so a match may repeat
				// bytes it is producing.
				for(int i=0;i<1024;i++){
					int len=0;
					bool overlap;
					//置き換え
					if(i<destind&&i+66>=destind||
					   i<destind+1024&&i+66>=destind+1024){
						Array.Copy(destdata, work, 1024);
						overlap = true;
					}else{
						if(i==destind)
							Array.Copy(destdata, work, 1024);
						overlap = false;
					}
					for(int j=0;j<66;j++){
						//一致していない
						if(l+j>=sumpos||cdata[l+j]!=work[(i+j)&0x3ff])
							break;
						if(overlap)
							work[(destind+j)&1023]=work[(i+j)&1023];

						len++;
					}
					if(len>bestlen){
						bestlen = len;
						compind = i;
					}
				}
				if(sumpos-l<bestlen)
					bestlen = sumpos - l;
				// Runs under 3 bytes are written as a literal with flag bit 1, longer ones as two
				// bytes with flag bit 0.
				if(bestlen<3){
					bits[k]=true;
					destdata[destind] = cdata[l];
					CompData.Add(cdata[l]);
					l++;
					destind = (destind+1) & 0x3ff;
					}else{
					bits[k]=false;
					CompData.Add((byte)(compind&0xff));
					// Position bits 8-9 go to the top two bits of the second byte and length minus
					// 3 to the low six, so position 0x2A5 with length 10 gives 0xA5, 0x87; lengths
					// run 3 to 66.
					CompData.Add((byte)(((compind&0x300)>>2)+bestlen - 3));
					for(int i=0;i<bestlen;i++){
						l++;
						destdata[destind]=destdata[compind];
						destind = (destind+1) & 0x3ff;
						compind = (compind+1) & 0x3ff;
					}
				}
				k++;
			}
			// bits[0] ends as the lowest flag bit, so a group's first item is bit 0; the last,
			// possibly partial group is flushed here.
			flags = 0;
			for(int i=7;i>=0;i--){
				flags*=2;
				flags+=(byte) (bits[i]?1:0);
			}
			CompData[flagind]=flags;
			// cptlength receives the packed size, flag bytes included.
			cptlength = CompData.Count;
			return CompData;
		}
	}
	/// <summary>
	/// left and top give the block's position in changedata; ltree, ctree and rtree are worldtile
	/// indices, with -1 meaning no link.
	/// </summary>
	public class WorldTile{
		public int left;
		public int top;
		public int ltree;
		public int ctree;
		public int rtree;
		public int sum;
		public WorldTile(int left,int top){
			this.left = left;
			this.top = top;
			this.ltree = -1;
			this.ctree = -1;
			this.rtree = -1;
			this.sum = 0;
		}
		public WorldTile(WorldTile orig){
			left = orig.left;
			top = orig.top;
			ltree = orig.ltree;
			ctree = orig.ctree;
			rtree = orig.rtree;
			sum = orig.sum;
		}
	}

}
}
