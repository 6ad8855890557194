// サンプルROM: 実物のROMイメージは手に入らないので、その代わりになる小さなイメージを作る。
// Stand-in for the real ROM images. It writes one image per record layout (DQ4, DQ6, DQ3) with
// the editor's own constants (Form1), records at the offsets and masks of DQ4_Init, DQ6_Init and
// DQ3_Init, and map data compressed with Standard.byteCompact.
// 使い方: SampleRom.exe DIR  →  DIR/dq4.sfc, DIR/dq6.sfc, DIR/dq3.sfc
using System;
using System.Collections.Generic;
using System.IO;
using DQ4_MAP;

namespace SampleRom {
    public class Program {
        const int ROMSIZE = 0x100000;
        const int EVENT = 0x48000, LOCATION = 0x48800, SUBROUTINE = 0xA0000;
        static byte[] rom;
        static int next;        //次に表を置く場所

        public static void Main(string[] args) {
            string dir = (args.Length > 0) ? args[0] : ".";
            Directory.CreateDirectory(dir);
            string[] names = { "dq4.sfc", "dq6.sfc", "dq3.sfc" };
            for(int game = 0; game < 3; game++) File.WriteAllBytes(Path.Combine(dir, names[game]), Make(game));
        }

        static byte[] Make(int game) {
            rom = new byte[ROMSIZE];
            next = 0x38000;
            Colors();
            Graphics();
            Parts();
            Maps(game == 2);
            World();
            Events();
            if(game == 2) Objects(dq3Objects, false);
            else {
                Objects(objects, true);
                AddOns();
            }
            if(game == 0) Charas();
            return rom;
        }

        static void Put(int value, int addr, int mask) { Standard.BitSave(value, rom, addr, mask); }

        //3バイトのアドレス(HiROM)
        static void Pointer(int addr, int target) { Put(0xC00000 + target, addr, 0xFFFFFF); }

        //表の場所を取り、参照位置にそのアドレスを書く
        static int Table(int reference, int size) {
            int addr = next;
            Pointer(reference, addr);
            next = (next + size + 15) & ~15;
            return addr;
        }

        static int Data(List<byte> bytes, ref int addr) {
            int start = addr;
            bytes.CopyTo(rom, addr);
            addr += bytes.Count;
            return start;
        }

        //色番号(DQ4・DQ6のワールドマップは289、DQ3は7)と16本のパレット
        static void Colors() {
            for(int e = 0; e < 290; e++)
                for(int t = 0; t < 8; t++) Put((e + t * 3) % 16, Form1.addColor + e * 16 + t * 2, 0xFFFF);
            for(int p = 0; p < 16; p++)
                for(int i = 1; i < 16; i++) {
                    int r = (i * 2 + p * 5) % 32, g = (31 - i * 2 + p * 3) % 32, b = (i * 7 + p * 11) % 32;
                    Put(r | g << 5 | b << 10 | 0x421, Form1.addPal + p * 32 + i * 2, 0xFFFF);
                }
        }

        //4bppの画像256枚と2bppの画像64枚、その画像番号表
        static void Graphics() {
            for(int t = 0; t < 256; t++) Tile(Form1.addGRA1 + t * 32, t, 4);
            for(int t = 0; t < 64; t++) Tile(Form1.addGRA2 + t * 16, t, 2);
            for(int i = 0; i < 128; i++) Put((i < 64) ? i : 128 + i, Form1.addImg1 + i * 2, 0xFFFF);
            for(int i = 0; i < 64; i++) Put(i, Form1.addImg2 + i * 2, 0xFFFF);
            int gb1 = Table(Form1.REF1GAZOUBAN1, 14), gb2 = Table(Form1.REF1GAZOUBAN2, 14);
            for(int id = 0; id < 2; id++) {
                GazouBangou(gb1 + id * 7, id * 64, 64, Form1.addImg1);
                GazouBangou(gb2 + id * 7, id * 32, 32, Form1.addImg2);
            }
        }

        static void GazouBangou(int addr, int gstart, int num, int img) {
            Put(gstart, addr, 0xFFFF);
            Put(num, addr + 2, 0xFFFF);
            Put(0xC00000 + img + gstart * 2, addr + 4, 0xFFFFFF);
        }

