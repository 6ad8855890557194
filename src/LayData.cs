/*
 * Holds one map layer as a grid of int cells, placed at a cell offset (left, top), and renders it
 * to imgBMP. Read and the single-cell Write take map coordinates, while the block Write and the
 * byte-list Write take array indices. SetBounds allocates the grid that the block Writes and
 * MakeImage index into, so it has to run before they do. Calling SetBounds again discards the old
 * contents. Pass layers use scale 3 and all others scale 4, and the Dot properties shift cell
 * positions by that scale to get pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace DQ4_MAP
{
    public class LayData
    {
        private int id;
        private int left, top;
        private int width, height;
        private int scale;
        private LayType type;
        private int[,] data;
        public Bitmap imgBMP;
        public LayData(int id, LayType type)
        {
            imgBMP = null;
            this.id = id;
            this.type = type;
            // scale is a shift count: 3 gives 8-pixel cells and 4 gives 16-pixel cells. For
            // example, at scale 4 a left of 5 gives LeftDot 5 << 4 = 80.
            scale = this.type == LayType.Pass ? 3 : 4;
        }
        public int ID { get { return id; } }
        public int Scale { get { return scale; } }
        public LayType Type { get { return type; } }
        public void SetBounds(int l, int t, int w, int h)
        {
            left = l;
            top = t;
            width = w;
            height = h;
            // The grid is reallocated filled with zeros each time, so earlier cell values are
            // lost.
            data = new int[w, h];
        }
        public int Left { get { return left; } }
        public int Top { get { return top; } }
        public int Width { get { return width; } }
        public int Height { get { return height; } }
        public int Right { get { return left + width; } }
        public int Bottom { get { return top + height; } }
        public int LeftDot { get { return left << scale; } }
        public int TopDot { get { return top << scale; } }
        public int RightDot { get { return (left + width) << scale; } }
        public int BottomDot { get { return (top + height) << scale; } }
        private bool inArea(int x, int y)
        {
            return left <= x && x < left + width && top <= y && y < top + height;
        }
        public int Read(int x, int y)
        {
            // Cells outside the layer read as 0, the same value an empty cell holds.
            return inArea(x, y) ? data[x - left, y - top] : 0;
        }
        public int[,] GetData()
        {
            return data;
        }
        /// <summary>
        /// Returns true only when (x, y) lies inside the layer and the stored value actually
        /// changed, so writing the value a cell already holds returns false.
        /// </summary>
        public bool Write(int val, int x, int y)
        {
            bool ret = false;
            if ((ret = inArea(x, y)) == true)
            {
                if (data[x - left, y - top] != val)
                {
                    data[x - left, y - top] = val;
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }
        /// <summary>
        /// Writes a w by h block with its corner at array index (l, t), not at map coordinates. Any
        /// index that falls outside data or val throws and is skipped by the empty catch, so a
        /// block can land partly. The result is true if any written cell changed.
        /// </summary>
        public bool Write(int[,] val, int w, int h, int l, int t)
        {
            bool ret = false;
            for (int i = 0; i < w; ++i)
            {
                for (int j = 0; j < h; ++j)
                {
                    try
                    {
                        if (data[i + l, j + t] != val[i, j])
                        {
                            ret = true;
                        }
                        data[i + l, j + t] = val[i, j];
                    }
                    catch
                    {
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads little-endian 16-bit values in row-major order. An odd trailing byte or an
        /// overflow of the array throws inside the catch and is skipped, and both i and the
        /// counter still move on. This overload always returns false.
        /// </summary>
        public bool Write(List<byte> val)
        {
            for (int i = 0, counter = 0; i < val.Count; i += 2, ++counter)
            {
                try
                {
                    // For example, with width 4 the fifth value (counter 4) goes to column 4 % 4 =
                    // 0, row 4 / 4 = 1.
                    data[counter % width, counter / width] = (val[i] | (val[i + 1] << 8));
                }
                catch { }
            }
            return false;
        }
        public void MakeImage(Bitmap[] chipImage)
        {
            // A layer with a zero width or height gets a 1x1 image, since new Bitmap throws on a
            // zero dimension.
            if (width == 0 || height == 0)
            {
                imgBMP = new Bitmap(1, 1);
            }
            else
            {
                imgBMP = new Bitmap(width << scale, height << scale);
                Graphics g = Graphics.FromImage(imgBMP);
                for (int x = 0; x < width; ++x)
                {
                    for (int y = 0; y < height; ++y)
                    {
                        // A zero value marks an empty cell, and nothing is drawn for it.
                        if (data[x, y] != 0)
                        {
                            // Only the low 10 bits pick the chip, so chipImage is indexed 0 to
                            // 1023 and higher bits are ignored here. For example, at scale 4 cell
                            // (2, 3) is drawn at pixel (32, 48) with size 16x16.
                            g.DrawImage(chipImage[data[x, y] & 0x3ff], x << scale, y << scale, 1 << scale, 1 << scale);
                        }
                    }
                }
                g.Dispose();
            }
        }
        /// <summary>
        /// Paints each nonzero cell as a solid block in the colour Standard.getPassPenColor gives
        /// for its value. Unlike the chip-image overload, a zero-sized layer returns early and
        /// leaves imgBMP as it was.
        /// </summary>
        public unsafe void MakeImage()
        {
            if (width == 0 || height == 0)
            {
                return;
            }
            imgBMP = new Bitmap(width << scale, height << scale);
            BitmapData bmpData = imgBMP.LockBits(new Rectangle(0, 0, imgBMP.Width, imgBMP.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* ptr = (byte*)bmpData.Scan0;
            int counter;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    if (data[x, y] != 0)
                    {
                        Color color = Standard.getPassPenColor(data[x, y]);
                        for (int i = 0; i < 8; ++i)
                        {
                            // Each cell fills 8x8 pixels at 3 bytes per pixel, which is the cell
                            // size at scale 3. Stride is used for the row step because bitmap rows
                            // can be padded. For example, cell (2, 1) at inner row 5 starts at
                            // byte Stride * 13 + 48.
                            counter = bmpData.Stride * ((y << 3) + i) + x * 3 * 8;
                            for (int j = 0; j < 8; ++j)
                            {
                                // Format24bppRgb lays out each pixel's bytes as blue, green, red.
                                ptr[counter + 0] = color.B;
                                ptr[counter + 1] = color.G;
                                ptr[counter + 2] = color.R;
                                counter += 3;
                            }
                        }
                    }
                }
            }
            // UnlockBits commits the bytes written through ptr to imgBMP, so it has to come after
            // the loops.
            imgBMP.UnlockBits(bmpData);
        }
    }
}
