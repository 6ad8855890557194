/*
 * Holds the shared ROM helpers: masked bit-field access, 24-bit pointer resolution, clamped
 * parsing of typed numbers, and tile drawing into bitmaps. It also covers an LZ-style codec over a
 * 0x400-byte ring window. In that codec, each flag byte, read from its lowest bit up, marks eight
 * tokens: 1 is a literal byte and 0 is a two-byte back-reference. DeCompact and CalculateCptSize
 * read this stream. Compact and byteCompact write it, both starting the ring at 0x3BE with a
 * zeroed window, as the decoder does. Map data is two bytes per cell, stored low byte first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
namespace DQ4_MAP
{
	class Standard
	{
		// Rom管理定数
		private const int HIROMSTART = 0xC00000;	//HIRomアドレス開始

		// 以下の2つは対になっている
		public static void BitSave(int input, byte[] bytes, int ind, int flt)
		{
			// Inverted mask over 24 bits; it keeps the bits outside the field unchanged when bytes
			// are rewritten.
			int not = (0xFFFFFF ^ flt);
			int shf = flt;
			int len = 0;
			// Shifts input left until it lines up with the mask's lowest set bit. A mask of 0x0FF0
			// shifts by 4.
			for (int i = 0; i < 24; i++) {
				if ((shf & 1) == 1)
					break;
				input *= 2;
				shf /= 2;							// 右に24シフトする
			}
		    // Bytes touched depend on the highest nonzero mask byte. The count is reduced near the
		    // array end, and a negative ind writes nothing.
		    if ((flt & 0xFF0000) != 0) len = 3;
		    else if ((flt & 0xFF00) != 0) len = 2;
		    else if ((flt & 0xFF) != 0) len = 1;
		    len = Math.Min(len, bytes.Length - Math.Abs(ind));
		    input &= flt;
			if (len > 0 && ind >= 0) {
			    bytes[ind] = (byte)((bytes[ind] & (not & 0xFF)) | (input & 0xFF));
				if (len >= 2)
					bytes[ind + 1] = (byte)((bytes[ind + 1] & (not >> 8 & 0xFF)) | (input >> 8 & 0xFF));
				if (len >= 3)
					bytes[ind + 2] = (byte)((bytes[ind + 2] & (not >> 16 & 0xFF)) | (input >> 16 & 0xFF));
			}
		}
		/// <summary>
		/// Inverse of BitSave: masks up to three little-endian bytes and shifts right by the mask's
		/// trailing zero count. With mask 0x0FF0, bytes 0x34,0x12 give 0x23.
		/// </summary>
		public static int BitLoad(byte[] bytes, int ind, int flt)
		{
			int outnum = 0;
		    int shfnum = 0;
		    int shflt = flt;
		    int len = 0;
		    for (int i=0; i<24; i++) {
		        if ((shflt & 1) == 1) break;
		        shflt /= 2;
		        shfnum ++;
		    }
		    if ((flt & 0xFF0000) != 0) len = 3;
		    else if ((flt & 0xFF00) != 0) len = 2;
		    else if ((flt & 0xFF) != 0) len = 1;
		    len = Math.Min(len, bytes.Length - Math.Abs(ind));

		    if (len > 0 && ind >= 0)
		    {
		        outnum = (bytes[ind] & flt) >> shfnum;
		        if (len >= 2) outnum += (bytes[ind + 1] << 8 & flt) >> shfnum;
		        if (len >= 3) outnum += (bytes[ind + 2] << 16 & flt) >> shfnum;
		    }
		    return outnum;
		}

		// ROMアドレス取得
		public static int GetAddress1(byte[] rom, int pos)
		{
			// Reads a little-endian pointer and keeps 24 bits. Values at or above HIROMSTART are
			// turned into file offsets, so 0xC12345 becomes 0x012345.
			Int32 ret = BitConverter.ToInt32(rom, pos) & 0xFFFFFF;
			if (ret >= HIROMSTART) ret -= HIROMSTART;
			return ret;
		}

		public static int GetAddress2(byte[] rom, int pos1, int pos2)
		{
			// pos1 supplies the low 16 bits and pos2 the high 16 bits.
			int ret = BitConverter.ToUInt16(rom, pos1) + (BitConverter.ToUInt16(rom, pos2) << 16);
			if (ret >= HIROMSTART) ret -= HIROMSTART;
			return ret;
		}
		public static int GetAddress3(byte[] rom, int pos)
		{
			// Two levels of pointer: the first pointer locates a bank byte followed by a 16-bit
			// little-endian address, and these combine as bank << 16 | address.
			int pos_h = GetAddress1(rom, pos);
			int ret = BitConverter.ToUInt16(rom, pos_h + 1);
			ret += (rom[pos_h] << 16);
			if (ret >= HIROMSTART) ret -= HIROMSTART;
			return ret;
		}
		// 値を文字列から取得
		public static int GetInputValue(String text, int mode)
		{
			int ret = 0;
			try {
				// mode is the number base passed to Convert.ToInt32. Unparsable text gives -1.
				ret = Convert.ToInt32(text, mode);
			} catch {
				ret = -1;
			}
			return ret;
		}
		// 入力値を範囲内に収める
		public static int CheckInput(String input, int val, int max, int mode)
		{
			int ret = 0;
			try {
				// Adds the offset val, then clamps to 0..max-1; unparsable input gives 0 without
				// the offset. "FF" in base 16 with val 1 and max 256 gives 255.
				ret = Convert.ToInt32(input, mode) + val;
			} catch {
				ret = 0;
			}
			if (ret < 0) ret = 0;
			if (ret >= max) ret = max - 1;
			return ret;
		}

		// 解凍
		public static List<byte> DeCompact(byte[] rom, int start, int yoko, int tate)  // プレイグラウンド_解凍
		{
			byte[] temp = new byte[0x400];
			List<byte> result = new List<byte>();
			// Decoded size is two bytes per cell.
			int tasu = yoko * tate * 2;
			byte byteid;
			int tempzaddr = 0x3BE;
			int readd, MatchAddr, MatchSize, i;
			int addr = start;
			while (result.Count < tasu) {
				byteid = rom[addr++];
				for (i = 0; i < 8; i++) {
					if ((byteid & 1) == 0) {
						readd = BitConverter.ToUInt16(rom, addr);
						// Low byte plus bits 14-15 form a 10-bit window address, and bits 8-13
						// plus 3 give the length. Bytes 0x10,0x45 give readd 0x4510, address 0x110
						// and length 8.
						MatchAddr = (readd & 0xFF) + ((readd & 0xC000) >> 6);
						MatchSize = ((readd & 0x3F00) >> 8) + 3;
						for (var cnt2 = 0; cnt2 < MatchSize; cnt2++) {
							// Each copied byte goes back into the window, so a copy can repeat
							// bytes it has just written.
							temp[tempzaddr] = temp[MatchAddr];
							result.Add(temp[MatchAddr]);
							MatchAddr++;
							tempzaddr++;
							MatchAddr &= 0x3FF;
							tempzaddr &= 0x3FF;
							if (result.Count >= tasu) break;
						}
						addr += 2;
					} else {
						temp[tempzaddr] = rom[addr];
						result.Add(temp[tempzaddr]);
						tempzaddr++;
						tempzaddr &= 0x3FF;
						addr++;
					}
					byteid >>= 1;
					if (result.Count >= tasu) break;
				}
			}
			return result;
		}

		//圧縮データサイズ計算処理
		public static int CalculateCptSize(byte[] bin, int start, int len)
		{
			// A start of 0 means there is no stream, so the size is 0.
			if (start == 0) return 0;
			byte da;
			int si = 0;
			int pos = start;
			while (si < len) {
				da = bin[pos];
				pos++;
				int cnt2;
				for (cnt2 = 0; cnt2 < 8; cnt2++) {
					if ((da & 1) == 0) {
						int ax = BitConverter.ToUInt16(bin, pos);
						// Counts the decoded length of a reference without copying anything,
						// advancing past its two bytes.
						si += (ax >> 8 & 0x3F) + 3;
						pos += 2;
					} else {
						si++;
						pos++;
					}
					if (si >= len) break;
					da >>= 1;
				}
			}
			return pos - start;
		}

		// 圧縮処理
		public static List<byte> Compact<T> (T square) where T : SquareData
		{
			// 未変更だとNull
			if (square.changedata == null) return null;
			// 戻すバイト数
			int lengthfirstmap = square.Width * square.Height * 2;
			byte[] lb = new byte[lengthfirstmap];
			// LDなどによる圧縮
			int x = 0;
			int i, j;
			// 先に戻すバイトに変換（jとkを逆にしないとエラー出る）
			for (j = 0; j < square.Height; j++) {
				for (i = 0; i < square.Width; i++) {
					lb[x++] = (byte)(square.changedata[i, j] & 0xFF);
					lb[x++] = (byte)(square.changedata[i, j] >> 8 & 0xFF);
				}
			}
			int counterg = 0;
			int counterd = 0;
			byte outputg;
			int dataposition = 0;
			int ziyuu = 0x3BE;
			int temp_adr = 0;
			// 変更したマップのデータ数分ループ開始
			byte[] bitdat = new byte[8];	// 8回分のビット操作データを格納する場所
			byte[] tempz = new byte[0x400];		// 一時領域
			byte[] tempn = new byte[0x400];		// 現在の一時領域として使う
			List<byte> outdat = new List<byte>();			// 圧縮したデータを格納する場所
			// Placeholder for the first flag byte; it is filled once eight tokens are written or
			// the input ends.
			outdat.Add(0);
			while (counterd < lengthfirstmap)
			{
				if (counterg == 8) {
					for (outputg = 0, i = 7; i >= 0; i--) {
						outputg <<= 1;
						outputg += bitdat[i];
					}
					outdat[dataposition] = outputg;
					dataposition = outdat.Count;
					outdat.Add(0);
					bitdat = new byte[8];
					counterg = 0;
				}
				int maxmatch = 0x00;
				int matchsize;
				Array.Copy(tempz, tempn, 1024);
				// このデータに1バイトずつシフトしながら1024バイト分走査する
				// このため1バイトシフトした同じ並びのはんいをとらえることが出来る
				for (i = 0; i < 1024; i++) {
					matchsize = 0;
					bool match_tempz;
					// When a candidate run of up to 66 bytes crosses the write position, a fresh
					// copy of the window is taken. Matched bytes are then written ahead in that
					// copy, so a match can reuse bytes it would itself produce, as the decoder
					// allows.
					if( (i < ziyuu && i + 66 >= ziyuu) || (i < ziyuu + 1024 && i + 66 >= ziyuu + 1024)) {
						Array.Copy(tempz, tempn, 1024);
						match_tempz = true;
					} else {
						if (i == ziyuu) Array.Copy(tempz, tempn, 1024);
						match_tempz = false;
					}
					// 66 is the longest length the 6-bit field can hold: 0x3F + 3.
					for (j = 0; j < 66; j++) {
					    if (counterd + j >= lengthfirstmap || lb[counterd + j] != tempn[(i + j) & 0x3FF]) break;
					    // 1回目のループでシフトした分と繋がる場合に図って更新している
					    if (match_tempz) tempn[(ziyuu + j) & 0x3FF] = tempn[(i + j) & 0x3FF];
					    matchsize++;
					}
					if (matchsize > maxmatch) {
					    maxmatch = matchsize;
					    temp_adr = i;
					}
				}
				if (lengthfirstmap - counterd < maxmatch) maxmatch = lengthfirstmap - counterd;
				// 繰り返し
				// 対応する繰り返しのデータがなかった場合
				if (maxmatch < 3) {
					bitdat[counterg] = 1;
					tempz[ziyuu] = lb[counterd];
					outdat.Add(lb[counterd++]);
					ziyuu = (ziyuu + 1) & 0x3FF;
				} else {	// 対応する繰り返しのデータがあった場合
					bitdat[counterg] = 0;
					outdat.Add((byte)(temp_adr & 0xFF));
					// Address bits 8-9 move to bits 6-7 of the second byte, below which sits
					// length - 3, matching DeCompact.
					outdat.Add((byte)(((temp_adr & 0x300) >> 2) + maxmatch - 3));
					// lengthfirstmap:転送先の総バイト
					counterd += maxmatch;
					// Copies the matched bytes in the window just as the decoder will, keeping
					// both windows in step.
					for (i = 0; i < maxmatch; i++) {
						tempz[ziyuu] = tempz[temp_adr];
						ziyuu = (ziyuu + 1) & 0x3FF;
						temp_adr = (temp_adr + 1) & 0x3FF;
					}
				}
				counterg++;
			}
			// ループ脱出後の処理
			for (outputg = 0, i = 7; i >= 0; i--)
			{
				outputg <<= 1;
				outputg += bitdat[i];
			}
			outdat[dataposition] = outputg;
			// Records the compressed size on the square.
			square.cptlength = outdat.Count;
			return outdat;
		}

		// MapDataの設定
		public static void GetMapData(byte[] rom, SquareData square, LayData layd)
		{
			// Squares whose Right + Bottom is 0 are left unwritten, but their change flag is still
			// cleared.
			if (square.Right + square.Bottom != 0)
			{
				if (square.GetSave())
				{
					// When GetSave() is true, the edited cells are written; otherwise the cells
					// are decoded from the ROM.
					layd.Write(square.changedata, square.Width, square.Height, 0, 0);
				}
				else
				{
					layd.Write(DeCompact(rom, square.GetAdd(), square.Width, square.Height));
				}
			}
			square.SetChange(false);
		}

		// 8x8のタイル画像データを作成（4bpp、BG3は2bpp）
		public static void MakeImageData8(byte[] imgbyte, int[,] imgdata, bool isBG3)
		{
			// Each row's planes 0 and 1 are bytes 2y and 2y+1, and for 4bpp, planes 2 and 3 are 16
			// bytes further on. Bit 7 is the leftmost pixel.
			for (int y = 0; y < 8; y++) {
				byte mask = 0x80;
				int row = y << 1;
				for (int x = 0; x < 8; x++) {
					if ((imgbyte[row] & mask) != 0) imgdata[x, y] = 1;
					if ((imgbyte[row + 1] & mask) != 0) imgdata[x, y] |= 2;
					if (!isBG3) {
						if ((imgbyte[row + 16] & mask) != 0) imgdata[x, y] |= 4;
						if ((imgbyte[row + 17] & mask) != 0) imgdata[x, y] |= 8;
					}
					mask >>= 1;
				}
			}
		}

		// 8x8のタイル画像データを作成（2bpp）
		public static void MakeImage2Data8(byte[] imgbyte, int[,] imgdata)
		{
			for (int y = 0; y < 8; y++) {
				byte mask = 0x80;
				int row = y << 1;
				for (int x = 0; x < 8; x++) {
					if ((imgbyte[row] & mask) != 0) imgdata[x, y] = 1;
					if ((imgbyte[row + 1] & mask) != 0) imgdata[x, y] |= 2;
					mask >>= 1;
				}
			}
		}

		// 8x8のタイルをビットマップに描画（cのビット0:左右反転、ビット1:上下反転）
		public static unsafe void MakeBMP8(Bitmap bmp, int dir_x, int dir_y, int[,] imgdata, int[,] paldata, int c)
		{
			int startx = 0;
			int starty = 0;
			int stepx = 1;
			int stepy = 1;
			// c values 1 and 3 flip left-right by drawing from column 7 backwards. Any c of 2 or
			// more also flips top-bottom.
			if (c % 2 != 0) {
				startx += 7;
				stepx = -1;
			}
			if (c / 2 != 0) {
				starty += 7;
				stepy = -1;
			}
			int px = startx;
			int py = starty;
			int pos;
			// Locks only the 8x8 cell at tile coordinates (dir_x, dir_y).
			BitmapData data = bmp.LockBits(new Rectangle(dir_x * 8, dir_y * 8, 8, 8), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			byte* ptr = (byte*)data.Scan0;
			for (int y = 0; y < 8; y++) {
				for (int x = 0; x < 8; x++) {
					pos = px * 3 + data.Stride * py;
					// 24bpp pixels are stored blue, green, red, so palette columns 2,1,0 go to
					// bytes 0,1,2.
					ptr[pos] = (byte)paldata[imgdata[x, y], 2];
					ptr[pos + 1] = (byte)paldata[imgdata[x, y], 1];
					ptr[pos + 2] = (byte)paldata[imgdata[x, y], 0];
					px += stepx;
				}
				px = startx;
				py += stepy;
			}
			bmp.UnlockBits(data);
		}

		// 通行データからペンの色を取得
		public static Color getPassPenColor(int a)
		{
			// Bit 0 sets red to 0 or 128, bits 1-7 are green, and the high byte is blue. 0x1203
			// gives (128, 2, 18).
			int r = (a & 1) << 7;
			int g = a & 0xFE;
			int b = (a & 0xFF00) >> 8;
			return Color.FromArgb(r, g, b);
		}

		// バイト列の圧縮処理
		public static List<byte> byteCompact(List<byte> bin, int yoko, int tate)
		{
			if (bin == null) return null;
			// Input is zero-padded to two bytes per cell. Unlike Compact, cptlength is not set.
			int total = yoko * tate * 2;
			byte[] src = new byte[total];
			for (int k = 0; k < bin.Count; k++) src[k] = bin[k];
			int ring = 0x3BE;
			int bitcount = 0;
			int pos = 0;
			byte flags;
			int flagpos = 0;
			int matchaddr = 0;
			byte[] bits = new byte[8];			// 8回分のビット操作データ
			byte[] window = new byte[0x400];	// 一時領域
			byte[] work = new byte[0x400];		// 走査用の一時領域
			List<byte> outdat = new List<byte>();
			outdat.Add(0);
			while (pos < total)
			{
				if (bitcount == 8) {
					flags = 0;
					for (int k = 7; k >= 0; k--) {
						flags <<= 1;
						flags += bits[k];
					}
					outdat[flagpos] = flags;
					flagpos = outdat.Count;
					outdat.Add(0);
					bits = new byte[8];
					bitcount = 0;
				}
				int bestlen = 0;
				Array.Copy(window, work, 0x400);
				for (int k = 0; k < 0x400; k++) {
					int len = 0;
					bool overlap;
					if ((k < ring && k + 66 >= ring) || (k < ring + 0x400 && k + 66 >= ring + 0x400)) {
						Array.Copy(window, work, 0x400);
						overlap = true;
					} else {
						if (k == ring) Array.Copy(window, work, 0x400);
						overlap = false;
					}
					for (int m = 0; m < 66; m++) {
						if (pos + m >= total || src[pos + m] != work[(k + m) & 0x3FF]) break;
						if (overlap) work[(ring + m) & 0x3FF] = work[(k + m) & 0x3FF];
						len++;
					}
					if (len > bestlen) {
						bestlen = len;
						matchaddr = k;
					}
				}
				if (total - pos < bestlen) bestlen = total - pos;
				if (bestlen < 3) {
					bits[bitcount] = 1;
					window[ring] = src[pos];
					outdat.Add(src[pos++]);
					ring = (ring + 1) & 0x3FF;
				} else {
					bits[bitcount] = 0;
					outdat.Add((byte)(matchaddr & 0xFF));
					outdat.Add((byte)(((matchaddr & 0x300) >> 2) + bestlen - 3));
					for (int m = 0; m < bestlen; m++) {
						pos++;
						window[ring] = window[matchaddr];
						ring = (ring + 1) & 0x3FF;
						matchaddr = (matchaddr + 1) & 0x3FF;
					}
				}
				bitcount++;
			}
			flags = 0;
			for (int k = 7; k >= 0; k--) {
				flags <<= 1;
				flags += bits[k];
			}
			outdat[flagpos] = flags;
			return outdat;
		}
	}
}