        //8×8の画像を平面ごとに書く。模様は番号によって塗り・横縞・市松・斜め。
        static void Tile(int addr, int t, int bpp) {
            int c1 = 1 + (t / 4) % ((1 << bpp) - 1), c2 = 1 + (t / 4 + 5) % ((1 << bpp) - 1);
            for(int y = 0; y < 8; y++)
                for(int x = 0; x < 8; x++) {
                    bool second = (t % 4 == 1) ? (y / 2 % 2 == 1) : (t % 4 == 2) ? ((x / 2 + y / 2) % 2 == 1) : (t % 4 == 3) && ((x + y) % 4 == 0);
                    int v = second ? c2 : c1;
                    for(int plane = 0; plane < bpp; plane++)
                        if((v >> plane & 1) != 0) rom[addr + y * 2 + (plane & 1) + (plane >> 1) * 16] |= (byte)(0x80 >> x);
                }
        }

        //マップパーツ: 4bppは64個と600個、2bppは32個と40個の組
        static void Parts() {
            int mp1 = Table(Form1.REF1MP1ENTRY, 16), mp2 = Table(Form1.REF1MP2ENTRY, 16);
            PartsSet(mp1, Form1.addMapParts1, 0, 0, 64, 64);
            PartsSet(mp1 + 8, Form1.addMapParts1, 1, 64, 600, 64);
            PartsSet(mp2, Form1.addMapParts2, 0, 0, 32, 32);
            PartsSet(mp2 + 8, Form1.addMapParts2, 1, 32, 40, 32);
        }

        static void PartsSet(int entry, int parts, int gstart, int pstart, int num, int images) {
            Put(gstart, entry, 1023);
            Put(pstart, entry + 1, 262140);
            Put(num, entry + 3, 65532);
            Put(0xC00000 + parts + pstart * 8, entry + 5, 0xFFFFFF);
            for(int k = 0; k < num; k++)
                for(int i = 0; i < 4; i++) {
                    int a = k % images, pal = (k / images + k / 4) % 8, flip = (k % 8 == 7) ? i : 0;
                    Put(a | pal << 10 | flip << 14, parts + (pstart + k) * 8 + i * 2, 0xFFFF);
                }
        }

        //フロア4つ(BG1・BG2・通行)、BG3が2つ、フロアBG3が2つ
        static void Maps(bool dq3) {
            int[] width = { 24, 20, 16, 28 }, height = { 16, 20, 12, 14 }, left = { 0, 2, 0, 1 }, top = { 0, 1, 0, 2 };
            int bg12 = Table(Form1.REF1BG12ENTRY, 9 * Form1.numBG12entry);
            int pass = Table(Form1.REF1PASSENTRY, 8 * Form1.numPassentry);
            int bg3 = Table(Form1.REF1BG3ENTRY, 9 * Form1.numBG3entry);
            int floor = Table(Form1.REF1FLOOR, (dq3 ? 11 : 8) * Form1.numFloor);
            int data = 0x50000;
            for(int f = 0; f < Form1.numFloor; f++) {
                int w = width[f], h = height[f];
                for(int lay = 0; lay < 2; lay++)
                    Square(bg12 + (f * 2 + lay) * 9, false, w, h, left[f], top[f], f % 2, Data(Compress(w, h, (x, y) => Cell(f, lay, x, y, w, h)), ref data));
            }
            for(int f = 0; f < Form1.numPassentry; f++) {
                int w = width[f] * 2, h = height[f] * 2;
                Square(pass + f * 8, true, w, h, left[f] * 2, top[f] * 2, 0, Data(Compress(w, h, (x, y) => PassCell(f, x, y, w, h)), ref data));
            }
            for(int b = 0; b < Form1.numBG3entry; b++)
                Square(bg3 + b * 9, false, 16 + b * 8, 14, 0, 0, b, Data(Compress(16 + b * 8, 14, (x, y) => 1 + (x / (2 + b) + y / 2) % (6 + b * 10)), ref data));
            for(int f = 0; f < Form1.numFloor; f++) {
                int addr = floor + f * (dq3 ? 11 : 8);
                if(dq3) {
                    Put(f * 2, addr + 1, 2047);
                    Put(f * 2 + 1, addr + 2, 16376);
                    Put(f % 2, addr + 3, 131008);
                    Put(f % 2, addr + 5, 4094);
                    Put(f, addr + 6, 16368);
                    Put(10 + f * 5, addr + 7, 65472);
                    Put(12 + f * 5, addr + 9, 1023);
                } else {
                    Put(f * 2, addr, 2047);
                    Put(f * 2 + 1, addr + 1, 16376);
                    Put(f, addr + 2, 65472);
                    Put(10 + f * 5, addr + 4, 65535);
                    Put(f, addr + 6, 65535);
                }
            }
            //DQ4・DQ6のフロアBG3は0x9C55が指す
            int floorBG3 = next;
            next += 16;
            Pointer(0x9C55, floorBG3);
            for(int i = 0; i < Form1.numFloorBG3; i++) {
                Put(i * 4, floorBG3 + i * 6, 2044);
                Put(i, floorBG3 + i * 6 + 2, 16368);
                Put(30 + i * 7, floorBG3 + i * 6 + 4, 1023);
            }
        }

