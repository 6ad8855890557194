namespace DQ4_MAP {
    partial class Form1 {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewMap = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewFloor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewWorldMap = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewBG3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewDown = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViewPass = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEditBG3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmShiftUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmShiftDown = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmShiftLeft = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmShiftRight = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmTool = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCompact = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCheckBG = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmLoadMap = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSaveMap = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSaveMapParts = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLoadPalette = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMakePaletteBin = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMapInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tSPage = new System.Windows.Forms.ToolStripTextBox();
            this.tSNumMap = new System.Windows.Forms.ToolStripLabel();
            this.tSDec = new System.Windows.Forms.ToolStripButton();
            this.tSMinus = new System.Windows.Forms.ToolStripButton();
            this.tSNow = new System.Windows.Forms.ToolStripButton();
            this.tSPlus = new System.Windows.Forms.ToolStripButton();
            this.tSInc = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssViewMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picMap = new System.Windows.Forms.PictureBox();
            this.selectedPicture = new System.Windows.Forms.PictureBox();
            this.coverPicture = new System.Windows.Forms.PictureBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.picMapTip = new System.Windows.Forms.PictureBox();
            this.buttonTipUP = new System.Windows.Forms.Button();
            this.buttonTipDOWN = new System.Windows.Forms.Button();
            this.comboPass = new System.Windows.Forms.ComboBox();
            this.textUp = new System.Windows.Forms.TextBox();
            this.panelBG3Support = new System.Windows.Forms.Panel();
            this.checkSupportBG = new System.Windows.Forms.CheckBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tS2Dec = new System.Windows.Forms.ToolStripButton();
            this.tS2Minus = new System.Windows.Forms.ToolStripButton();
            this.tS2Now = new System.Windows.Forms.ToolStripButton();
            this.tS2Plus = new System.Windows.Forms.ToolStripButton();
            this.tS2Inc = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.textGrEvAdd = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textGrLocAdd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textGrToFl = new System.Windows.Forms.TextBox();
            this.btChFloor = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comObj = new System.Windows.Forms.ComboBox();
            this.listGrObj = new System.Windows.Forms.ListBox();
            this.butAddObj = new System.Windows.Forms.Button();
            this.butDelObj = new System.Windows.Forms.Button();
            this.butPasteObj = new System.Windows.Forms.Button();
            this.btObjMove = new System.Windows.Forms.Button();
            this.listGrAdd = new System.Windows.Forms.ListBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panelBG3Support.SuspendLayout();
            this.panel6.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFile, this.tsmMode, this.tsmView, this.tsmEdit, this.tsmTool});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Text = "menuStrip1";
            //
            // tsmFile
            //
            this.tsmFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmOpen, this.tsmSave});
            this.tsmFile.Name = "tsmFile";
            this.tsmFile.Text = "ファイル(&F)";
            this.tsmOpen.Name = "tsmOpen";
            this.tsmOpen.Text = "開く(&O)";
            this.tsmOpen.Click += new System.EventHandler(this.tsmOpen_Click);
            this.tsmSave.Name = "tsmSave";
            this.tsmSave.Text = "上書き保存(&S)";
            this.tsmSave.Click += new System.EventHandler(this.tsmSave_Click);
            //
            // tsmMode
            //
            this.tsmMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmViewMap, this.tsmViewFloor, this.tsmViewWorldMap, this.tsmViewBG3});
            this.tsmMode.Name = "tsmMode";
            this.tsmMode.Text = "モード(&M)";
            this.tsmViewMap.Name = "tsmViewMap";
            this.tsmViewMap.Text = "町マップ";
            this.tsmViewMap.Click += new System.EventHandler(this.tsmViewMap_Click);
            this.tsmViewFloor.Name = "tsmViewFloor";
            this.tsmViewFloor.Text = "地形";
            this.tsmViewFloor.Click += new System.EventHandler(this.tsmViewFloor_Click);
            this.tsmViewWorldMap.Name = "tsmViewWorldMap";
            this.tsmViewWorldMap.Text = "ワールドマップ";
            this.tsmViewWorldMap.Click += new System.EventHandler(this.tsmViewWorldMap_Click);
            this.tsmViewBG3.Name = "tsmViewBG3";
            this.tsmViewBG3.Text = "BG3";
            this.tsmViewBG3.Click += new System.EventHandler(this.tsmViewBG3_Click);
            //
            // tsmView
            //
            this.tsmView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmViewAll, this.tsmViewUp, this.tsmViewDown, this.tsmViewPass, this.tsmEditBG3});
            this.tsmView.Name = "tsmView";
            this.tsmView.Text = "表示(&V)";
            this.tsmViewAll.Name = "tsmViewAll";
            this.tsmViewAll.Text = "全層";
            this.tsmViewAll.Click += new System.EventHandler(this.tsmViewAll_Click);
            this.tsmViewUp.Name = "tsmViewUp";
            this.tsmViewUp.Text = "上層";
            this.tsmViewUp.Click += new System.EventHandler(this.tsmViewUp_Click);
            this.tsmViewDown.Name = "tsmViewDown";
            this.tsmViewDown.Text = "下層";
            this.tsmViewDown.Click += new System.EventHandler(this.tsmViewDown_Click);
            this.tsmViewPass.Name = "tsmViewPass";
            this.tsmViewPass.Text = "通層";
            this.tsmViewPass.Click += new System.EventHandler(this.tsmViewPass_Click);
            this.tsmEditBG3.Name = "tsmEditBG3";
            this.tsmEditBG3.Text = "BG3";
            this.tsmEditBG3.Click += new System.EventHandler(this.tsmEditBG3_Click);
            //
            // tsmEdit
            //
            this.tsmEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmUndo, this.tsmCopy, this.tsmPaste, this.toolStripSeparator1,
            this.tsmShiftUp, this.tsmShiftDown, this.tsmShiftLeft, this.tsmShiftRight});
            this.tsmEdit.Name = "tsmEdit";
            this.tsmEdit.Text = "編集(&E)";
            this.tsmUndo.Name = "tsmUndo";
            this.tsmUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.tsmUndo.Text = "元に戻す";
            this.tsmUndo.Click += new System.EventHandler(this.tsmUndo_Click);
            this.tsmCopy.Name = "tsmCopy";
            this.tsmCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.tsmCopy.Text = "コピー";
            this.tsmCopy.Click += new System.EventHandler(this.tsmCopy_Click);
            this.tsmPaste.Name = "tsmPaste";
            this.tsmPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.tsmPaste.Text = "貼り付け";
            this.tsmPaste.Click += new System.EventHandler(this.tsmPaste_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.tsmShiftUp.Name = "tsmShiftUp";
            this.tsmShiftUp.Text = "上へずらす";
            this.tsmShiftUp.Click += new System.EventHandler(this.tsmShiftUp_Click);
            this.tsmShiftDown.Name = "tsmShiftDown";
            this.tsmShiftDown.Text = "下へずらす";
            this.tsmShiftDown.Click += new System.EventHandler(this.tsmShiftDown_Click);
            this.tsmShiftLeft.Name = "tsmShiftLeft";
            this.tsmShiftLeft.Text = "左へずらす";
            this.tsmShiftLeft.Click += new System.EventHandler(this.tsmShiftLeft_Click);
            this.tsmShiftRight.Name = "tsmShiftRight";
            this.tsmShiftRight.Text = "右へずらす";
            this.tsmShiftRight.Click += new System.EventHandler(this.tsmShiftRight_Click);
            //
            // tsmTool
            //
            this.tsmTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmCompact, this.tsmCheckBG, this.toolStripSeparator2, this.tsmLoadMap, this.tsmSaveMap,
            this.tsmSaveMapParts, this.tsmLoadPalette, this.tsmMakePaletteBin, this.tsmMapInfo});
            this.tsmTool.Name = "tsmTool";
            this.tsmTool.Text = "ツール(&T)";
            this.tsmCompact.Name = "tsmCompact";
            this.tsmCompact.Text = "圧縮";
            this.tsmCompact.Click += new System.EventHandler(this.tsmCompact_Click);
            this.tsmCheckBG.Name = "tsmCheckBG";
            this.tsmCheckBG.Text = "BG検査";
            this.tsmCheckBG.Click += new System.EventHandler(this.tsmCheckBG_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.tsmLoadMap.Name = "tsmLoadMap";
            this.tsmLoadMap.Text = "マップ読込";
            this.tsmLoadMap.Click += new System.EventHandler(this.tsmLoadMap_Click);
            this.tsmSaveMap.Name = "tsmSaveMap";
            this.tsmSaveMap.Text = "マップ保存";
            this.tsmSaveMap.Click += new System.EventHandler(this.tsmSaveMap_Click);
            this.tsmSaveMapParts.Name = "tsmSaveMapParts";
            this.tsmSaveMapParts.Text = "パーツ保存";
            this.tsmSaveMapParts.Click += new System.EventHandler(this.tsmSaveMapParts_Click);
            this.tsmLoadPalette.Name = "tsmLoadPalette";
            this.tsmLoadPalette.Text = "パレット読込";
            this.tsmLoadPalette.Click += new System.EventHandler(this.tsmLoadPalette_Click);
            this.tsmMakePaletteBin.Name = "tsmMakePaletteBin";
            this.tsmMakePaletteBin.Text = "パレット作成";
            this.tsmMakePaletteBin.Click += new System.EventHandler(this.tsmMakePaletteBin_Click);
            this.tsmMapInfo.Name = "tsmMapInfo";
            this.tsmMapInfo.Text = "マップ情報";
            this.tsmMapInfo.Click += new System.EventHandler(this.tsmMapInfo_Click);
            //
            // toolStrip1
            //
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSPage, this.tSNumMap, this.tSDec, this.tSMinus, this.tSNow, this.tSPlus, this.tSInc});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Text = "toolStrip1";
            this.tSPage.Name = "tSPage";
            this.tSPage.Size = new System.Drawing.Size(50, 25);
            this.tSPage.Text = "000";
            this.tSNumMap.Name = "tSNumMap";
            this.tSNumMap.Text = "(0～000)";
            this.tSDec.Name = "tSDec";
            this.tSDec.Text = "-10";
            this.tSDec.Click += new System.EventHandler(this.tSDec_Click);
            this.tSMinus.Name = "tSMinus";
            this.tSMinus.Text = "-1";
            this.tSMinus.Click += new System.EventHandler(this.tSMinus_Click);
            this.tSNow.Name = "tSNow";
            this.tSNow.Text = "表示";
            this.tSNow.Click += new System.EventHandler(this.tSNow_Click);
            this.tSPlus.Name = "tSPlus";
            this.tSPlus.Text = "+1";
            this.tSPlus.Click += new System.EventHandler(this.tSPlus_Click);
            this.tSInc.Name = "tSInc";
            this.tSInc.Text = "+10";
            this.tSInc.Click += new System.EventHandler(this.tSInc_Click);
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssViewMode});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Text = "statusStrip1";
            this.tssViewMode.Name = "tssViewMode";
            this.tssViewMode.Text = "全層";
            //
            // panel1
            //
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.selectedPicture);
            this.panel1.Controls.Add(this.coverPicture);
            this.panel1.Controls.Add(this.picMap);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            //
            // picMap
            //
            this.picMap.Location = new System.Drawing.Point(0, 0);
            this.picMap.Name = "picMap";
            this.picMap.Size = new System.Drawing.Size(16, 16);
            this.picMap.TabStop = false;
            this.picMap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picMap_MouseDown);
            this.picMap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picMap_MouseMove);
            //
            // selectedPicture
            //
            this.selectedPicture.Name = "selectedPicture";
            this.selectedPicture.TabStop = false;
            this.selectedPicture.Visible = false;
            this.selectedPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.selectedPicture_MouseDown);
            this.selectedPicture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.selectedPicture_MouseMove);
            this.selectedPicture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.selectedPicture_MouseUp);
            //
            // coverPicture
            //
            this.coverPicture.Name = "coverPicture";
            this.coverPicture.TabStop = false;
            this.coverPicture.Visible = false;
            //
            // panel5
            //
            this.panel5.AutoScroll = true;
            this.panel5.Controls.Add(this.picMapTip);
            this.panel5.Controls.Add(this.buttonTipUP);
            this.panel5.Controls.Add(this.buttonTipDOWN);
            this.panel5.Controls.Add(this.comboPass);
            this.panel5.Controls.Add(this.textUp);
            this.panel5.Controls.Add(this.panelBG3Support);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(284, 600);
            //
            // picMapTip
            //
            this.picMapTip.BackColor = System.Drawing.Color.Black;
            this.picMapTip.Location = new System.Drawing.Point(4, 4);
            this.picMapTip.Name = "picMapTip";
            this.picMapTip.Size = new System.Drawing.Size(256, 512);
            this.picMapTip.TabStop = false;
            this.picMapTip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picMapTip_MouseDown);
            //
            // buttonTipUP
            //
            this.buttonTipUP.Location = new System.Drawing.Point(4, 520);
            this.buttonTipUP.Name = "buttonTipUP";
            this.buttonTipUP.Size = new System.Drawing.Size(40, 23);
            this.buttonTipUP.Text = "▲";
            this.buttonTipUP.Visible = false;
            this.buttonTipUP.Click += new System.EventHandler(this.buttonTipUP_Click);
            //
            // buttonTipDOWN
            //
            this.buttonTipDOWN.Location = new System.Drawing.Point(48, 520);
            this.buttonTipDOWN.Name = "buttonTipDOWN";
            this.buttonTipDOWN.Size = new System.Drawing.Size(40, 23);
            this.buttonTipDOWN.Text = "▼";
            this.buttonTipDOWN.Visible = false;
            this.buttonTipDOWN.Click += new System.EventHandler(this.buttonTipDOWN_Click);
            //
            // comboPass
            //
            this.comboPass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPass.Items.AddRange(new object[] {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15"});
            this.comboPass.Location = new System.Drawing.Point(96, 520);
            this.comboPass.Name = "comboPass";
            this.comboPass.Size = new System.Drawing.Size(60, 21);
            //
            // textUp
            //
            this.textUp.Location = new System.Drawing.Point(164, 520);
            this.textUp.Name = "textUp";
            this.textUp.Size = new System.Drawing.Size(96, 20);
            //
            // panelBG3Support
            //
            this.panelBG3Support.Controls.Add(this.checkSupportBG);
            this.panelBG3Support.Location = new System.Drawing.Point(4, 548);
            this.panelBG3Support.Name = "panelBG3Support";
            this.panelBG3Support.Size = new System.Drawing.Size(256, 28);
            this.panelBG3Support.Visible = false;
            //
            // checkSupportBG
            //
            this.checkSupportBG.Location = new System.Drawing.Point(4, 4);
            this.checkSupportBG.Name = "checkSupportBG";
            this.checkSupportBG.Size = new System.Drawing.Size(240, 20);
            this.checkSupportBG.Text = "フロアのBG1・BG2も表示";
            this.checkSupportBG.CheckedChanged += new System.EventHandler(this.checkSupportBG_CheckedChanged);
            //
            // panel6
            //
            this.panel6.Controls.Add(this.label1);
            this.panel6.Controls.Add(this.textGrEvAdd);
            this.panel6.Controls.Add(this.label2);
            this.panel6.Controls.Add(this.textGrLocAdd);
            this.panel6.Controls.Add(this.label3);
            this.panel6.Controls.Add(this.textGrToFl);
            this.panel6.Controls.Add(this.btChFloor);
            this.panel6.Controls.Add(this.comboBox1);
            this.panel6.Controls.Add(this.comObj);
            this.panel6.Controls.Add(this.listGrObj);
            this.panel6.Controls.Add(this.butAddObj);
            this.panel6.Controls.Add(this.butDelObj);
            this.panel6.Controls.Add(this.butPasteObj);
            this.panel6.Controls.Add(this.btObjMove);
            this.panel6.Controls.Add(this.listGrAdd);
            this.panel6.Controls.Add(this.toolStrip2);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(284, 600);
            this.panel6.Visible = false;
            //
            // toolStrip2
            //
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tS2Dec, this.tS2Minus, this.tS2Now, this.tS2Plus, this.tS2Inc});
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Text = "toolStrip2";
            this.tS2Dec.Name = "tS2Dec";
            this.tS2Dec.Text = "-10";
            this.tS2Dec.Click += new System.EventHandler(this.tS2Dec_Click);
            this.tS2Minus.Name = "tS2Minus";
            this.tS2Minus.Text = "-1";
            this.tS2Minus.Click += new System.EventHandler(this.tS2Minus_Click);
            this.tS2Now.Name = "tS2Now";
            this.tS2Now.Text = "表示";
            this.tS2Now.Click += new System.EventHandler(this.tS2Now_Click);
            this.tS2Plus.Name = "tS2Plus";
            this.tS2Plus.Text = "+1";
            this.tS2Plus.Click += new System.EventHandler(this.tS2Plus_Click);
            this.tS2Inc.Name = "tS2Inc";
            this.tS2Inc.Text = "+10";
            this.tS2Inc.Click += new System.EventHandler(this.tS2Inc_Click);
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(4, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 20);
            this.label1.Text = "イベント";
            this.textGrEvAdd.Location = new System.Drawing.Point(100, 32);
            this.textGrEvAdd.Name = "textGrEvAdd";
            this.textGrEvAdd.ReadOnly = true;
            this.textGrEvAdd.Size = new System.Drawing.Size(100, 20);
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(4, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 20);
            this.label2.Text = "場所";
            this.textGrLocAdd.Location = new System.Drawing.Point(100, 58);
            this.textGrLocAdd.Name = "textGrLocAdd";
            this.textGrLocAdd.ReadOnly = true;
            this.textGrLocAdd.Size = new System.Drawing.Size(100, 20);
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(4, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 20);
            this.label3.Text = "移動先フロア";
            this.textGrToFl.Location = new System.Drawing.Point(100, 84);
            this.textGrToFl.Name = "textGrToFl";
            this.textGrToFl.Size = new System.Drawing.Size(100, 20);
            //
            // btChFloor
            //
            this.btChFloor.Location = new System.Drawing.Point(206, 82);
            this.btChFloor.Name = "btChFloor";
            this.btChFloor.Size = new System.Drawing.Size(60, 23);
            this.btChFloor.Text = "変更";
            this.btChFloor.Click += new System.EventHandler(this.BtChFloor_Click);
            //
            // comboBox1
            //
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(4, 114);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(128, 21);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            //
            // comObj
            //
            this.comObj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comObj.Location = new System.Drawing.Point(138, 114);
            this.comObj.Name = "comObj";
            this.comObj.Size = new System.Drawing.Size(128, 21);
            //
            // listGrObj
            //
            this.listGrObj.Location = new System.Drawing.Point(4, 142);
            this.listGrObj.Name = "listGrObj";
            this.listGrObj.Size = new System.Drawing.Size(262, 212);
            this.listGrObj.Click += new System.EventHandler(this.listGrObj_Click);
            //
            // butAddObj
            //
            this.butAddObj.Location = new System.Drawing.Point(4, 360);
            this.butAddObj.Name = "butAddObj";
            this.butAddObj.Size = new System.Drawing.Size(62, 23);
            this.butAddObj.Text = "追加";
            this.butAddObj.Click += new System.EventHandler(this.butAddObj_Click);
            //
            // butDelObj
            //
            this.butDelObj.Location = new System.Drawing.Point(70, 360);
            this.butDelObj.Name = "butDelObj";
            this.butDelObj.Size = new System.Drawing.Size(62, 23);
            this.butDelObj.Text = "削除";
            this.butDelObj.Click += new System.EventHandler(this.butDelObj_Click);
            //
            // butPasteObj
            //
            this.butPasteObj.Location = new System.Drawing.Point(136, 360);
            this.butPasteObj.Name = "butPasteObj";
            this.butPasteObj.Size = new System.Drawing.Size(62, 23);
            this.butPasteObj.Text = "貼り付け";
            this.butPasteObj.Click += new System.EventHandler(this.butPasteObj_Click);
            //
            // btObjMove
            //
            this.btObjMove.Location = new System.Drawing.Point(202, 360);
            this.btObjMove.Name = "btObjMove";
            this.btObjMove.Size = new System.Drawing.Size(62, 23);
            this.btObjMove.Text = "移動";
            this.btObjMove.Click += new System.EventHandler(this.btObjMove_Click);
            //
            // listGrAdd
            //
            this.listGrAdd.Location = new System.Drawing.Point(4, 390);
            this.listGrAdd.Name = "listGrAdd";
            this.listGrAdd.Size = new System.Drawing.Size(262, 186);
            this.listGrAdd.Click += new System.EventHandler(this.listGrAdd_Click);
            //
            // openFileDialog1
            //
            this.openFileDialog1.Filter = "DQ4 (*.smc;*.sfc)|*.smc;*.sfc|DQ6 (*.smc;*.sfc)|*.smc;*.sfc|DQ3 (*.smc;*.sfc)|*.smc;*.sfc";
            //
            // Form1
            //
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "DQ4_MAP";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panelBG3Support.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmFile, tsmOpen, tsmSave;
        private System.Windows.Forms.ToolStripMenuItem tsmMode, tsmViewMap, tsmViewFloor, tsmViewWorldMap, tsmViewBG3;
        private System.Windows.Forms.ToolStripMenuItem tsmView, tsmViewAll, tsmViewUp, tsmViewDown, tsmViewPass, tsmEditBG3;
        private System.Windows.Forms.ToolStripMenuItem tsmEdit, tsmUndo, tsmCopy, tsmPaste;
        private System.Windows.Forms.ToolStripMenuItem tsmShiftUp, tsmShiftDown, tsmShiftLeft, tsmShiftRight;
        private System.Windows.Forms.ToolStripMenuItem tsmTool, tsmCompact, tsmCheckBG, tsmLoadMap, tsmSaveMap;
        private System.Windows.Forms.ToolStripMenuItem tsmSaveMapParts, tsmLoadPalette, tsmMakePaletteBin, tsmMapInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1, toolStripSeparator2;
        private System.Windows.Forms.ToolStrip toolStrip1, toolStrip2;
        private System.Windows.Forms.ToolStripTextBox tSPage;
        private System.Windows.Forms.ToolStripLabel tSNumMap;
        private System.Windows.Forms.ToolStripButton tSDec, tSMinus, tSNow, tSPlus, tSInc;
        private System.Windows.Forms.ToolStripButton tS2Dec, tS2Minus, tS2Now, tS2Plus, tS2Inc;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssViewMode;
        private System.Windows.Forms.Panel panel1, panel5, panel6, panelBG3Support;
        private System.Windows.Forms.PictureBox picMap, selectedPicture, coverPicture, picMapTip;
        private System.Windows.Forms.Button buttonTipUP, buttonTipDOWN;
        private System.Windows.Forms.ComboBox comboPass, comboBox1, comObj;
        private System.Windows.Forms.TextBox textUp, textGrEvAdd, textGrLocAdd, textGrToFl;
        private System.Windows.Forms.CheckBox checkSupportBG;
        private System.Windows.Forms.Label label1, label2, label3;
        private System.Windows.Forms.Button btChFloor, butAddObj, butDelObj, butPasteObj, btObjMove;
        private System.Windows.Forms.ListBox listGrObj, listGrAdd;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
