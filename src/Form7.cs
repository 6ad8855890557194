/*
 * Builds a fixed-size dialog in code: two radio buttons, each heading labeled text boxes that
 * start at "0", and OK and Cancel buttons whose DialogResult closes the modal dialog. After it
 * closes, the caller reads GetMission, which is 0 while the first radio is checked and 1
 * otherwise. The five getters pass their box's current text, with 16, to Standard.GetInputValue.
 * The radio choice disables no box, so all values can be read in either mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DQ4_MAP {
    /// <summary>
    /// オブジェクト移動ダイアログ。
    /// 0:今のグループの種類とIDのオブジェクトを別の場所へ移す。1:インデックスに場所を追加する。
    /// </summary>
    public partial class Form7 : Form {
        private RadioButton radioMove, radioIndex;
        private TextBox textKind, textID, textDist, textStart, textInsert;

        public Form7() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            radioMove = AddRadio("オブジェクトを移動", 8);
            textKind = AddHexBox("種類", 34);
            textID = AddHexBox("ID", 60);
            textDist = AddHexBox("移動先", 86);
            radioIndex = AddRadio("インデックスに場所を追加", 116);
            textStart = AddHexBox("インデックスのアドレス", 142);
            textInsert = AddHexBox("追加する場所", 168);
            radioMove.Checked = true;
            Button buttonOK = new Button();
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(112, 200);
            buttonOK.Size = new Size(75, 23);
            buttonOK.Text = "OK";
            Button buttonCancel = new Button();
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(193, 200);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Text = "キャンセル";
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
            this.AcceptButton = buttonOK;
            this.CancelButton = buttonCancel;
            this.ClientSize = new Size(276, 232);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "オブジェクト移動";
            this.ResumeLayout(false);
        }

        private RadioButton AddRadio(string text, int top) {
            RadioButton radio = new RadioButton();
            radio.Location = new Point(8, top);
            radio.Size = new Size(260, 20);
            radio.Text = text;
            this.Controls.Add(radio);
            return radio;
        }

        /// <summary>
        /// The label sits 3 pixels lower than its box so that its text lines up with the box.
        /// </summary>
        private TextBox AddHexBox(string text, int top) {
            Label label = new Label();
            label.Location = new Point(24, top + 3);
            label.Size = new Size(140, 20);
            label.Text = text;
            TextBox box = new TextBox();
            box.Location = new Point(168, top);
            box.Size = new Size(100, 20);
            box.Text = "0";
            this.Controls.Add(label);
            this.Controls.Add(box);
            return box;
        }

        public int GetMission() { return radioMove.Checked ? 0 : 1; }
        public int GetObjectKind() { return Standard.GetInputValue(textKind.Text, 16); }
        public int GetObjectID() { return Standard.GetInputValue(textID.Text, 16); }
        public int GetDistFloor() { return Standard.GetInputValue(textDist.Text, 16); }
        public int GetStartAddress() { return Standard.GetInputValue(textStart.Text, 16); }
        public int GetInsertFloor() { return Standard.GetInputValue(textInsert.Text, 16); }
    }
}
