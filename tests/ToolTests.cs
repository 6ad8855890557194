/*
 * Round-trips edited maps through the image: compaction of floor, world and BG3 maps, saving and
 * reopening, map and palette files, the parts sheet and the map information box. Maps decompresses
 * every entry so unrelated maps can be compared before and after, and MapFile writes raw cell
 * files for LoadMap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DQ4_MAP.Tests {
    public class ToolTests {
        static List<byte>[] Maps(Form1 form, string entries) {
            // Each entry is decompressed from its current address, so after Compact the lists
            // reflect what the image now holds.
            return form.Get<SquareData[]>(entries).Select(s => Standard.DeCompact(form.Bytes(), s.GetAdd(), s.Width, s.Height)).ToArray();
        }

        static string MapFile(int width, int height, Func<int, int> cell) {
            string path = Path.GetTempFileName();
            // Cells are written row after row as little-endian 16-bit words, the layout SaveMap
            // produces.
            File.WriteAllBytes(path, Enumerable.Range(0, width * height).SelectMany(i => new[] { (byte)cell(i), (byte)(cell(i) >> 8) }).ToArray());
            return path;
        }

        [Fact]
        public void CompactPacksTheEditedMapsAndTheSavedImageReopensWithThem() {
            string path = Ui.Rom(1);
            Form1 form = Ui.Open(1, path);
            //The frame of floor 0's upper layer and the pass border are cleared, so both maps pack smaller.
            form.Press("tsmViewUp");
            // Hold presses ctrl on the X server and waits until Control.ModifierKeys reports it
            // before the click runs.
            form.Hold("ctrl", () => form.Mouse("picMap_MouseDown", MouseButtons.Left, 2, 2));
            form.Press("tsmViewPass");
            form.Hold("ctrl", () => form.Mouse("picMap_MouseDown", MouseButtons.Right, 0, 0));
            int[,] upper = (int[,])form.Lay(0).GetData().Clone(), pass = (int[,])form.Lay(2).GetData().Clone();
            // Entries from 1 on are compared after reopening, so compacting floor 0 must leave
            // every other map's cells as they were.
            List<byte>[] before = Maps(form, "bg12entry");
            form.Press("tsmCompact");
            form.Press("tsmSave");
            form.Close();

            Form1 again = Ui.Open(1, path);
            Assert.Equal(0, again.Lay(0).Read(0, 0));
            Assert.Equal(upper, again.Lay(0).GetData());
            Assert.Equal(pass, again.Lay(2).GetData());
            List<byte>[] after = Maps(again, "bg12entry");
            for(int i = 1; i < after.Length; i++) Assert.Equal(before[i], after[i]);
            // tsmCheckBG writes check.txt in the working directory, one line per BG1/BG2 entry.
            again.Press("tsmCheckBG");
            string[] report = File.ReadAllLines(Directory.GetCurrentDirectory() + @"\check.txt");
            Assert.Equal(Form1.numBG12entry, report.Length);
            Assert.All(report.Take(report.Length - 1), line => Assert.EndsWith("Error:0", line));
            Assert.EndsWith("Error:2", report.Last());
            again.Close();
        }

        [Fact]
        public void CompactThatDoesNotFitSaysSoAndWritesNothing() {
            // Random chips under 64 in the 24 × 16 lower layer leave the packed map too large to
            // fit, so Compact shows an エラー box and the bytes stay as they were.
            Form1 form = Ui.Open(1);
            form.Press("tsmViewDown");
            Random random = new Random(1);
            form.Call("LoadMap", MapFile(24, 16, i => random.Next(64)));
            byte[] before = (byte[])form.Bytes().Clone();
            Form box = Ui.Answer(DialogResult.OK, () => form.Press("tsmCompact"));
            Assert.Equal("エラー", box.Text);
            Assert.Equal(before, form.Bytes());
            form.Close();
        }

        [Fact]
        public void WorldAndBG3MapsAreCompactedInTheirModes() {
            string path = Ui.Rom(2);
            Form1 form = Ui.Open(2, path);
            form.Press("tsmViewWorldMap");
            form.Press("tsmViewUp");
            // Chip 9 sits at x = 9 * 16 in the palette; the click at (18, 18) places it in cell
            // (1, 1) of world map 0's upper layer.
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 9 * 16, 0);
            form.Mouse("picMap_MouseDown", MouseButtons.Left, 16 + 2, 16 + 2);
            int[,] world0 = (int[,])form.Lay(0).GetData().Clone();
            form.Press("tSPlus");
            int[,] world1 = (int[,])form.Lay(0).GetData().Clone();
            form.Press("tsmCompact");
            form.Press("tsmViewBG3");
            form.Press("tsmEditBG3");
            // The BG3 file is 16 × 14 cells whose value steps up every 64 cells, giving long runs;
            // each map is compacted in its own mode before the single save.
            form.Call("LoadMap", MapFile(16, 14, i => 1 + i / 64));
            int[,] bg3 = (int[,])form.Lay(0).GetData().Clone();
            form.Press("tsmCompact");
            form.Press("tsmSave");
            form.Close();

            Form1 again = Ui.Open(2, path);
            again.Press("tsmViewWorldMap");
            Assert.Equal(9, again.Lay(0).Read(1, 1));
            Assert.Equal(world0, again.Lay(0).GetData());
            again.Press("tSPlus");
            Assert.Equal(world1, again.Lay(0).GetData());
            again.Press("tsmViewBG3");
            Assert.Equal(bg3, again.Lay(0).GetData());
            again.Close();
        }

        [Fact]
        public void MapAndPaletteFilesRoundTripAndThePartsSheetSavesAsPng() {
            Form1 form = Ui.Open(0);
            form.Press("tsmViewDown");
            string map = Path.GetTempFileName();
            // SaveMap writes the edit layer, here the lower one, as 24 × 16 words row by row, so
            // cell (1, 2) is word 2 * 24 + 1.
            form.Call("SaveMap", map);
            byte[] words = File.ReadAllBytes(map);
            Assert.Equal(24 * 16 * 2, words.Length);
            Assert.Equal(form.Lay(1).Read(1, 2), BitConverter.ToUInt16(words, (2 * 24 + 1) * 2));
            int[,] lower = (int[,])form.Lay(1).GetData().Clone();
            // Placing chip 9 at (2, 2) changes the layer, so the reload has to restore it from the
            // file.
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 9 * 16, 0);
            form.Mouse("picMap_MouseDown", MouseButtons.Left, 2, 2);
            //an odd byte past the layer's cells is left out
            using(FileStream file = File.Open(map, FileMode.Append)) file.Write(new byte[] { 1, 2, 3 }, 0, 3);
            form.Call("LoadMap", map);
            Assert.Equal(lower, form.Lay(1).GetData());

            string palette = Path.GetTempFileName();
            int[][,] paldata = form.Get<int[][,]>("paldata");
            // MakePaletteBin writes 128 two-byte colours, palette p colour c at word p * 16 + c,
            // with each paldata channel shifted right 3: red in bits 0-4, green 5-9, blue 10-14.
            form.Call("MakePaletteBin", palette);
            byte[] colors = File.ReadAllBytes(palette);
            Assert.Equal(256, colors.Length);
            Assert.Equal((paldata[2][5, 0] >> 3) | (paldata[2][5, 1] >> 3) << 5 | (paldata[2][5, 2] >> 3) << 10, BitConverter.ToUInt16(colors, (2 * 16 + 5) * 2));
            // Word 1, palette 0 colour 1, set to 0x7FFF loads back as 31 << 3 = 248 in every
            // channel.
            colors[2] = 0xFF;
            colors[3] = 0x7F;
            File.WriteAllBytes(palette, colors);
            form.Call("LoadPalette", palette);
            Assert.Equal(new[] { 248, 248, 248 }, new[] { paldata[0][1, 0], paldata[0][1, 1], paldata[0][1, 2] });

            string png = Path.GetTempFileName() + ".png";
            // The parts sheet is saved at 256 × 512 pixels and read back from the PNG.
            form.Call("SaveMapParts", png);
            using(Image image = Image.FromFile(png)) Assert.Equal(new Size(256, 512), image.Size);
            form.Close();
        }

        [Fact]
        public void MapInfoShowsTheEditSquare() {
            // With the pass view chosen, the information box describes pass entry 0: its ID, 48 ×
            // 32 size, address and the size CalculateCptSize measures for those cells.
            Form1 form = Ui.Open(1);
            form.Press("tsmViewPass");
            SquareData pass = form.Get<SquareData[]>("passentry")[0];
            Form box = Ui.Answer(DialogResult.OK, () => form.Press("tsmMapInfo"));
            string text = Ui.MessageText(box);
            Assert.Contains("ID:0", text);
            Assert.Contains("大きさ:48×32", text);
            Assert.Contains(string.Format("アドレス:0x{0:X6}", pass.GetAdd()), text);
            Assert.Contains(string.Format("圧縮サイズ:0x{0:X4}", Standard.CalculateCptSize(form.Bytes(), pass.GetAdd(), 48 * 32 * 2)), text);
            form.Close();
        }
    }
}