        //BG12・BG3の区画は横、縦、開始横、開始縦、パーツ、アドレス。通行はアドレス、開始横、開始縦、横、縦。
        static void Square(int addr, bool pass, int w, int h, int l, int t, int parts, int data) {
            Put(w, addr + (pass ? 5 : 0), 255);
            Put(h, addr + (pass ? 6 : 1), 255);
            Put(l, addr + (pass ? 3 : 2), 255);
            Put(t, addr + (pass ? 4 : 3), 255);
            if(!pass) Put(parts, addr + 4, 65535);
            Put(0xC00000 + data, addr + (pass ? 0 : 6), 0xFFFFFF);
        }

        //下層(BG2)は敷き詰め、上層(BG1)は枠や十字などで残りは空(0)
        static int Cell(int f, int lay, int x, int y, int w, int h) {
            bool edge = x == 0 || y == 0 || x == w - 1 || y == h - 1;
            if(lay == 1) {
                switch(f) {
                    case 0: return 1 + (x / 2 + y / 2) % 4;
                    case 1: return 5 + (x + y) % 6;
                    case 2: return 10 + Math.Min(Math.Min(x, y), Math.Min(w - 1 - x, h - 1 - y)) % 5;
                    default: return 20 + x % 3;
                }
            }
            switch(f) {
                case 0: return edge ? 30 : (x >= 5 && x < 9 && y >= 5 && y < 8) ? 31 : 0;
                case 1: return (x == w / 2 || y == h / 2) ? 540 : 0;
                case 2: return (x % 4 == 1 && y % 4 == 1) ? 33 : 0;
                default: return (x == y) ? 45 : 0;
            }
        }

        static int PassCell(int f, int x, int y, int w, int h) {
            if(x < 2 || y < 2 || x >= w - 2 || y >= h - 2) return 0x0001;
            return ((x / 2 + y / 2 * (f + 1)) % 7 == 0) ? 0x0100 << f : 0;
        }

        static List<byte> Compress(int w, int h, Func<int, int, int> cell) {
            List<byte> bytes = new List<byte>();
            for(int y = 0; y < h; y++)
                for(int x = 0; x < w; x++) {
                    bytes.Add((byte)(cell(x, y) & 0xFF));
                    bytes.Add((byte)(cell(x, y) >> 8));
                }
            return Standard.byteCompact(bytes, w, h);
        }

        //ワールドマップ2枚。ブロック番号は位置ごとに別で、中身は4種類の4×4ブロックを繰り返す。
        static void World() {
            int[] width = { 8, 6 }, height = { 6, 8 };
            int[,] blocks = { { 2, 2, 2, 2 }, { 3, 3, 4, 3 }, { 5, 6, 6, 5 }, { 7, 8, 8, 7 } };
            int entry = Table(Form1.REF1WORLDENTRY, 9 * Form1.numWorldEntry);
            int data = 0x58000;
            for(int m = 0; m < Form1.numWorldEntry; m++) {
                int w = width[m], h = height[m], offset = m * 0x100;
                Put(offset, Form1.addWorldPattern + m * 4 + 1, 262140);
                for(int by = 0; by < h; by++)
                    for(int bx = 0; bx < w; bx++) {
                        int kind = (m == 0) ? (bx * bx + by) % 4 : (bx + 2 * by) % 3, id = 1 + bx + by * w;
                        for(int j = 0; j < 16; j++) rom[Form1.addFieldParts[j] + offset + id] = (byte)blocks[kind, ((j >> 2) + (j & 3)) % 4];
                    }
                Put(w, entry + m * 9, 255);
                Put(h, entry + m * 9 + 1, 255);
                Put(m, entry + m * 9 + 4, 1023);
                Pointer(entry + m * 9 + 6, Data(Compress(w, h, (x, y) => 1 + x + y * w), ref data));
            }
        }

