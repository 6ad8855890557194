/*
 * Checks the map modes besides the floor view: world maps expanded from blocks in their own
 * palettes, the BG3 view with optional floor layers behind it, how the view menu picks and frames
 * the edit layer, and the paged chip palette. Each test opens its own copy of a sample image and
 * drives the form through Ui's reflection helpers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DQ4_MAP.Tests {
    public class ModeTests {
        //The colour of palette t, index i of colour entry e, as GetColor decodes it.
        static int Red(byte[] rom, int entry, int t, int i) {
            int pal = BitConverter.ToInt16(rom, Form1.addColor + entry * 16 + t * 2);
            return (BitConverter.ToUInt16(rom, Form1.addPal + pal * 32 + i * 2) & 0x1F) << 3;
        }

        /// <summary>
        /// The colour entry differs per layout; the test compares red of palette 0 colour 5 in
        /// paldata with the same value read straight from the image.
        /// </summary>
        [Theory]
        [InlineData(1, 289)]
        [InlineData(2, 7)]
        public void WorldModeExpandsTheBlocksOfEachWorldMapInItsPalette(int game, int colorEntry) {
            Form1 form = Ui.Open(game);
            form.Press("tsmViewWorldMap");
            Assert.True(form.Get<ToolStripMenuItem>("tsmViewWorldMap").Checked);
            Assert.Equal("(0～001)", form.Get<ToolStripLabel>("tSNumMap").Text);
            Assert.Equal(LayType.World, form.Lay(0).Type);
            //Blocks 1 and 2 of world map 0 hold the sample's sea (chip 2) and grass (chip 3) patterns.
            Assert.Equal(2, form.Lay(0).Read(0, 0));
            Assert.Equal(3, form.Lay(0).Read(4, 0));
            Assert.Equal(Red(form.Bytes(), colorEntry, 0, 5), form.Get<int[][,]>("paldata")[0][5, 0]);
            // Pixel (8, 8) not being black shows the map bitmap was drawn.
            Assert.NotEqual(Color.FromArgb(0, 0, 0).ToArgb(), ((Bitmap)form.Get<PictureBox>("picMap").Image).GetPixel(8, 8).ToArgb());

            // tSPlus steps to world map 1, which is 24 cells wide in the sample.
            form.Press("tSPlus");
            Assert.Equal(1, form.Lay(0).ID);
            Assert.Equal(24, form.Lay(0).Width);
            form.Close();
        }

        [Fact]
        public void BG3ModeShowsTheEntryAndTheFloorLayersWhenChecked() {
            // Without checkSupportBG only the BG3 layer is drawn, so layer 1 has no image.
            Form1 form = Ui.Open(0);
            form.Press("tsmViewBG3");
            Assert.Equal(LayType.BG3, form.Lay(0).Type);
            Assert.Equal("(0～001)", form.Get<ToolStripLabel>("tSNumMap").Text);
            Assert.Null(form.Lay(1).imgBMP);
            Assert.True(form.Get<Panel>("panelBG3Support").Visible);

            // Checking loads the floor's two layers as BG1 and BG2 behind the BG3 entry with layer
            // 1 at alpha 0.4; unchecking clears that image again.
            form.Get<CheckBox>("checkSupportBG").Checked = true;
            Assert.Equal(LayType.BG1, form.Lay(1).Type);
            Assert.Equal(LayType.BG2, form.Lay(2).Type);
            Assert.NotNull(form.Lay(1).imgBMP);
            Assert.Equal(0.4f, form.Get<float[]>("alpha")[1]);

            form.Get<CheckBox>("checkSupportBG").Checked = false;
            Assert.Null(form.Lay(1).imgBMP);
            // The clone keeps entry 0's cells so the comparison still sees them after tSPlus loads
            // entry 1.
            int[,] entry0 = (int[,])form.Lay(0).GetData().Clone();
            form.Press("tSPlus");
            Assert.Equal(1, form.Lay(0).ID);
            Assert.NotEqual(entry0, form.Lay(0).GetData());
            form.Close();
        }

        [Fact]
        public void ViewItemsChooseTheEditLayerAndFrameIt() {
            Form1 form = Ui.Open(1);
            LayData upper = form.Lay(0);
            Bitmap map() => (Bitmap)form.Get<PictureBox>("picMap").Image;
            // Viewing the lower layer makes it the edit layer at full alpha with the others at 0.4
            // and draws white just right of the upper layer's RightDot; tsmViewAll gives
            // GetEditLay -1 and drops that mark.
            form.Press("tsmViewDown");
            Assert.Equal(1, form.Call("GetEditLay"));
            Assert.Equal("下層", form.Get<ToolStripStatusLabel>("tssViewMode").Text);
            Assert.Equal(new[] { 0.4f, 1f, 0.4f }, form.Get<float[]>("alpha"));
            Assert.Equal(Color.White.ToArgb(), map().GetPixel(upper.RightDot + 1, 8).ToArgb());
            form.Press("tsmViewPass");
            Assert.Equal("通層", form.Get<ToolStripStatusLabel>("tssViewMode").Text);
            form.Press("tsmViewAll");
            Assert.Equal(-1, form.Call("GetEditLay"));
            Assert.NotEqual(Color.White.ToArgb(), map().GetPixel(upper.RightDot + 1, 8).ToArgb());

            // World maps enable the upper view and not the lower; BG3 disables the upper view and
            // offers tsmEditBG3, which makes layer 0 the edit layer.
            form.Press("tsmViewWorldMap");
            Assert.True(form.Get<ToolStripMenuItem>("tsmViewUp").Enabled);
            Assert.False(form.Get<ToolStripMenuItem>("tsmViewDown").Enabled);
            form.Press("tsmViewBG3");
            Assert.False(form.Get<ToolStripMenuItem>("tsmViewUp").Enabled);
            Assert.True(form.Get<ToolStripMenuItem>("tsmEditBG3").Enabled);
            form.Press("tsmEditBG3");
            Assert.Equal(0, form.Call("GetEditLay"));
            Assert.Equal("BG3", form.Get<ToolStripStatusLabel>("tssViewMode").Text);
            form.Close();
        }

        [Fact]
        public void ChipPaletteSelectsAChipAndPagesPast512() {
            Form1 form = Ui.Open(1);
            // Chips are 16 pixels square, 16 to a row: (40, 20) is column 2, row 1, so chip 1 * 16
            // + 2 = 18, and its top-left corner (32, 16) is drawn white as the selection.
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 40, 20);
            Assert.Equal(18, form.Get<int>("selectedchip"));
            Assert.Equal(Color.White.ToArgb(), ((Bitmap)form.Get<PictureBox>("picMapTip").Image).GetPixel(32, 16).ToArgb());
            Assert.False(form.Get<Button>("buttonTipDOWN").Visible);

            form.Press("tSPlus");   //floor 1 uses the set of 600 parts
            // buttonTipDOWN is hidden on floor 0 and shown once the part set passes 512; paging
            // down adds 512 to the selection and sets chippage to 1.
            Assert.True(form.Get<Button>("buttonTipDOWN").Visible);
            form.Get<Button>("buttonTipDOWN").PerformClick();
            Assert.Equal(512, form.Get<int>("selectedchip"));
            Assert.Equal(1, form.Get<int>("chippage"));
            // (0, 160) is row 10, chip 512 + 160 = 672, past the 600 parts, so the selection
            // stays; (16, 0) gives 513, and paging up takes 512 off again, leaving 1.
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 0, 160);
            Assert.Equal(512, form.Get<int>("selectedchip"));
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 16, 0);
            Assert.Equal(513, form.Get<int>("selectedchip"));
            form.Get<Button>("buttonTipUP").PerformClick();
            Assert.Equal(1, form.Get<int>("selectedchip"));
            form.Close();
        }
    }
}
