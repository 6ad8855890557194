/*
 * Describes a rectangular map region read from a ROM byte sequence and recolours areas of a 2D
 * cell map with a flood fill. The constructor pulls width, height, left, top, an address and an
 * optional parts count from the inherited param array. GetAdd and SetAdd convert the address
 * between a raw offset and one based at 0xC00000. fillChip runs a scanline fill driven by a
 * circular queue of row spans, and scanLine pushes new spans onto that queue. The queue and its
 * read and write indices are static, so every instance shares them and fills cannot overlap.
 */
using System.Collections.Generic;

namespace DQ4_MAP
{
    public class SquareData : ByteSequence
    {
        private const int HIROMSTART = 0xC00000;
        protected int width, height;
        protected int left, top;
        public int add;
        private bool save, change;
        protected int parts;
        public int[,] changedata;
        public List<byte> cptdata;
        private static BufStr[] buff;
        public int cptlength;

        public SquareData()
        { }

        public SquareData(SolidLengthSequence sequence)
            : base(sequence)
        { }

        /// <summary>
        /// index lists positions in param for width, height, left, top, add and parts, in that
        /// order; a negative index[5] leaves parts at its default of 0.
        /// </summary>
        public SquareData(byte[] rom, SolidLengthSequence sequence, int id, int[] index)
            : base(rom, sequence, id)
        {
            width = param[index[0]];
            height = param[index[1]];
            left = param[index[2]];
            top = param[index[3]];
            add = param[index[4]];
            if (index[5] >= 0)
                parts = param[index[5]];
            change = false;
        }

        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
            }
        }

        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
            }
        }

        public int Right
        {
            get
            {
                return left + width;
            }
        }

        public int Bottom
        {
            get
            {
                return top + height;
            }
        }

        public int Parts
        {
            get
            {
                return parts;
            }
            set
            {
                parts = value;
            }
        }

        public bool GetChange()
        {
            return change;
        }

        public void SetChange(bool a)
        {
            change = a;
        }

        public bool GetSave()
        {
            return save;
        }

        public void SetSave(bool a)
        {
            save = a;
        }

        /// <summary>
        /// Values at or above 0xC00000 lose that base, so 0xC12345 gives 0x12345; lower values come
        /// back unchanged.
        /// </summary>
        public int GetAdd()
        {
            if (add < HIROMSTART)
            {
                return add;
            }
            else
            {
                return add - HIROMSTART;
            }
        }

        /// <summary>
        /// Values below 0x400000 get the 0xC00000 base added, so 0x12345 is stored as 0xC12345 and
        /// GetAdd returns 0x12345 again; larger values are stored as given.
        /// </summary>
        public void SetAdd(int a)
        {
            if (a < 0x400000)
            {
                add = a + HIROMSTART;
            }
            else
            {
                add = a;
            }
        }

        /// <summary>
        /// Copies only position and size; add, parts and the save and change flags keep their
        /// current values.
        /// </summary>
        public void Copy(SquareData orig)
        {
            left = orig.left;
            top = orig.top;
            width = orig.width;
            height = orig.height;
        }

        public bool CompareLocation(SquareData orig)
        {
            bool a = true;
            a &= Left == orig.Left;
            a &= Top == orig.Top;
            a &= Width == orig.Width;
            a &= Height == orig.Height;
            return a;
        }

        /// <summary>
        /// sind is the read index and eind the write index of the span queue; the queue is empty
        /// when they are equal.
        /// </summary>
        private static int sind = 0;
        private static int eind = 1;

        /// <summary>
        /// A queued horizontal run from lx to rx on row y; oy is the row whose fill produced it.
        /// </summary>
        public class BufStr
        {
            public int lx, rx;
            public int y, oy;

            public BufStr()
            {
            }
        }

        /// <summary>
        /// mapdata is indexed [x, y]. Only the bits in filter are compared with basis and replaced
        /// by id. Returning when basis equals id matters because filled cells would otherwise still
        /// match basis and be queued again without end.
        /// </summary>
        public void fillChip(int[,] mapdata, int id, int basis, int filter, int x, int y)
        {
            if (x < 0 || x >= Width)
                return;
            if (y < 0 || y >= Height)
                return;
            if (basis == id)
                return;
            int lx = x, rx = x;
            sind = 0;
            eind = 1;

            // The queue holds 512 spans, and both indices wrap to 0 at the end.
            buff = new BufStr[512];
            {
                for (int i = 0; i < buff.Length; i++)
                {
                    buff[i] = new BufStr();
                }
                buff[sind].lx = buff[sind].rx = x;
                buff[sind].y = buff[sind].oy = y;
            }

            do
            {
                int ex, cx;
                int ry, roy;

                lx = buff[sind].lx;
                rx = buff[sind].rx;
                ry = buff[sind].y;
                roy = buff[sind].oy;
                // ex and cx keep the span's ends from before it is widened, so that the parent row
                // is later rescanned only outside them.
                ex = lx - 1;
                cx = rx + 1;
                sind++;
                if (sind == buff.Length)
                {
                    sind = 0;
                }

                // Another span may already have filled this cell, so the span is dropped; continue
                // still runs the loop's end test.
                if ((mapdata[lx, ry] & filter) != basis)
                {
                    continue;
                }

                for (;
                    rx < Width - 1;
                    ++rx)
                {
                    if ((mapdata[rx + 1, ry] & filter) != basis)
                    {
                        break;
                    }
                }

                for (;
                    lx > 0;
                    --lx)
                {
                    if ((mapdata[lx - 1, ry] & filter) != basis)
                    {
                        break;
                    }
                }

                for (int cind = lx; cind <= rx; cind++)
                {
                    // The filter bits are cleared and id is ORed in: with filter 0x00FF, a cell
                    // 0x1234 and id 0x56 gives 0x1256.
                    mapdata[cind, ry] = (mapdata[cind, ry] & (0xFFFF ^ filter)) | id;
                }


                if (ry - 1 >= 0)
                {
                    // The neighbouring row is the parent row, whose middle part was already
                    // filled, so only lx..ex and cx..rx are scanned; an empty range does nothing
                    // in scanLine.
                    if (ry - 1 == roy)
                    {
                        scanLine(mapdata, lx, ex, ry - 1, ry, basis, filter);
                        scanLine(mapdata, cx, rx, ry - 1, ry, basis, filter);
                    }
                    else
                    {
                        scanLine(mapdata, lx, rx, ry - 1, ry, basis, filter);
                    }
                }

                if (ry + 1 < Height)
                {
                    if (ry + 1 == roy)
                    {
                        scanLine(mapdata, lx, ex, ry + 1, ry, basis, filter);
                        scanLine(mapdata, cx, rx, ry + 1, ry, basis, filter);
                    }
                    else
                    {
                        scanLine(mapdata, lx, rx, ry + 1, ry, basis, filter);
                    }
                }
            }
            while (sind != eind);
            // The flag is set only after a fill has run; the early returns above leave it
            // unchanged.
            SetChange(true);
        }


        /// <summary>
        /// Queues each run of cells on row y between lx and rx whose masked value equals col, with
        /// oy recorded as the parent row.
        /// </summary>
        private void scanLine(int[,] mapdata, int lx, int rx, int y, int oy, int col, int filter)
        {
            while (lx <= rx)
            {
                for (;
                        lx < rx;
                        ++lx)
                {
                    if ((mapdata[lx, y] & filter) == col)
                    {
                        break;
                    }
                }

                // The search loop stops at rx without testing that cell, so it is checked here; if
                // no match is left, scanning ends.
                if ((mapdata[lx, y] & filter) != col)
                {
                    return;
                }

                buff[eind].lx = lx;
                for (;
                    lx <= rx;
                    lx++)
                {
                    if ((mapdata[lx, y] & filter) != col)
                        break;
                }

                // The run ends just before the first cell that does not match, or at rx.
                buff[eind].rx = lx - 1;
                buff[eind].y = y;
                buff[eind].oy = oy;
                eind++;
                if (eind == buff.Length)
                {
                    eind = 0;
                }
            }
        }

    }
}