        //地形ごとの移動先フロアとイベント。DQ3はイベントの命令からオブジェクトを探す。
        static void Events() {
            for(int l = 0; l < Form1.numGroundEv; l++) {
                Put(l % Form1.numFloor, Form1.ADDGRFIGURE + l * 2, 0xFFFF);
                int code = EVENT + l * 0x40, loc = LOCATION + l * 0x20, sub = SUBROUTINE + l * 0x20;
                Pointer(Form1.ADDGREVENT + l * 3, code);
                code = Call(code, l % Form1.numFloor, 0x77365);     //フロア
                code = Call(code, l, 0x75828);                      //NPC1
                code = Call(code, l, 0x758DE);                      //NPC2
                code = Call(code, l, 0x614BB);                      //階段移動
                code = Call(code, -1, 0x77843);                     //場所(直後にアドレス)
                Pointer(code, loc);
                code = Call(code + 3, -1, sub);                     //入れ子のサブルーチン
                rom[code] = 0x6B;                                   //RTL
                rom[Call(Call(loc, l, 0x66696), l, 0x666AF)] = 0x6B;  //アイテム、ゴールド
                rom[Call(sub, l, 0x62407)] = 0x6B;                  //扉
            }
        }

        //LDA #n (16ビット) と JSL
        static int Call(int code, int n, int routine) {
            if(n >= 0) {
                rom[code] = 0xA9;
                Put(n, code + 1, 0xFFFF);
                code += 3;
            }
            rom[code] = 0x22;
            Pointer(code + 1, routine);
            return code + 4;
        }

        //オブジェクトの種類: インデックス参照、データ参照、長さ、Xの位置とマスク、Yの位置とマスク、インデックスの形式
        static readonly int[][] objects = {
            new int[] { Form1.REF1ENTNPC0, Form1.REF1NPC0, 10, 2, 511, 3, 1022, 1 },
            new int[] { Form1.REF1ENTNPC1, Form1.REF1NPC1, 11, 2, 511, 3, 1022, 1 },
            new int[] { Form1.REF1ENTNPC2, Form1.REF1NPC2, 4, 0, 0, 0, 0, 1 },
            new int[] { Form1.REF1ENTSTEP, Form1.REF1STEPDATA, 7, 1, 16352, 2, 32704, 2 },
            new int[] { Form1.REF1ENTMOVE0, Form1.REF1MOVE0DATA, 8, 1, 16352, 2, 32704, 1 },
            new int[] { Form1.REF1ENTMOVE1, Form1.REF1MOVE1DATA, 8, 1, 16352, 2, 32704, 1 },
            new int[] { Form1.REF1ENTMOVE2, Form1.REF1MOVE2DATA, 8, 0, 65408, 2, 511, 1 },
            new int[] { Form1.REF1ENTJUEL0, Form1.REF1JUEL0DATA, 7, 1, 511, 2, 1022, 1 },
            new int[] { Form1.REF1ENTJUEL1, Form1.REF1JUEL1DATA, 8, 1, 511, 2, 1022, 1 },
            new int[] { Form1.REF1ENTJUEL2, Form1.REF1JUEL2DATA, 6, 1, 511, 2, 1022, 1 },
            new int[] { Form1.REF1ENTJUEL3, Form1.REF1JUEL3DATA, 7, 1, 511, 2, 1022, 1 },
            new int[] { Form1.REF1ENTJUEL4, Form1.REF1JUEL4DATA, 9, 1, 511, 2, 1022, 1 },
            new int[] { Form1.REF1ENTDOOR, Form1.REF1DOORDATA, 8, 1, 8176, 2, 16352, 2 } };
        static readonly int[][] dq3Objects = {
            new int[] { Form1.REF1ENTNPC0, Form1.REF1NPC0, 11, 2, 511, 3, 1022, 0 },
            new int[] { Form1.REF1ENTNPC1, Form1.REF1NPC1, 12, 2, 511, 3, 1022, 0 },
            new int[] { Form1.REF1ENTNPC2, Form1.REF1NPC2, 4, 0, 0, 0, 0, 0 },
            new int[] { Form1.REF1ENTSTEP, Form1.REF1STEPDATA, 6, 1, 2044, 2, 4088, 0 },
            new int[] { Form1.REF1ENTMOVE0, Form1.REF1MOVE0DATA, 7, 1, 2044, 2, 4088, 0 },
            new int[] { Form1.REF1ENTMOVE1, Form1.REF1MOVE1DATA, 7, 1, 2044, 2, 4088, 0 },
            new int[] { Form1.REF1ENTMOVE2, Form1.REF1MOVE2DATA, 7, 0, 8176, 1, 16352, 0 },
            new int[] { Form1.REF1ENTJUEL0, Form1.REF1JUEL0DATA, 7, 0, 16352, 1, 32704, 0 },
            new int[] { Form1.REF1ENTJUEL1, Form1.REF1JUEL1DATA, 8, 0, 16352, 1, 32704, 0 },
            new int[] { Form1.REF1ENTJUEL2, Form1.REF1JUEL2DATA, 7, 0, 16352, 1, 32704, 0 },
            new int[] { Form1.REF1ENTJUEL3, Form1.REF1JUEL3DATA, 7, 0, 16352, 1, 32704, 0 },
            new int[] { Form1.REF1ENTJUEL4, Form1.REF1JUEL4DATA, 13, 0, 16352, 1, 32704, 0 },
            new int[] { Form1.REF1ENTDOOR, Form1.REF1DOORDATA, 8, 1, 1022, 2, 2044, 0 } };

