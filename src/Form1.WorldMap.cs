/*
 * Loads a world map into layer 0, either by expanding compressed ROM data into tiles or by
 * replaying a saved tile array, then renders it into a bitmap sized to the map. WorldMapOpen fills
 * the layer, loads palette and parts, drops the cached layer bitmaps and calls makePicWorld, which
 * sizes picMap and has MakeBitMap3 copy 16x16 pixel tiles from the tile sheet in picMapTip into
 * layer 0's bitmap. changeSaveWorld copies the edited layer into the map's changedata and marks it
 * saved, so the next WorldMapOpen for that map takes the restore branch.
 */
using System;
using System.Collections.Generic;

namespace DQ4_MAP
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        private void WorldMapOpen(int id)
        {
            // Layer 0 is replaced outright, so edits to the previous map survive only if
            // changeSaveWorld ran first.
            layData[0] = new LayData(id, LayType.World);
            //マップのサイズ設定
            //レイヤーのサイズ設定
            layData[0].SetBounds(fieldMap[id].Left, fieldMap[id].Top, fieldMap[id].Width, fieldMap[id].Height);
            fieldMap[id].partsOffset = Standard.BitLoad(dqrom, addWorldPattern + fieldMap[id].pattern * 4 + 1, 262140);
            if (!fieldMap[id].GetSave())
            {
                //保存ファイルがないとき
                //マップデータの解凍
                List<byte> mapTemp = Standard.DeCompact(dqrom, fieldMap[id].GetAdd(), fieldMap[id].Width / 4, fieldMap[id].Height / 4);
                int i = 0;
                for (int y = fieldMap[id].Top / 4; y < fieldMap[id].Bottom / 4; y++)
                {
                    for (int x = fieldMap[id].Left / 4; x < fieldMap[id].Right / 4; x++)
                    {
                        // The entry plus partsOffset is a byte offset added to each addFieldParts
                        // base, and only the low byte of the 16-bit value read there becomes the
                        // tile.
                        int o = (mapTemp[i] | (mapTemp[i + 1] << 8));
                        o = o + fieldMap[id].partsOffset;
                        for (int q = 0; q < 4; q++)
                        {
                            for (int w = 0; w < 4; w++)
                            {
                                // q picks the row and w the column inside the block, so block
                                // (2,1) fills tiles x 8..11, y 4..7.
                                layData[0].Write((BitConverter.ToUInt16(dqrom, addFieldParts[q * 4 + w] + o) & 255), x * 4 + w, y * 4 + q);
                            }
                        }
                        i += 2;
                    }
                }
            }
            else
            {
                //保存ファイルがあるとき
                //変更個所の反映
                for (int y = fieldMap[id].Top; y < fieldMap[id].Bottom; y++)
                {
                    for (int x = fieldMap[id].Left; x < fieldMap[id].Right; x++)
                    {
                        // Saved tiles are written back exactly as stored, with no low-byte
                        // masking.
                        layData[0].Write(fieldMap[id].changedata[x, y], x, y);
                    }
                }
            }
            GetColor((TypeGame)Type_Game != TypeGame.DQ3 ? 289 : 7);
            fieldMap[id].Parts = Standard.BitLoad(dqrom, addWorldPattern + fieldMap[id].pattern * 4, 1023);
            GetMapParts(fieldMap[id], false, false);
            // All three cached images are cleared so no layer keeps a picture of the previous map;
            // makePicWorld then rebuilds layer 0's.
            layData[0].imgBMP = null;
            layData[1].imgBMP = null;
            layData[2].imgBMP = null;
            makePicWorld();
            AllView(false);
            chippage = 0;
            selectedchip = 0;
            // Loading is not an edit, so the change flag is cleared; otherwise changeSaveWorld
            // would snapshot an untouched map.
            fieldMap[id].SetChange(false);
            chipSelect(selectedchip);
            undoable = false;
        }
        private void makePicWorld()
        {
            int x = fieldMap[layData[0].ID].Right;
            int y = fieldMap[layData[0].ID].Bottom;
            // 16 pixels per tile up to the absolute Right and Bottom, plus one extra tile, so
            // Right 64 gives 1040 pixels.
            picMap.Width = (x * 16 + 16);
            picMap.Height = (y * 16 + 16);
            MakeBitMap3(0, x, y);
        }

        private void MakeBitMap2(int lay, int picyoko, int pictate)
        {
            SquareData squ = GetLaySquare(layData[lay]);
            // A zero width or height falls back to a one-cell bitmap, since Bitmap rejects zero
            // sizes.
            if ((picyoko * pictate) != 0)
            {
                layData[lay].imgBMP = new System.Drawing.Bitmap((picyoko << layData[lay].Scale), (pictate << layData[lay].Scale));
            }
            else
            {
                layData[lay].imgBMP = new System.Drawing.Bitmap((1 << layData[lay].Scale), (1 << layData[lay].Scale));
            }
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(layData[lay].imgBMP);
            // Tiles are drawn only when this layer's ID is nonzero, are always read from layer 0,
            // skip values 0 and 75, and use their low ten bits to index bmpparts16.
            if (layData[lay].ID != 0)
            {
                for (int y = squ.Top; y < squ.Bottom; y++)
                {
                    for (int x = squ.Left; x < squ.Right; x++)
                    {
                        if (layData[0].Read(x, y) != 0 && layData[0].Read(x, y) != 75)
                            g.DrawImage(bmpparts16[layData[0].Read(x, y) & 1023], x << layData[lay].Scale, y << layData[lay].Scale, 1 << layData[lay].Scale, 1 << layData[lay].Scale);
                    }
                }
            }
            g.Dispose();
        }
        private unsafe void MakeBitMap3(int lay, int picyoko, int pictate)
        {
            // The size uses layer 0's Scale, but the copy below writes 16 pixels per tile, so
            // Scale must be at least 4 for the writes to stay inside the bitmap.
            if ((picyoko * pictate) != 0)
            {
                layData[lay].imgBMP = new System.Drawing.Bitmap((picyoko << layData[0].Scale), (pictate << layData[0].Scale));
            }
            else
            {
                layData[lay].imgBMP = new System.Drawing.Bitmap((1 << layData[0].Scale), (1 << layData[0].Scale));
            }
            SquareData squ = GetLaySquare(layData[0]);
            int left = squ.Left;
            int top = squ.Top;
            int right = squ.Right;
            int bottom = squ.Bottom;
            int tile;

            //bit属性に出る事が出来るようにする。タイル配列も.
            System.Drawing.Imaging.BitmapData mapdataBitMap = layData[0].imgBMP.LockBits(new System.Drawing.Rectangle(0, 0, layData[0].imgBMP.Width, layData[0].imgBMP.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // The sheet is copied so it can be locked without touching the displayed image;
            // Format24bppRgb makes each pixel 3 bytes, so one tile row is 48 bytes.
            System.Drawing.Bitmap picTileBitMap = new System.Drawing.Bitmap(picMapTip.Image);
            System.Drawing.Imaging.BitmapData picTileBitMapdata = picTileBitMap.LockBits(new System.Drawing.Rectangle(0, 0, 256, 512), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            byte* mapdataPtr = (byte*)mapdataBitMap.Scan0;
            byte* picTdataPtr = (byte*)picTileBitMapdata.Scan0;
            byte* picTPtr, mapTPtr, mapTPtrtemp, picTPtrtemp;
            byte*[] picTYReferenceptr = new byte*[256];      //タイルのイメージの行スタート位置を知るポインタ配列

            byte* mapdataPtrtemp;

            int coox, cooy, yy;

            coox = 0;
            yy = 0;
            int xx;
            for (int i = 0; i < 256; i++)
            {
                // The shift applies to the whole sum, giving Stride*16*(i>>4) + 48*(i&15) with 16
                // tiles per sheet row; tile 35 starts at row 2, column 3, offset Stride*32 + 144,
                // and tile values must stay below 256 to index this table.
                picTYReferenceptr[i] = (picTdataPtr + (picTileBitMapdata.Stride * (i >> 4) + (i & 15) * 3 << 4));
            }

            for (cooy = top; cooy < bottom; cooy++)
            {
                // The same rule places tile row cooy at column left at Stride*16*cooy + 48*left.
                mapdataPtrtemp = mapdataPtr + (mapdataBitMap.Stride * cooy + left * 3 << 4);

                for (coox = left; coox < right; coox++)
                {
                    tile = layData[0].Read(coox, cooy);
                    // Tile 0 is not copied, leaving the new bitmap's initial pixels there.
                    if (tile != 0)
                    {
                        mapTPtr = mapdataPtrtemp;
                        picTPtrtemp = picTYReferenceptr[tile];
                        for (yy = 0; yy < 16; yy++)
                        {
                            mapTPtrtemp = mapTPtr;
                            picTPtr = picTPtrtemp;
                            //画像イメージ1マス1行48バイト分を丸々コピーしている。
                            for (xx = 0; xx < 48; xx++)
                            {
                                *mapTPtrtemp++ = *picTPtr++;
                            }
                            // Each pointer steps by its own bitmap's stride because sheet and map
                            // rows differ in width.
                            picTPtrtemp += picTileBitMapdata.Stride;
                            mapTPtr += mapdataBitMap.Stride;
                        }
                    }
                    // This advance also runs for skipped tiles, keeping later columns aligned.
                    mapdataPtrtemp += 48;     //横についてもアドレスが飛ぶ計算式がある。
                }
            }
            picTileBitMap.UnlockBits(picTileBitMapdata);
            picTileBitMap.Dispose();
            // Layer 0's bitmap must be unlocked before GDI+ can draw or display it.
            layData[0].imgBMP.UnlockBits(mapdataBitMap);
        }
        private void changeSaveWorld()
        {
            // Nothing is stored unless an edit set the change flag, so an unchanged map keeps
            // whatever changedata and save state it already had.
            if (fieldMap[layData[0].ID].GetChange())
            {
                // The array is indexed by absolute x and y, matching the reads in WorldMapOpen, so
                // it runs up to Right and Bottom.
                fieldMap[layData[0].ID].changedata = new int[layData[0].Right, layData[0].Bottom];
                for (int i = fieldMap[layData[0].ID].Top; i < fieldMap[layData[0].ID].Bottom; i++)
                {
                    for (int j = fieldMap[layData[0].ID].Left; j < fieldMap[layData[0].ID].Right; j++)
                    {
                        fieldMap[layData[0].ID].changedata[j, i] = layData[0].Read(j, i);
                    }
                }
                // With change cleared and save set, the next WorldMapOpen of this map replays
                // changedata instead of decompressing.
                fieldMap[layData[0].ID].SetChange(false);
                fieldMap[layData[0].ID].SetSave(true);
            }
        }
    }
}
