/*
 * Builds a dialog at runtime from Form1.change_Object: an optional character picture, then one
 * label and hex text box per parameter. OK writes the parsed values back to that shared object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DQ4_MAP {
    /// <summary>
    /// オブジェクト編集ダイアログ。Form1.change_Objectの各パラメータを16進数で編集する。
    /// </summary>
    public partial class Form5 : Form {
        private TextBox[] textParam;

        public Form5() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            ChangeObject obj = Form1.change_Object;
            int top = 8;
            this.SuspendLayout();
            if(obj.Flag_Picture) {
                PictureBox picChara = new PictureBox();
                picChara.Image = Form1.charabitmap;
                picChara.Location = new Point(8, top);
                picChara.Size = new Size(32, 48);
                picChara.SizeMode = PictureBoxSizeMode.StretchImage;
                this.Controls.Add(picChara);
                top += 56;
            }
            textParam = new TextBox[obj.Length];
            for(int i = 0; i < obj.Length; i++) {
                Label labelParam = new Label();
                labelParam.Location = new Point(8, top + 3);
                labelParam.Size = new Size(112, 20);
                labelParam.Text = obj.name_Param[i];
                textParam[i] = new TextBox();
                textParam[i].Location = new Point(124, top);
                textParam[i].Size = new Size(100, 20);
                textParam[i].Text = obj.GetParam(i).ToString("X");
                this.Controls.Add(labelParam);
                this.Controls.Add(textParam[i]);
                top += 26;
            }
            Button buttonOK = new Button();
            buttonOK.Location = new Point(68, top + 6);
            buttonOK.Size = new Size(75, 23);
            buttonOK.Text = "OK";
            buttonOK.Click += new EventHandler(this.buttonOK_Click);
            Button buttonCancel = new Button();
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(149, top + 6);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Text = "キャンセル";
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
            this.AcceptButton = buttonOK;
            this.CancelButton = buttonCancel;
            this.ClientSize = new Size(232, top + 38);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = string.Format("{0} [0x{1, 0:X6}]", obj.name, obj.address);
            this.ResumeLayout(false);
        }

        //16進数として読めた値だけを書き換える
        private void buttonOK_Click(object sender, EventArgs e) {
            for(int i = 0; i < textParam.Length; i++) {
                int val = Standard.GetInputValue(textParam[i].Text, 16);
                // A negative result is skipped, so that parameter keeps its previous value.
                if(val >= 0) Form1.change_Object.SetParam(i, val);
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