        //地形0に2つ、1に1つ、3に1つ。形式1は地形ごとの個数、形式2は(地形, 終わりの番号)の並び。
        static void Objects(int[][] kinds, bool index) {
            int[] count = { 2, 1, 0, 1 };
            for(int k = 0; k < kinds.Length; k++) {
                int[] kind = kinds[k];
                int data = Table(kind[1], kind[2] * 16);
                for(int r = 0; r < 16; r++) {
                    if(kind[4] != 0) Put(3 + r * 2 + k, data + r * kind[2] + kind[3], kind[4]);
                    if(kind[6] != 0) Put(4 + r * 3, data + r * kind[2] + kind[5], kind[6]);
                }
                if(k < 2) for(int r = 0; r < 16; r++) Put(r % 4, data + r * kind[2], 16320);    //NPCの画像
                if(!index) continue;
                int ent = Table(kind[0], 24);
                rom[ent] = (byte)kind[7];
                if(kind[7] == 1) {
                    for(int l = 0; l < Form1.numGroundEv; l++) rom[ent + 1 + l] = (byte)count[l];
                    continue;
                }
                //先頭の組は最初の地形の始まり(0)を置くためのもので、どの地形にも当たらない
                int mem = ent + 1, end = 0;
                Put(0xFFFE, mem, 0xFFFF);
                Put(0, mem + 2, 0xFFFF);
                for(int l = 0; l < Form1.numGroundEv; l++) {
                    if(count[l] == 0) continue;
                    mem += 4;
                    end += count[l];
                    Put(l, mem, 0xFFFF);
                    Put(end, mem + 2, 0xFFFF);
                }
                Put(0xFFFF, mem + 4, 0xFFFF);
            }
        }

