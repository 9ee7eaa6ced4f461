namespace Parsifal
{
    partial class FrmOption
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMicrophone = new System.Windows.Forms.Label();
            this.tBarMicrophone = new System.Windows.Forms.TrackBar();
            this.lblMusicMin = new System.Windows.Forms.Label();
            this.tBarMusicMin = new System.Windows.Forms.TrackBar();
            this.lblMusicMax = new System.Windows.Forms.Label();
            this.tBarWaveIn = new System.Windows.Forms.TrackBar();
            this.lblMaster = new System.Windows.Forms.Label();
            this.tBarMaster = new System.Windows.Forms.TrackBar();
            this.lblSourceIn = new System.Windows.Forms.Label();
            this.tBarSourceIn = new System.Windows.Forms.TrackBar();
            this.lblRecMic = new System.Windows.Forms.Label();
            this.tBarRecMic = new System.Windows.Forms.TrackBar();
            this.lblFadeDuring = new System.Windows.Forms.Label();
            this.numFadeDuring = new System.Windows.Forms.NumericUpDown();
            this.chkAutoVolume = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.tBarMicrophone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarMusicMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarWaveIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarMaster)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarSourceIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarRecMic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFadeDuring)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMicrophone
            // 
            this.lblMicrophone.AutoSize = true;
            this.lblMicrophone.Location = new System.Drawing.Point(12, 16);
            this.lblMicrophone.Name = "lblMicrophone";
            this.lblMicrophone.TabIndex = 0;
            this.lblMicrophone.Text = "Microfono";
            // 
            // tBarMicrophone
            // 
            this.tBarMicrophone.Location = new System.Drawing.Point(115, 12);
            this.tBarMicrophone.Maximum = 100;
            this.tBarMicrophone.Name = "tBarMicrophone";
            this.tBarMicrophone.Size = new System.Drawing.Size(180, 45);
            this.tBarMicrophone.TabIndex = 1;
            this.tBarMicrophone.TickFrequency = 10;
            // 
            // lblMusicMin
            // 
            this.lblMusicMin.AutoSize = true;
            this.lblMusicMin.Location = new System.Drawing.Point(12, 61);
            this.lblMusicMin.Name = "lblMusicMin";
            this.lblMusicMin.TabIndex = 2;
            this.lblMusicMin.Text = "Musica min";
            // 
            // tBarMusicMin
            // 
            this.tBarMusicMin.Location = new System.Drawing.Point(115, 57);
            this.tBarMusicMin.Maximum = 100;
            this.tBarMusicMin.Name = "tBarMusicMin";
            this.tBarMusicMin.Size = new System.Drawing.Size(180, 45);
            this.tBarMusicMin.TabIndex = 3;
            this.tBarMusicMin.TickFrequency = 10;
            // 
            // lblMusicMax
            // 
            this.lblMusicMax.AutoSize = true;
            this.lblMusicMax.Location = new System.Drawing.Point(12, 106);
            this.lblMusicMax.Name = "lblMusicMax";
            this.lblMusicMax.TabIndex = 4;
            this.lblMusicMax.Text = "Musica max";
            // 
            // tBarWaveIn
            // 
            this.tBarWaveIn.Location = new System.Drawing.Point(115, 102);
            this.tBarWaveIn.Maximum = 100;
            this.tBarWaveIn.Name = "tBarWaveIn";
            this.tBarWaveIn.Size = new System.Drawing.Size(180, 45);
            this.tBarWaveIn.TabIndex = 5;
            this.tBarWaveIn.TickFrequency = 10;
            // 
            // lblMaster
            // 
            this.lblMaster.AutoSize = true;
            this.lblMaster.Location = new System.Drawing.Point(12, 151);
            this.lblMaster.Name = "lblMaster";
            this.lblMaster.TabIndex = 6;
            this.lblMaster.Text = "Volume generale";
            // 
            // tBarMaster
            // 
            this.tBarMaster.Location = new System.Drawing.Point(115, 147);
            this.tBarMaster.Maximum = 100;
            this.tBarMaster.Name = "tBarMaster";
            this.tBarMaster.Size = new System.Drawing.Size(180, 45);
            this.tBarMaster.TabIndex = 7;
            this.tBarMaster.TickFrequency = 10;
            // 
            // lblSourceIn
            // 
            this.lblSourceIn.AutoSize = true;
            this.lblSourceIn.Location = new System.Drawing.Point(12, 196);
            this.lblSourceIn.Name = "lblSourceIn";
            this.lblSourceIn.TabIndex = 8;
            this.lblSourceIn.Text = "Missaggio stereo";
            // 
            // tBarSourceIn
            // 
            this.tBarSourceIn.Location = new System.Drawing.Point(115, 192);
            this.tBarSourceIn.Maximum = 100;
            this.tBarSourceIn.Name = "tBarSourceIn";
            this.tBarSourceIn.Size = new System.Drawing.Size(180, 45);
            this.tBarSourceIn.TabIndex = 9;
            this.tBarSourceIn.TickFrequency = 10;
            // 
            // lblRecMic
            // 
            this.lblRecMic.AutoSize = true;
            this.lblRecMic.Location = new System.Drawing.Point(12, 241);
            this.lblRecMic.Name = "lblRecMic";
            this.lblRecMic.TabIndex = 10;
            this.lblRecMic.Text = "Microfono reg.";
            // 
            // tBarRecMic
            // 
            this.tBarRecMic.Location = new System.Drawing.Point(115, 237);
            this.tBarRecMic.Maximum = 100;
            this.tBarRecMic.Name = "tBarRecMic";
            this.tBarRecMic.Size = new System.Drawing.Size(180, 45);
            this.tBarRecMic.TabIndex = 11;
            this.tBarRecMic.TickFrequency = 10;
            // 
            // lblFadeDuring
            // 
            this.lblFadeDuring.AutoSize = true;
            this.lblFadeDuring.Location = new System.Drawing.Point(12, 286);
            this.lblFadeDuring.Name = "lblFadeDuring";
            this.lblFadeDuring.TabIndex = 12;
            this.lblFadeDuring.Text = "Dissolvenza (ms)";
            // 
            // numFadeDuring
            // 
            this.numFadeDuring.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            this.numFadeDuring.Location = new System.Drawing.Point(115, 282);
            this.numFadeDuring.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numFadeDuring.Name = "numFadeDuring";
            this.numFadeDuring.Size = new System.Drawing.Size(80, 20);
            this.numFadeDuring.TabIndex = 13;
            // 
            // chkAutoVolume
            // 
            this.chkAutoVolume.AutoSize = true;
            this.chkAutoVolume.Location = new System.Drawing.Point(15, 312);
            this.chkAutoVolume.Name = "chkAutoVolume";
            this.chkAutoVolume.TabIndex = 14;
            this.chkAutoVolume.Text = "Volume automatico";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(220, 342);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 15;
            this.button1.Text = "Applica";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FrmOption
            // 
            this.ClientSize = new System.Drawing.Size(310, 377);
            this.Controls.Add(this.lblMicrophone);
            this.Controls.Add(this.tBarMicrophone);
            this.Controls.Add(this.lblMusicMin);
            this.Controls.Add(this.tBarMusicMin);
            this.Controls.Add(this.lblMusicMax);
            this.Controls.Add(this.tBarWaveIn);
            this.Controls.Add(this.lblMaster);
            this.Controls.Add(this.tBarMaster);
            this.Controls.Add(this.lblSourceIn);
            this.Controls.Add(this.tBarSourceIn);
            this.Controls.Add(this.lblRecMic);
            this.Controls.Add(this.tBarRecMic);
            this.Controls.Add(this.lblFadeDuring);
            this.Controls.Add(this.numFadeDuring);
            this.Controls.Add(this.chkAutoVolume);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FrmOption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Opzioni";
            this.Load += new System.EventHandler(this.FrmOption_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tBarMicrophone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarMusicMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarWaveIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarMaster)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarSourceIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarRecMic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFadeDuring)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblMicrophone;
        private System.Windows.Forms.TrackBar tBarMicrophone;
        private System.Windows.Forms.Label lblMusicMin;
        private System.Windows.Forms.TrackBar tBarMusicMin;
        private System.Windows.Forms.Label lblMusicMax;
        public System.Windows.Forms.TrackBar tBarWaveIn;
        private System.Windows.Forms.Label lblMaster;
        private System.Windows.Forms.TrackBar tBarMaster;
        private System.Windows.Forms.Label lblSourceIn;
        private System.Windows.Forms.TrackBar tBarSourceIn;
        private System.Windows.Forms.Label lblRecMic;
        private System.Windows.Forms.TrackBar tBarRecMic;
        private System.Windows.Forms.Label lblFadeDuring;
        private System.Windows.Forms.NumericUpDown numFadeDuring;
        private System.Windows.Forms.CheckBox chkAutoVolume;
        private System.Windows.Forms.Button button1;
    }
}
