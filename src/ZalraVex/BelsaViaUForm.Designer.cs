using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace ZalraVex
{
    partial class BelsaViaUForm
    {
        
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BelsaViaUForm));
            _btnFrissit = new Button();
            _txbInstallationPath = new TextBox();
            _lblInstallationPath = new Label();
            txbStatus = new TextBox();
            progressBar1 = new ProgressBar();
            pictureBox1 = new PictureBox();
            label1 = new Label();
            _txbTermekkulcs = new TextBox();
            label3 = new Label();
            _txbAdoszam = new TextBox();
            _btnProgramInditasa = new Button();
            _ckbFrissitesreJogosult = new CheckBox();
            _lblWeblap = new Label();
            _txbWeblap = new TextBox();
            label2 = new Label();
            _txtSzerver = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            SuspendLayout();
            // 
            // _btnFrissit
            // 
            _btnFrissit.Location = new Point(129, 235);
            _btnFrissit.Name = "_btnFrissit";
            _btnFrissit.Size = new Size(75, 23);
            _btnFrissit.TabIndex = 0;
            _btnFrissit.Text = "Frissít";
            _btnFrissit.UseVisualStyleBackColor = true;
            _btnFrissit.Click += new System.EventHandler(BtnFrissitClick);
            // 
            // _txbInstallationPath
            // 
            _txbInstallationPath.Location = new Point(129, 105);
            _txbInstallationPath.Name = "_txbInstallationPath";
            _txbInstallationPath.ReadOnly = true;
            _txbInstallationPath.Size = new Size(376, 20);
            _txbInstallationPath.TabIndex = 3;
            _txbInstallationPath.Text = "C:/Program Files/BelsaVia";
            // 
            // _lblInstallationPath
            // 
            _lblInstallationPath.AutoSize = true;
            _lblInstallationPath.Location = new Point(12, 108);
            _lblInstallationPath.Name = "_lblInstallationPath";
            _lblInstallationPath.Size = new Size(113, 13);
            _lblInstallationPath.TabIndex = 4;
            _lblInstallationPath.Text = "BelsaVia telepítési helye";
            // 
            // txbStatus
            // 
            txbStatus.BackColor = SystemColors.InactiveBorder;
            txbStatus.Enabled = false;
            txbStatus.Location = new Point(15, 288);
            txbStatus.Multiline = true;
            txbStatus.Name = "txbStatus";
            txbStatus.Size = new Size(490, 185);
            txbStatus.TabIndex = 5;
            // 
            // progressBar1
            // 
            progressBar1.Location = new Point(15, 264);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(490, 18);
            progressBar1.TabIndex = 6;
            // 
            // pictureBox1
            // 
            pictureBox1.Dock = DockStyle.Top;
            pictureBox1.Image = (Image)(resources.GetObject("pictureBox1.Image"));
            pictureBox1.InitialImage = (Image)(resources.GetObject("pictureBox1.InitialImage"));
            pictureBox1.Location = new Point(0, 0);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(520, 100);
            pictureBox1.TabIndex = 7;
            pictureBox1.TabStop = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 160);
            label1.Name = "label1";
            label1.Size = new Size(102, 13);
            label1.TabIndex = 9;
            label1.Text = "Az Ön termékkulcsa";
            // 
            // _txbTermekkulcs
            // 
            _txbTermekkulcs.Location = new Point(129, 157);
            _txbTermekkulcs.Name = "_txbTermekkulcs";
            _txbTermekkulcs.ReadOnly = true;
            _txbTermekkulcs.Size = new Size(376, 20);
            _txbTermekkulcs.TabIndex = 8;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 186);
            label3.Name = "label3";
            label3.Size = new Size(87, 13);
            label3.TabIndex = 11;
            label3.Text = "Az Ön adószáma";
            // 
            // _txbAdoszam
            // 
            _txbAdoszam.Location = new Point(129, 183);
            _txbAdoszam.Name = "_txbAdoszam";
            _txbAdoszam.ReadOnly = true;
            _txbAdoszam.Size = new Size(376, 20);
            _txbAdoszam.TabIndex = 10;
            // 
            // _btnProgramInditasa
            // 
            _btnProgramInditasa.Location = new Point(210, 235);
            _btnProgramInditasa.Name = "_btnProgramInditasa";
            _btnProgramInditasa.Size = new Size(106, 23);
            _btnProgramInditasa.TabIndex = 12;
            _btnProgramInditasa.Text = "Program indítása";
            _btnProgramInditasa.UseVisualStyleBackColor = true;
            _btnProgramInditasa.Click += new System.EventHandler(BtnProgramInditasaClick);
            // 
            // _ckbFrissitesreJogosult
            // 
            _ckbFrissitesreJogosult.AutoSize = true;
            _ckbFrissitesreJogosult.Checked = true;
            _ckbFrissitesreJogosult.CheckState = CheckState.Checked;
            _ckbFrissitesreJogosult.Location = new Point(15, 239);
            _ckbFrissitesreJogosult.Name = "_ckbFrissitesreJogosult";
            _ckbFrissitesreJogosult.Size = new Size(113, 17);
            _ckbFrissitesreJogosult.TabIndex = 13;
            _ckbFrissitesreJogosult.Text = "Frissítésre jogosult";
            _ckbFrissitesreJogosult.UseVisualStyleBackColor = true;
            _ckbFrissitesreJogosult.CheckedChanged += new System.EventHandler(CkbFrissitesreJogosultCheckedChanged);
            // 
            // _lblWeblap
            // 
            _lblWeblap.AutoSize = true;
            _lblWeblap.Location = new Point(12, 212);
            _lblWeblap.Name = "_lblWeblap";
            _lblWeblap.Size = new Size(67, 13);
            _lblWeblap.TabIndex = 15;
            _lblWeblap.Text = "Update URL";
            // 
            // _txbWeblap
            // 
            _txbWeblap.Location = new Point(129, 209);
            _txbWeblap.Name = "_txbWeblap";
            _txbWeblap.Size = new Size(376, 20);
            _txbWeblap.TabIndex = 14;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 134);
            label2.Name = "label2";
            label2.Size = new Size(70, 13);
            label2.TabIndex = 17;
            label2.Text = "Szerver címe";
            // 
            // _txtSzerver
            // 
            _txtSzerver.Location = new Point(129, 131);
            _txtSzerver.Name = "_txtSzerver";
            _txtSzerver.ReadOnly = true;
            _txtSzerver.Size = new Size(376, 20);
            _txtSzerver.TabIndex = 16;
            // 
            // BelsaViaUForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(520, 485);
            Controls.Add(label2);
            Controls.Add(_txtSzerver);
            Controls.Add(_lblWeblap);
            Controls.Add(_txbWeblap);
            Controls.Add(_ckbFrissitesreJogosult);
            Controls.Add(_btnProgramInditasa);
            Controls.Add(label3);
            Controls.Add(_txbAdoszam);
            Controls.Add(label1);
            Controls.Add(_txbTermekkulcs);
            Controls.Add(pictureBox1);
            Controls.Add(progressBar1);
            Controls.Add(txbStatus);
            Controls.Add(_lblInstallationPath);
            Controls.Add(_txbInstallationPath);
            Controls.Add(_btnFrissit);
            Name = "BelsaViaUForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "BelsaVia rendszer online frissítése";
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private Button
            _btnFrissit;


        private TextBox _txbInstallationPath;
        private Label _lblInstallationPath;
        private TextBox txbStatus;
        private ProgressBar progressBar1;

        private PictureBox pictureBox1;
        private Label label1;
        private TextBox _txbTermekkulcs;
        private Label label3;
        private TextBox _txbAdoszam;
        private Button _btnProgramInditasa;
        private CheckBox _ckbFrissitesreJogosult;
        private Label _lblWeblap;
        private TextBox _txbWeblap;
        private Label label2;
        private TextBox _txtSzerver;
    }
}