        //地形ごとの追加情報(形式1で地形0だけに1件)。参照、データ参照、長さ、データ数。
        static readonly int[][] addOns = {
            new int[] { Form1.REF1_MUSIC_FIX, Form1.REF1_MUSIC_FIX_DATA, 2, 511 },
            new int[] { Form1.REF1_EXEC_OUT, Form1.REF1_EXEC_OUT_DATA, 3, 1 },
            new int[] { Form1.REF1_CONTROL_MOVE, Form1.REF1_CONTROL_MOVE_DATA, 3, 1 },
            new int[] { Form1.REF1_SPEED_FLOOR, Form1.REF1_SPEED_FLOOR_DATA, 8, 1 },
            new int[] { Form1.REF1_SIGHT_IN, Form1.REF1_SIGHT_IN_DATA, 4, 1 },
            new int[] { Form1.REF1_HIDE_OUTSIDE, Form1.REF1_HIDE_OUTSIDE_DATA, 8, 1 },
            new int[] { Form1.REF1_EXIST_BG3, -1, 6, 1 },
            new int[] { Form1.REF1_BECOME_FIELD, Form1.REF1_BECOME_FIELD_DATA, 8, 1 },
            new int[] { Form1.REF1_EXEC_BG, Form1.REF1_EXEC_BG_DATA, 3, 1 },
            new int[] { Form1.REF1_SPREAD_BORDER, Form1.REF1_SPREAD_BORDER_DATA, 2, 1 },
            new int[] { Form1.REF1_ROOF, Form1.REF1_ROOF_DATA, 6, 255 },
            new int[] { Form1.REF1_ROOF_BG, Form1.REF1_ROOF_BG_DATA, 3, 1 },
            new int[] { Form1.REF1_ROOF_POINT1, Form1.REF1_ROOF_POINT1_DATA, 5, 255 },
            new int[] { Form1.REF1_ROOF_POINT2, Form1.REF1_ROOF_POINT2_DATA, 5, 1 },
            new int[] { Form1.REF1_ANIME_PASS, Form1.REF1_ANIME_PASS_DATA, 2, 1 },
            new int[] { Form1.REF1_FIELD_PASS_SIZE, Form1.REF1_FIELD_PASS_SIZE_DATA, 2, 1 },
            new int[] { Form1.REF1_REPRESENTATION_CHARA, Form1.REF1_REPRESENTATION_CHARA_DATA, 3, 1 },
            new int[] { Form1.REF1_INFORMATION_BATTLE, Form1.REF1_INFORMATION_BATTLE_DATA, 4, 1 },
            new int[] { Form1.REF1_EXEC_PARTY, Form1.REF1_EXEC_PARTY_DATA, 3, 1 },
            new int[] { Form1.REF1_SHADOW_PARTY, Form1.REF1_SHADOW_PARTY_DATA, 3, 1 },
            new int[] { Form1.REF1_EXEC_HERO, Form1.REF1_EXEC_HERO_DATA, 3, 1 },
            new int[] { Form1.REF1_VERSION_PEOPLE, Form1.REF1_VERSION_PEOPLE_DATA, 3, 1 },
            new int[] { Form1.REF1_LANDFORM, Form1.REF1_LANDFORM_DATA, 4, 1 },
            new int[] { Form1.REF1_LANDFORM2, Form1.REF1_LANDFORM2_DATA, 4, 1 },
            new int[] { Form1.REF1_ANIME_CHIP, Form1.REF1_ANIME_CHIP_DATA, 3, 1 },
            new int[] { Form1.REF1_PALETTE, Form1.REF1_PALETTE_DATA, 3, 1 },
            new int[] { -1, Form1.REF1_WORLDAREA_DATA, 1, 1024 } };

        static void AddOns() {
            for(int k = 0; k < addOns.Length; k++) {
                int[] addOn = addOns[k];
                if(addOn[1] >= 0) {
                    int data = Table(addOn[1], addOn[2] * Math.Max(addOn[3], 16));
                    for(int b = 0; b < addOn[2] * Math.Min(addOn[3], 16); b++) rom[data + b] = (byte)(k * 16 + b * 3 + 1);
                }
                if(addOn[0] < 0) continue;
                int ent = Table(addOn[0], 1 + Form1.numGroundEv);
                rom[ent] = 1;
                rom[ent + 1] = 1;
            }
        }

        //DQ4のキャラ画像: 画像番号表と2×3の画像
        static void Charas() {
            for(int id = 0; id < 4; id++) {
                int addr = Form1.addcgraentry + id * 100;
                Put(0, addr, 0xFFFF);
                for(int k = 0; k < 6; k++) Put((id * 6 + k) | (k % 8) << 10, addr + 52 + k * 2, 0xFFFF);
            }
        }
    }
}
