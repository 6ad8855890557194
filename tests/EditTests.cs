/*
 * Drives Form1 through its own event handlers with simulated mouse events, menu presses and held
 * modifier keys, then checks cell values of the edit layers. Each test opens a fresh form through
 * Ui.Open(1), works on floor 0 and closes the form, so no state carries between tests. Lay(0) is
 * used after the upper view, Lay(1) after the lower view and Lay(2) after the pass view. Map cells
 * are 16 pixels on tile layers and 8 on the pass layer.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace DQ4_MAP.Tests {
    //Floor 0 of the sample: BG2 is a checker of chips 1-4 in 2x2 squares, BG1 a frame of chip 30 with a
    //block of chip 31 at (5-8, 5-7), the pass layer a border of bit 0.
    public class EditTests {
        /// <summary>
        /// Calls Form1's private GetLaySquare for the given layer, so a test can read the square's
        /// change flag.
        /// </summary>
        static SquareData Square(Form1 form, int lay) { return (SquareData)form.Call("GetLaySquare", form.Lay(lay)); }

        [Fact]
        public void LeftButtonDrawsTheChipAndDraggingKeepsDrawing() {
            Form1 form = Ui.Open(1);
            // The palette is clicked at x 112, and the cells later read back 7, so this click
            // chooses chip 7.
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 7 * 16, 0);
            form.Press("tsmViewUp");
            // The +2 offsets keep both points inside cells (3,4) and (5,4); the move with the left
            // button held paints as well, which is why (5,4) is checked.
            form.Mouse("picMap_MouseDown", MouseButtons.Left, 3 * 16 + 2, 4 * 16 + 2);
            form.Mouse("picMap_MouseMove", MouseButtons.Left, 5 * 16 + 2, 4 * 16 + 2);
            Assert.Equal(7, form.Lay(0).Read(3, 4));
            Assert.Equal(7, form.Lay(0).Read(5, 4));
            Assert.True(Square(form, 0).GetChange());
            form.Close();
        }

        [Fact]
        public void OnThePassLayerLeftSetsAndRightClearsTheChosenBit() {
            Form1 form = Ui.Open(1);
            form.Press("tsmViewPass");
            // Index 3 chooses the bit with value 8, which the next assertion masks.
            form.Get<ComboBox>("comboPass").SelectedIndex = 3;
            form.Mouse("picMap_MouseDown", MouseButtons.Left, 10 * 8, 10 * 8);
            Assert.Equal(8, form.Lay(2).Read(10, 10) & 8);
            // A pixel one in from the cell's corner must already be redrawn in the pen color of
            // the new value.
            Assert.Equal(Standard.getPassPenColor(form.Lay(2).Read(10, 10)).ToArgb(), form.Lay(2).imgBMP.GetPixel(10 * 8 + 1, 10 * 8 + 1).ToArgb());
            // Clearing bit 8 where it was never set leaves the border cell's bit 1, so it still
            // reads 1.
            form.Mouse("picMap_MouseDown", MouseButtons.Right, 0, 0);
            Assert.Equal(1, form.Lay(2).Read(0, 0));
            form.Mouse("picMap_MouseDown", MouseButtons.Right, 10 * 8, 10 * 8);
            Assert.Equal(0, form.Lay(2).Read(10, 10) & 8);
            form.Close();
        }

        [Fact]
        public void CtrlClickFillsTheConnectedArea() {
            Form1 form = Ui.Open(1);
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 9 * 16, 0);
            form.Press("tsmViewDown");
            //an odd chip (1) is filled on a tile layer too
            form.Hold("ctrl", () => form.Mouse("picMap_MouseDown", MouseButtons.Left, 8, 8));
            Assert.Equal(new[] { 9, 9, 9, 9, 2 }, new[] { form.Lay(1).Read(0, 0), form.Lay(1).Read(1, 0), form.Lay(1).Read(0, 1), form.Lay(1).Read(1, 1), form.Lay(1).Read(2, 0) });
            form.Press("tsmViewPass");
            // A ctrl right click clears the whole connected border, as far as (47,31) at the
            // opposite corner.
            form.Hold("ctrl", () => form.Mouse("picMap_MouseDown", MouseButtons.Right, 0, 0));
            Assert.Equal(0, form.Lay(2).Read(0, 0));
            Assert.Equal(0, form.Lay(2).Read(47, 31));
            form.Close();
        }

        [Fact]
        public void ShiftDragSelectsAndDraggingTheSelectionMovesItsCells() {
            Form1 form = Ui.Open(1);
            form.Press("tsmViewUp");
            form.Hold("shift", () => {
                // The drag runs from inside cell (5,5) to inside (8,7), selecting the 4x3 block of
                // chip 31.
                form.Mouse("picMap_MouseDown", MouseButtons.Left, 5 * 16 + 1, 5 * 16 + 1);
                form.Mouse("picMap_MouseMove", MouseButtons.Left, 9 * 16 - 1, 8 * 16 - 1);
            });
            Assert.True(form.Get<PictureBox>("selectedPicture").Visible);
            form.Mouse("selectedPicture_MouseDown", MouseButtons.Left, 1, 1);
            // Moving the selection by 32 by 16 pixels shifts it 2 cells right and 1 down, to cells
            // 7-10 by 6-8; cells it leaves, such as (5,5) and (6,7), become 0.
            form.Mouse("selectedPicture_MouseMove", MouseButtons.Left, 1 + 32, 1 + 16);
            form.Mouse("selectedPicture_MouseUp", MouseButtons.Left, 1 + 32, 1 + 16);
            for(int x = 7; x < 11; x++)
                for(int y = 6; y < 9; y++) Assert.Equal(31, form.Lay(0).Read(x, y));
            Assert.Equal(0, form.Lay(0).Read(5, 5));
            Assert.Equal(0, form.Lay(0).Read(6, 7));
            Assert.False(form.Get<PictureBox>("selectedPicture").Visible);
            form.Close();
        }

        [Fact]
        public void UndoPutsTheLayerBackAsBeforeTheLastChange() {
            Form1 form = Ui.Open(1);
            form.Press("tsmViewUp");
            int before = form.Lay(0).Read(3, 4);
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 7 * 16, 0);
            form.Mouse("picMap_MouseDown", MouseButtons.Left, 3 * 16, 4 * 16);
            form.Press("tsmUndo");
            Assert.Equal(before, form.Lay(0).Read(3, 4));
            Assert.False(form.Get<bool>("undoable"));
            form.Close();
        }

        [Fact]
        public void CopyAndPasteAtANewSelectionAndAskWhenTheLayerDiffers() {
            Form1 form = Ui.Open(1);
            form.Press("tsmViewUp");
            // The end point is one pixel short of x1*16, so the selection covers cells x0 to x1-1
            // and y0 to y1-1.
            Action<int, int, int, int> select = (x0, y0, x1, y1) => form.Hold("shift", () => {
                form.Mouse("picMap_MouseDown", MouseButtons.Left, x0 * 16 + 1, y0 * 16 + 1);
                form.Mouse("picMap_MouseMove", MouseButtons.Left, x1 * 16 - 1, y1 * 16 - 1);
            });
            select(5, 5, 9, 8);
            form.Press("tsmCopy");
            // Only cell (12,9) is selected, yet the paste fills 4x3 cells from there, so the paste
            // takes the copied size and uses the selection's top-left corner.
            select(12, 9, 13, 10);
            form.Press("tsmPaste");
            for(int x = 12; x < 16; x++)
                for(int y = 9; y < 12; y++) Assert.Equal(31, form.Lay(0).Read(x, y));

            form.Press("tsmViewDown");
            int[,] lower = (int[,])form.Lay(1).GetData().Clone();
            select(2, 2, 3, 3);
            // Pasting onto another layer raises a warning; answering No must leave the lower layer
            // unchanged.
            Form question = Ui.Answer(DialogResult.No, () => form.Press("tsmPaste"));
            Assert.Equal("警告", question.Text);
            Assert.Equal(lower, form.Lay(1).GetData());
            form.Close();
        }

        [Fact]
        public void ShiftItemsRotateTheEditLayerByOneCell() {
            Form1 form = Ui.Open(1);
            form.Press("tsmViewDown");
            int[,] before = (int[,])form.Lay(1).GetData().Clone();
            // The layer is 24 cells wide, so column 23 wraps to column 0 and column 0 moves to
            // column 1.
            form.Press("tsmShiftRight");
            Assert.Equal(before[23, 3], form.Lay(1).Read(0, 3));
            Assert.Equal(before[0, 3], form.Lay(1).Read(1, 3));
            form.Press("tsmShiftUp");
            // After the right shift, cell (1,1) held before[0,1]; shifting up moves it to (1,0).
            Assert.Equal(before[0, 1], form.Lay(1).Read(1, 0));
            form.Close();
        }

        [Fact]
        public void EditsStayWhenLeavingTheFloorOrModeAndComingBack() {
            Form1 form = Ui.Open(1);
            form.Press("tsmViewUp");
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 7 * 16, 0);
            form.Mouse("picMap_MouseDown", MouseButtons.Left, 3 * 16, 4 * 16);
            // After tSPlus and then tSMinus, the edit at (3,4) must still be there.
            form.Press("tSPlus");
            form.Press("tSMinus");
            Assert.Equal(7, form.Lay(0).Read(3, 4));
            form.Press("tsmViewWorldMap");
            form.Press("tsmViewUp");
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 7 * 16, 0);
            form.Mouse("picMap_MouseDown", MouseButtons.Left, 16, 16);
            form.Press("tsmViewBG3");
            form.Press("tsmViewWorldMap");
            // The world-map edit at (1,1) must survive a trip through the BG3 view, and the floor
            // edit a trip back to the map view.
            Assert.Equal(7, form.Lay(0).Read(1, 1));
            form.Press("tsmViewMap");
            Assert.Equal(7, form.Lay(0).Read(3, 4));
            form.Close();
        }
    
        [Fact]
        public void WorldEditsStayWhenTheMapStartsAwayFromTheOrigin() {
            string path = Ui.Rom(1);
            byte[] rom = System.IO.File.ReadAllBytes(path);
            // One block of start offset must appear as Left 4, so a block spans four cells; the
            // edit at cell (5,1) must then survive leaving the world view.
            rom[Standard.GetAddress1(rom, Form1.REF1WORLDENTRY) + 2] = 1;  //map 0 starts one block from the left
            System.IO.File.WriteAllBytes(path, rom);
            Form1 form = Ui.Open(1, path);
            form.Press("tsmViewWorldMap");
            form.Press("tsmViewUp");
            Assert.Equal(4, form.Lay(0).Left);
            form.Mouse("picMapTip_MouseDown", MouseButtons.Left, 7 * 16, 0);
            form.Mouse("picMap_MouseDown", MouseButtons.Left, 5 * 16 + 2, 16 + 2);
            form.Press("tsmViewBG3");
            form.Press("tsmViewWorldMap");
            Assert.Equal(7, form.Lay(0).Read(5, 1));
            form.Close();
        }
    }
}
