/*
 * Drives the floor view of Form1 through Ui's reflection helpers. Each test opens a freshly copied
 * sample image in one game layout, presses tsmViewFloor, then reads or edits the location panel's
 * object and add-on lists and checks the image bytes through the GroundObjectSequence fields.
 * Dialogs are answered by Ui.Answer from a timer while the handler call blocks, so the answer
 * lambda runs inside the modal loop and the assertions after the dialog has closed. tS2Plus moves
 * the panel from location 0 to location 1.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DQ4_MAP.Tests {
    //In the sample DQ4 and DQ6 images every kind of object has 2 records at location 0, 1 at location 1,
    //none at 2 and 1 at 3; the doors and stairs use the (location, end) list index, the others format 1.
    //The DQ3 event code of location L names record L of NPC1, NPC2, stairs, items, gold and doors.
    public class GroundTests {
        /// <summary>
        /// Every test that uses this starts at location 0 of its own copy of the image, so no test
        /// sees another's edits.
        /// </summary>
        static Form1 OpenGround(int game) {
            Form1 form = Ui.Open(game);
            form.Press("tsmViewFloor");
            return form;
        }

        static ListBox Objects(Form1 form) { return form.Get<ListBox>("listGrObj"); }

        /// <summary>
        /// Only the record count from GetFloorInfo is returned and start is dropped; format 1 and
        /// the (location, end) list index both answer through this one call.
        /// </summary>
        static int Count(Form1 form, string sequence, int location) {
            int start = 0, num = 0;
            form.Get<GroundObjectSequence>(sequence).GetFloorInfo(form.Bytes(), location, ref start, ref num);
            return num;
        }

        /// <summary>
        /// OK is chosen by clicking the dialog's AcceptButton, which each dialog used here sets.
        /// </summary>
        static void PressOK(Form dialog) { ((Button)dialog.AcceptButton).PerformClick(); }

        /// <summary>
        /// Expected list sizes per layout: DQ3 fills its object list from event code and has no
        /// add-ons, and only DQ3 shows the address of the location's event code in textGrLocAdd.
        /// </summary>
        [Theory]
        [InlineData(0, 6, 27)]
        [InlineData(1, 6, 8)]
        [InlineData(2, 2, 0)]
        public void LocationPanelListsObjectsFromIndexTablesOrEventCode(int game, int people, int addOns) {
            Form1 form = OpenGround(game);
            Assert.True(form.Get<Panel>("panel6").Visible);
            Assert.Equal(people, Objects(form).Items.Count);
            Assert.Equal(addOns, form.Get<ListBox>("listGrAdd").Items.Count);
            Assert.Equal("0x048000", form.Get<TextBox>("textGrEvAdd").Text);
            Assert.Equal((game == 2) ? "0x048800" : "", form.Get<TextBox>("textGrLocAdd").Text);

            // Moving to location 1 updates the page counter, the destination-floor box and the
            // floor loaded into layer 0.
            form.Press("tS2Plus");
            Assert.Equal("001", form.Get<ToolStripTextBox>("tSPage").Text);
            Assert.Equal("0x001", form.Get<TextBox>("textGrToFl").Text);
            Assert.Equal(2, form.Lay(0).ID);
            // Index 3 of comboBox1 narrows the list to one kind of object, and location 1 has one
            // record of each kind, so a single door entry remains.
            form.Get<ComboBox>("comboBox1").SelectedIndex = 3;
            Assert.Single(Objects(form).Items);
            Assert.StartsWith("扉", Objects(form).GetItemText(Objects(form).Items[0]));
            form.Close();
        }

        /// <summary>
        /// With the walk ended before the NPC2 call, only the NPC1 record is listed, no location
        /// address is shown and allevchecked of ground 0 stays false.
        /// </summary>
        [Fact]
        public void DQ3WalkStopsAtAnInstructionItCannotFollow() {
            string path = Ui.Rom(2);
            byte[] rom = System.IO.File.ReadAllBytes(path);
            rom[0x48000 + 14] = 0x60;   //RTS in place of the LDA before the NPC2 call
            System.IO.File.WriteAllBytes(path, rom);
            Form1 form = Ui.Open(2, path);
            form.Press("tsmViewFloor");
            Assert.Single(Objects(form).Items);
            Assert.Equal("", form.Get<TextBox>("textGrLocAdd").Text);
            Assert.False(form.Get<Ground[]>("grounder")[0].allevchecked);
            form.Close();
        }

        /// <summary>
        /// The box is parsed as hex and stored as a 16-bit little-endian value at ADDGRFIGURE;
        /// afterwards the box is rewritten in the 0x000 form and the new floor is loaded into layer
        /// 0.
        /// </summary>
        [Fact]
        public void FloorButtonWritesTheDestinationFloor() {
            Form1 form = OpenGround(1);
            form.Get<TextBox>("textGrToFl").Text = "0x2";
            form.Get<Button>("btChFloor").PerformClick();
            Assert.Equal(2, BitConverter.ToUInt16(form.Bytes(), Form1.ADDGRFIGURE));
            Assert.Equal("0x002", form.Get<TextBox>("textGrToFl").Text);
            Assert.Equal(4, form.Lay(0).ID);
            //text that is not a floor number writes nothing
            foreach(string text in new[] { "zz", "10" }) {
                form.Get<TextBox>("textGrToFl").Text = text;
                form.Get<Button>("btChFloor").PerformClick();
                Assert.Equal(2, BitConverter.ToUInt16(form.Bytes(), Form1.ADDGRFIGURE));
            }
            form.Close();
        }

        [Fact]
        public void ObjectDialogWritesWhatParsesOnOkAndNothingOnCancel() {
            // The first list entry at location 0 is record 0 of sequence_NPC0; the dialog's text
            // boxes are taken top to bottom, the fourth being X and the fifth Y.
            Form1 form = OpenGround(0);
            GroundObjectSequence npc0 = form.Get<GroundObjectSequence>("sequence_NPC0");
            Objects(form).SelectedIndex = 0;
            Form dialog = Ui.Answer(f => {
                // Fields are hex: 1F is stored as 0x1F, while zz does not parse and Y keeps its
                // value of 4.
                Ui.Boxes(f)[3].Text = "1F";
                Ui.Boxes(f)[4].Text = "zz";
                PressOK(f);
            }, () => form.Call("listGrObj_Click", null, EventArgs.Empty));
            // The dialog holds one picture box, and the shared charabitmap is loaded by the time
            // it shows.
            Assert.Single(dialog.Controls.OfType<PictureBox>());
            Assert.NotNull(Form1.charabitmap);
            Assert.Equal(0x1F, npc0.X(form.Bytes(), 0));
            Assert.Equal(4, npc0.Y(form.Bytes(), 0));
            // The list entry is redrawn with the new X as three hex digits.
            Assert.Contains("X: 01F", Objects(form).GetItemText(Objects(form).Items[0]));

            // Typing 2A and then closing with Cancel must leave X at 0x1F.
            Ui.Answer(f => {
                Ui.Boxes(f)[3].Text = "2A";
                f.DialogResult = DialogResult.Cancel;
            }, () => form.Call("listGrObj_Click", null, EventArgs.Empty));
            Assert.Equal(0x1F, npc0.X(form.Bytes(), 0));
            form.Close();
        }

        /// <summary>
        /// Location 1's BG3 index entry is pointed at the second record and the low two bits of
        /// that record's first field are set; the add-on at list position 6 then shows 3 in DQ4 and
        /// 1 in DQ6.
        /// </summary>
        [Theory]
        [InlineData(0, "000003")]
        [InlineData(1, "000001")]
        public void BG3ExistsAddOnReadsTheFloorBG3RecordOfItsLocation(int game, string shown) {
            string path = Ui.Rom(game);
            byte[] rom = System.IO.File.ReadAllBytes(path);
            rom[Standard.GetAddress1(rom, Form1.REF1_EXIST_BG3) + 2] = 1;   //location 1 has the second record
            rom[Standard.GetAddress1(rom, 0x9C55) + 6] |= 3;                 //its first field ("?" of DQ4)
            System.IO.File.WriteAllBytes(path, rom);
            Form1 form = Ui.Open(game, path);
            form.Press("tsmViewFloor");
            form.Press("tS2Plus");
            ListBox addOns = form.Get<ListBox>("listGrAdd");
            Assert.Equal("BG3存在:001:" + shown, addOns.GetItemText(addOns.Items[6]));
            form.Close();
        }

        [Fact]
        public void DQ3GoldDialogNamesEachFieldAndRectangleMoveReadsItsOwnBits() {
            // In DQ3, comboBox1 index 2 and list entry 1 pick a gold record; the dialog is
            // cancelled, and its labels sorted top to bottom give the field names in order.
            Form1 form = OpenGround(2);
            form.Get<ComboBox>("comboBox1").SelectedIndex = 2;
            Objects(form).SelectedIndex = 1;
            Form dialog = Ui.Answer(DialogResult.Cancel, () => form.Call("listGrObj_Click", null, EventArgs.Empty));
            Assert.StartsWith("ゴールド", dialog.Text);
            Assert.Equal(new[] { "収納物", "通行", "X", "Y", "?", "金額", "フラグ下位", "フラグ上位" },
                         dialog.Controls.OfType<Label>().OrderBy(l => l.Top).Select(l => l.Text));

            //移動先座標 in bits 2-13 of bytes 5-6, 効果音 in bit 6 of byte 6, then the next record
            GroundObjectSequence move2 = form.Get<GroundObjectSequence>("sequence_Move2");
            byte[] bytes = form.Bytes();
            int at = move2.GetAddress(0);
            // Mask 16380 is 0x3FFC over the little-endian word at bytes 5-6, so 0x923 (at most
            // 0xFFF, 12 bits) is written as 0x923 << 2 = 0x248C; mask 64 on byte 6 is bit 14 of
            // that word, outside the field, and 0xFF in byte 7 shows neither read spills into the
            // next record.
            Standard.BitSave(0x923, bytes, at + 5, 16380);
            Standard.BitSave(1, bytes, at + 6, 64);
            bytes[at + 7] = 0xFF;
            Assert.Equal(new[] { 0x923, 1 }, new[] { move2.GetParam(bytes, 0, 6), move2.GetParam(bytes, 0, 7) });
            form.Close();
        }

        [Fact]
        public void AddOnEntryIsEditedAndOneShownAsNoneGetsARecord() {
            // Add-on entry 1 of location 0 is the sequence_Exec_Out record; it takes the full
            // six-digit value 0xABCDEF and is listed back as name:location:value.
            Form1 form = OpenGround(1);
            ListBox addOns = form.Get<ListBox>("listGrAdd");
            addOns.SelectedIndex = 1;
            Ui.Answer(f => {
                Ui.Boxes(f)[0].Text = "ABCDEF";
                PressOK(f);
            }, () => form.Call("listGrAdd_Click", null, EventArgs.Empty));
            Assert.Equal(0xABCDEF, form.Get<GroundObjectSequence>("sequence_Exec_Out").GetParam(form.Bytes(), 0, 0));
            Assert.Equal("アウト時処理:000:ABCDEF", addOns.GetItemText(addOns.Items[1]));

            // Location 1 has no music-fix record, so its entry reads なし; answering the dialog adds
            // one record for that location, and 123 is shown zero-padded to six digits.
            form.Press("tS2Plus");
            Assert.EndsWith("なし", addOns.GetItemText(addOns.Items[0]));
            addOns.SelectedIndex = 0;
            Ui.Answer(f => {
                Ui.Boxes(f)[0].Text = "123";
                PressOK(f);
            }, () => form.Call("listGrAdd_Click", null, EventArgs.Empty));
            Assert.Equal("音楽固定マップ:001:000123", addOns.GetItemText(addOns.Items[0]));
            Assert.Equal(1, Count(form, "sequence_Music_Fix", 1));
            form.Close();
        }

        [Fact]
        public void AddDeleteAndPasteObjectsHereOrAtAnotherLocation() {
            // comObj index 1 with butAddObj appends a sequence_NPC1 record at location 0, taking
            // it from 2 to 3 records and the list from 6 to 7 entries.
            Form1 form = OpenGround(1);
            form.Get<ComboBox>("comObj").SelectedIndex = 1;
            form.Get<Button>("butAddObj").PerformClick();
            Assert.Equal(3, Count(form, "sequence_NPC1", 0));
            Assert.Equal(7, Objects(form).Items.Count);

            form.Get<ComboBox>("comObj").SelectedIndex = 1;
            Objects(form).SelectedIndex = 0;     //NPC0 record 0
            int[] kept = form.Get<GroundObjectSequence>("sequence_NPC0").GetAllParam(form.Bytes(), 0);
            // The deleted record's fields are what butPasteObj writes: after the delete location 0
            // holds record 0 and location 1 record 1, so the paste at location 1 becomes record 2.
            form.Get<Button>("butDelObj").PerformClick();
            Assert.Equal(1, Count(form, "sequence_NPC0", 0));
            form.Press("tS2Plus");
            form.Get<Button>("butPasteObj").PerformClick();
            Assert.Equal(2, Count(form, "sequence_NPC0", 1));
            Assert.Equal(kept, form.Get<GroundObjectSequence>("sequence_NPC0").GetAllParam(form.Bytes(), 2));
            // The NPC0 delete and paste leave sequence_NPC1 untouched.
            Assert.Equal(3, Count(form, "sequence_NPC1", 0));
            form.Close();
        }

        [Fact]
        public void MoveDialogMovesAnObjectOrAddsALocationToAnIndex() {
            // Record 1 is the second NPC0 record at location 0; its X is kept to find it after the
            // move.
            Form1 form = OpenGround(1);
            GroundObjectSequence npc0 = form.Get<GroundObjectSequence>("sequence_NPC0");
            int x = npc0.X(form.Bytes(), 1);
            // Boxes 1 and 2 give record 1 and location 3: location 0 drops to one record, location
            // 1's record shifts down to 1, and the moved record lands after location 3's own, at
            // index 3.
            Ui.Answer(f => {
                Ui.Boxes(f)[1].Text = "1";
                Ui.Boxes(f)[2].Text = "3";
                PressOK(f);
            }, () => form.Get<Button>("btObjMove").PerformClick());
            Assert.Equal(1, Count(form, "sequence_NPC0", 0));
            Assert.Equal(2, Count(form, "sequence_NPC0", 3));
            Assert.Equal(x, npc0.X(form.Bytes(), 3));

            // Add_Index creates a door index entry and returns its number; the last radio button
            // selects adding a location to an index, with box 3 the index in hex and box 4 the
            // location, so location 2, which had no door, gets one.
            int index = form.Get<GroundObjectSequence>("sequence_Door").Add_Index();
            Ui.Answer(f => {
                f.Controls.OfType<RadioButton>().OrderBy(r => r.Top).Last().Checked = true;
                Ui.Boxes(f)[3].Text = index.ToString("X");
                Ui.Boxes(f)[4].Text = "2";
                PressOK(f);
            }, () => form.Get<Button>("btObjMove").PerformClick());
            Assert.Equal(1, Count(form, "sequence_Door", 2));
            form.Close();
        }
    }
}
