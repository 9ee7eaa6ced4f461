using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Parsifal
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.button1 = new System.Windows.Forms.Button();
            this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
            this.service11 = new Parsifal.galraBex.Service1();
            this.button3 = new Glass.GlassButton();
            this.button6 = new Glass.GlassButton();
            this.button5 = new Glass.GlassButton();
            this.button4 = new Glass.GlassButton();
            this.glassButton2 = new Glass.GlassButton();
            this.dxPanel1 = new CyroZa.dxPanel();
            this.lblCrd10 = new System.Windows.Forms.Label();
            this.button8 = new System.Windows.Forms.Button();
            this.txtMail = new System.Windows.Forms.TextBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.button7 = new System.Windows.Forms.Button();
            this.lblCrd9 = new System.Windows.Forms.Label();
            this.lblCrd7 = new System.Windows.Forms.Label();
            this.lblCrd6 = new System.Windows.Forms.Label();
            this.lblCrd5 = new System.Windows.Forms.Label();
            this.lblCrd4 = new System.Windows.Forms.Label();
            this.lblCrd8 = new System.Windows.Forms.Label();
            this.lblCrd3 = new System.Windows.Forms.Label();
            this.lblCrd2 = new System.Windows.Forms.Label();
            this.lblCrd1 = new System.Windows.Forms.Label();
            this.dxProgressBar1 = new CyroZa.dxProgressBar();
            this.dxButtonEx1 = new CyroZa.dxButtonEx();
            this.labelCountClient = new CyroZa.dxControlEx();
            this.labelUrlServer = new CyroZa.dxControlEx();
            this.dxListboxEx1 = new Parsifal.GUI.dxListboxEx();
            this.glassButton1 = new Glass.GlassButton();
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
            this.dxPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(484, 298);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(92, 30);
            this.button1.TabIndex = 17;
            this.button1.Text = "internal server";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // axWindowsMediaPlayer1
            // 
            this.axWindowsMediaPlayer1.Enabled = true;
            this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(484, 432);
            this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
            this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
            this.axWindowsMediaPlayer1.Size = new System.Drawing.Size(92, 34);
            this.axWindowsMediaPlayer1.TabIndex = 15;
            // 
            // service11
            // 
            this.service11.Credentials = null;
            this.service11.Url = "http://www.radio-hub.example/service1.asmx";
            this.service11.UseDefaultCredentials = false;
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.LightSkyBlue;
            this.button3.GlowColor = System.Drawing.Color.Navy;
            this.button3.Location = new System.Drawing.Point(483, 124);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(93, 20);
            this.button3.TabIndex = 26;
            this.button3.Text = "Opzioni";
            this.button3.Click += new System.EventHandler(this.button3_Click_2);
            // 
            // button6
            // 
            this.button6.BackColor = System.Drawing.Color.LightSkyBlue;
            this.button6.GlowColor = System.Drawing.Color.Navy;
            this.button6.Location = new System.Drawing.Point(483, 150);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(93, 20);
            this.button6.TabIndex = 27;
            this.button6.Text = "Crediti";
            this.button6.Click += new System.EventHandler(this.button6_Click_2);
            // 
            // button5
            // 
            this.button5.BackColor = System.Drawing.Color.LightSkyBlue;
            this.button5.GlowColor = System.Drawing.Color.Navy;
            this.button5.Location = new System.Drawing.Point(531, 95);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(45, 23);
            this.button5.TabIndex = 25;
            this.button5.Text = "Next";
            this.button5.Click += new System.EventHandler(this.button5_Click_1);
            // 
            // button4
            // 
            this.button4.BackColor = System.Drawing.Color.LightSkyBlue;
            this.button4.GlowColor = System.Drawing.Color.Navy;
            this.button4.Location = new System.Drawing.Point(483, 95);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(45, 23);
            this.button4.TabIndex = 24;
            this.button4.Text = "+ Live";
            this.button4.Click += new System.EventHandler(this.button4_Click_1);
            // 
            // glassButton2
            // 
            this.glassButton2.BackColor = System.Drawing.Color.LightSkyBlue;
            this.glassButton2.GlowColor = System.Drawing.Color.Navy;
            this.glassButton2.Location = new System.Drawing.Point(483, 57);
            this.glassButton2.Name = "glassButton2";
            this.glassButton2.Size = new System.Drawing.Size(93, 23);
            this.glassButton2.TabIndex = 23;
            this.glassButton2.Text = "+";
            this.glassButton2.Click += new System.EventHandler(this.glassButton2_Click);
            // 
            // dxPanel1
            // 
            this.dxPanel1.ActionAfterClick = CyroZa.dxPanel.DXACTION_AFTER_CLICK.DXACTION_AFTER_CLICK_NONE;
            this.dxPanel1.Animation = CyroZa.dxPanel.DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_IN;
            this.dxPanel1.BackColor = System.Drawing.Color.Transparent;
            this.dxPanel1.BackGround = System.Drawing.Color.Orange;
            this.dxPanel1.BorderInner = System.Drawing.Color.DarkOrange;
            this.dxPanel1.BorderOuter = System.Drawing.Color.White;
            this.dxPanel1.Controls.Add(this.lblCrd10);
            this.dxPanel1.Controls.Add(this.button8);
            this.dxPanel1.Controls.Add(this.txtMail);
            this.dxPanel1.Controls.Add(this.txtComment);
            this.dxPanel1.Controls.Add(this.button7);
            this.dxPanel1.Controls.Add(this.lblCrd9);
            this.dxPanel1.Controls.Add(this.lblCrd7);
            this.dxPanel1.Controls.Add(this.lblCrd6);
            this.dxPanel1.Controls.Add(this.lblCrd5);
            this.dxPanel1.Controls.Add(this.lblCrd4);
            this.dxPanel1.Controls.Add(this.lblCrd8);
            this.dxPanel1.Controls.Add(this.lblCrd3);
            this.dxPanel1.Controls.Add(this.lblCrd2);
            this.dxPanel1.Controls.Add(this.lblCrd1);
            this.dxPanel1.FontText = new System.Drawing.Font("Arial", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dxPanel1.Location = new System.Drawing.Point(484, 205);
            this.dxPanel1.Name = "dxPanel1";
            this.dxPanel1.ShineColor = System.Drawing.Color.White;
            this.dxPanel1.ShowShine = false;
            this.dxPanel1.Size = new System.Drawing.Size(92, 22);
            this.dxPanel1.Smothing = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.dxPanel1.Style = CyroZa.dxPanel.DXPANEL_STYLE.DXPANEL_STYLE_UNDEFINED;
            this.dxPanel1.TabIndex = 22;
            this.dxPanel1.TextAlign = CyroZa.dxPanel.DXTEXT_ALIGN.CENTER;
            this.dxPanel1.Visible = false;
            this.dxPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.dxPanel1_Paint);
            // 
            // lblCrd10
            // 
            this.lblCrd10.AutoSize = true;
            this.lblCrd10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd10.ForeColor = System.Drawing.Color.Gold;
            this.lblCrd10.Location = new System.Drawing.Point(151, 41);
            this.lblCrd10.Name = "lblCrd10";
            this.lblCrd10.Size = new System.Drawing.Size(18, 16);
            this.lblCrd10.TabIndex = 15;
            this.lblCrd10.Text = "v.";
            this.lblCrd10.Visible = false;
            // 
            // button8
            // 
            this.button8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button8.ForeColor = System.Drawing.Color.OrangeRed;
            this.button8.Location = new System.Drawing.Point(25, 366);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(52, 23);
            this.button8.TabIndex = 14;
            this.button8.Text = "Chiudi";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // txtMail
            // 
            this.txtMail.Location = new System.Drawing.Point(29, 268);
            this.txtMail.Name = "txtMail";
            this.txtMail.Size = new System.Drawing.Size(395, 20);
            this.txtMail.TabIndex = 11;
            this.txtMail.Text = "tuamail@mail.it";
            this.txtMail.Visible = false;
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(29, 294);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(395, 66);
            this.txtComment.TabIndex = 12;
            this.txtComment.Text = "Commento ...";
            this.txtComment.Visible = false;
            // 
            // button7
            // 
            this.button7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button7.ForeColor = System.Drawing.Color.OrangeRed;
            this.button7.Location = new System.Drawing.Point(304, 366);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(120, 23);
            this.button7.TabIndex = 13;
            this.button7.Text = "Invia un commento";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // lblCrd9
            // 
            this.lblCrd9.AutoSize = true;
            this.lblCrd9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd9.ForeColor = System.Drawing.Color.Gray;
            this.lblCrd9.Location = new System.Drawing.Point(352, 19);
            this.lblCrd9.Name = "lblCrd9";
            this.lblCrd9.Size = new System.Drawing.Size(72, 16);
            this.lblCrd9.TabIndex = 8;
            this.lblCrd9.Text = "22/05/2007";
            this.lblCrd9.Visible = false;
            // 
            // lblCrd7
            // 
            this.lblCrd7.AutoSize = true;
            this.lblCrd7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd7.ForeColor = System.Drawing.Color.Gold;
            this.lblCrd7.Location = new System.Drawing.Point(26, 297);
            this.lblCrd7.Name = "lblCrd7";
            this.lblCrd7.Size = new System.Drawing.Size(200, 48);
            this.lblCrd7.TabIndex = 7;
            this.lblCrd7.Text = "Un ringraziamento particolare a :\r\nAmico1\r\nAmico2\r\n";
            this.lblCrd7.Visible = false;
            // 
            // lblCrd6
            // 
            this.lblCrd6.AutoSize = true;
            this.lblCrd6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd6.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblCrd6.Location = new System.Drawing.Point(26, 240);
            this.lblCrd6.Name = "lblCrd6";
            this.lblCrd6.Size = new System.Drawing.Size(143, 16);
            this.lblCrd6.TabIndex = 6;
            this.lblCrd6.Text = "tester@mail.example (msn)";
            this.lblCrd6.Visible = false;
            // 
            // lblCrd5
            // 
            this.lblCrd5.AutoSize = true;
            this.lblCrd5.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd5.ForeColor = System.Drawing.Color.Gold;
            this.lblCrd5.Location = new System.Drawing.Point(24, 213);
            this.lblCrd5.Name = "lblCrd5";
            this.lblCrd5.Size = new System.Drawing.Size(74, 29);
            this.lblCrd5.TabIndex = 5;
            this.lblCrd5.Text = "Tester";
            this.lblCrd5.Visible = false;
            // 
            // lblCrd4
            // 
            this.lblCrd4.AutoSize = true;
            this.lblCrd4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd4.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblCrd4.Location = new System.Drawing.Point(26, 197);
            this.lblCrd4.Name = "lblCrd4";
            this.lblCrd4.Size = new System.Drawing.Size(47, 16);
            this.lblCrd4.TabIndex = 4;
            this.lblCrd4.Text = "tester :";
            this.lblCrd4.Visible = false;
            // 
            // lblCrd8
            // 
            this.lblCrd8.AutoSize = true;
            this.lblCrd8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd8.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblCrd8.Location = new System.Drawing.Point(21, 141);
            this.lblCrd8.Name = "lblCrd8";
            this.lblCrd8.Size = new System.Drawing.Size(256, 20);
            this.lblCrd8.TabIndex = 3;
            this.lblCrd8.Text = "author@mail.example (msn)";
            this.lblCrd8.Visible = false;
            // 
            // lblCrd3
            // 
            this.lblCrd3.AutoSize = true;
            this.lblCrd3.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd3.ForeColor = System.Drawing.Color.Gold;
            this.lblCrd3.Location = new System.Drawing.Point(16, 99);
            this.lblCrd3.Name = "lblCrd3";
            this.lblCrd3.Size = new System.Drawing.Size(164, 42);
            this.lblCrd3.TabIndex = 2;
            this.lblCrd3.Text = "CyroZa";
            this.lblCrd3.Visible = false;
            // 
            // lblCrd2
            // 
            this.lblCrd2.AutoSize = true;
            this.lblCrd2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblCrd2.Location = new System.Drawing.Point(23, 86);
            this.lblCrd2.Name = "lblCrd2";
            this.lblCrd2.Size = new System.Drawing.Size(71, 16);
            this.lblCrd2.TabIndex = 1;
            this.lblCrd2.Text = "creato da :";
            this.lblCrd2.Visible = false;
            // 
            // lblCrd1
            // 
            this.lblCrd1.AutoSize = true;
            this.lblCrd1.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCrd1.ForeColor = System.Drawing.Color.Gold;
            this.lblCrd1.Location = new System.Drawing.Point(19, 19);
            this.lblCrd1.Name = "lblCrd1";
            this.lblCrd1.Size = new System.Drawing.Size(142, 42);
            this.lblCrd1.TabIndex = 0;
            this.lblCrd1.Text = "Parsifal";
            this.lblCrd1.Visible = false;
            // 
            // dxProgressBar1
            // 
            this.dxProgressBar1.BackColor = System.Drawing.Color.Transparent;
            this.dxProgressBar1.BackGround = System.Drawing.Color.LightGray;
            this.dxProgressBar1.BlockNearLimitBorder = System.Drawing.Color.Orange;
            this.dxProgressBar1.BlockNormalBorder = System.Drawing.Color.GreenYellow;
            this.dxProgressBar1.BlockOverBarLimitBorder = System.Drawing.Color.Red;
            this.dxProgressBar1.BorderOuterColor = System.Drawing.Color.DarkGray;
            this.dxProgressBar1.DistanzaBlock = 2;
            this.dxProgressBar1.LimitRedLine = 70;
            this.dxProgressBar1.Location = new System.Drawing.Point(483, 176);
            this.dxProgressBar1.LunghezzaBlock = 7;
            this.dxProgressBar1.Name = "dxProgressBar1";
            this.dxProgressBar1.NearBarLimit = System.Drawing.Color.Orange;
            this.dxProgressBar1.NormalBarColor = System.Drawing.Color.GreenYellow;
            this.dxProgressBar1.OverBarLimit = System.Drawing.Color.Red;
            this.dxProgressBar1.ShineColor = System.Drawing.Color.White;
            this.dxProgressBar1.ShineOpacity = 80;
            this.dxProgressBar1.Size = new System.Drawing.Size(93, 23);
            this.dxProgressBar1.TabIndex = 20;
            this.dxProgressBar1.Visible = false;
            this.dxProgressBar1.Click += new System.EventHandler(this.dxProgressBar1_Click);
            // 
            // dxButtonEx1
            // 
            this.dxButtonEx1.BackColor = System.Drawing.Color.Transparent;
            this.dxButtonEx1.BlockedFirstGradientColor = System.Drawing.Color.Red;
            this.dxButtonEx1.BlockedLastGradientColor = System.Drawing.Color.OrangeRed;
            this.dxButtonEx1.ColorBorderInner = System.Drawing.Color.Black;
            this.dxButtonEx1.ColorBorderOuter = System.Drawing.Color.White;
            this.dxButtonEx1.FirstColorGradientBrush = System.Drawing.Color.Orange;
            this.dxButtonEx1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dxButtonEx1.LastColorGradientBrush = System.Drawing.Color.OrangeRed;
            this.dxButtonEx1.LastOpacityShine = 0;
            this.dxButtonEx1.Location = new System.Drawing.Point(484, 334);
            this.dxButtonEx1.Name = "dxButtonEx1";
            this.dxButtonEx1.ShineColor = System.Drawing.Color.White;
            this.dxButtonEx1.Size = new System.Drawing.Size(92, 92);
            this.dxButtonEx1.TabIndex = 18;
            this.dxButtonEx1.Text = "Live";
            this.dxButtonEx1.UseVisualStyleBackColor = false;
            // 
            // labelCountClient
            // 
            this.labelCountClient.BackColor = System.Drawing.Color.Transparent;
            this.labelCountClient.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCountClient.ForeColor = System.Drawing.Color.Gray;
            this.labelCountClient.InnerBorderColor = System.Drawing.SystemColors.AppWorkspace;
            this.labelCountClient.LeftMargin = 5;
            this.labelCountClient.Location = new System.Drawing.Point(440, 437);
            this.labelCountClient.Name = "labelCountClient";
            this.labelCountClient.OuterBorderColor = System.Drawing.Color.White;
            this.labelCountClient.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelCountClient.ShineOpacity = 80F;
            this.labelCountClient.ShowGlow = true;
            this.labelCountClient.ShowShine = true;
            this.labelCountClient.Size = new System.Drawing.Size(31, 29);
            this.labelCountClient.TabIndex = 14;
            this.labelCountClient.Text = "0";
            this.labelCountClient.Click += new System.EventHandler(this.labelCountClient_Click);
            // 
            // labelUrlServer
            // 
            this.labelUrlServer.BackColor = System.Drawing.Color.Transparent;
            this.labelUrlServer.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUrlServer.ForeColor = System.Drawing.Color.Gray;
            this.labelUrlServer.InnerBorderColor = System.Drawing.SystemColors.AppWorkspace;
            this.labelUrlServer.Location = new System.Drawing.Point(19, 437);
            this.labelUrlServer.Name = "labelUrlServer";
            this.labelUrlServer.OuterBorderColor = System.Drawing.Color.White;
            this.labelUrlServer.ShineOpacity = 80F;
            this.labelUrlServer.ShowCopyButton = true;
            this.labelUrlServer.ShowGlow = true;
            this.labelUrlServer.ShowShine = true;
            this.labelUrlServer.Size = new System.Drawing.Size(415, 29);
            this.labelUrlServer.TabIndex = 13;
            this.labelUrlServer.Click += new System.EventHandler(this.labelUrlServer_Click);
            // 
            // dxListboxEx1
            // 
            this.dxListboxEx1.AllowDrop = true;
            this.dxListboxEx1.BackColor = System.Drawing.Color.Transparent;
            this.dxListboxEx1.BackHoverItemColor = System.Drawing.Color.White;
            this.dxListboxEx1.BackItemColor = System.Drawing.SystemColors.InactiveCaption;
            this.dxListboxEx1.BackSelectedItemColor = System.Drawing.Color.Gold;
            this.dxListboxEx1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dxListboxEx1.DraggingSeparatorColor = System.Drawing.Color.Magenta;
            this.dxListboxEx1.DraggingSeparatorGlowColor = System.Drawing.Color.Black;
            this.dxListboxEx1.DraggingType = Parsifal.GUI.dxListboxEx.DXLISTBOXEX_TYPE_DRAGGING.DXLISTBOXEX_TYPE_DRAGGING_ONLY_SEPARATOR;
            this.dxListboxEx1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.dxListboxEx1.DrawSelectionArea = false;
            this.dxListboxEx1.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dxListboxEx1.FontColorForthText = System.Drawing.SystemColors.Highlight;
            this.dxListboxEx1.FontColorHoverForthText = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.dxListboxEx1.FontColorHoverThirdText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.dxListboxEx1.FontColorSecondText = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dxListboxEx1.FontColorSelectedForthText = System.Drawing.Color.DarkOrchid;
            this.dxListboxEx1.FontColorSelectedSecondText = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.dxListboxEx1.FontColorSelectedThirdText = System.Drawing.Color.Linen;
            this.dxListboxEx1.FontColorThirdText = System.Drawing.SystemColors.Highlight;
            this.dxListboxEx1.FontForthText = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dxListboxEx1.FontNumericItem = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dxListboxEx1.FontSecondText = new System.Drawing.Font("Arial", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dxListboxEx1.FontSeparatorText = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dxListboxEx1.FontThirdText = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dxListboxEx1.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.dxListboxEx1.FormattingEnabled = true;
            this.dxListboxEx1.GlowHoverItemColor = System.Drawing.Color.SlateGray;
            this.dxListboxEx1.GlowItemColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.dxListboxEx1.GlowSelectedItemColor = System.Drawing.Color.Gold;
            this.dxListboxEx1.InnerBorderColor = System.Drawing.SystemColors.AppWorkspace;
            this.dxListboxEx1.InnerBorderItemColor = System.Drawing.Color.SteelBlue;
            this.dxListboxEx1.InnerHoverItemColor = System.Drawing.Color.Transparent;
            this.dxListboxEx1.InnerSelectedItemColor = System.Drawing.Color.Gold;
            this.dxListboxEx1.isDraggingFromExtern = false;
            this.dxListboxEx1.LayoutThirdText = Parsifal.GUI.dxListboxEx.DXLISTBOXEX_THIRD_TEXT_LAYOUT.DXLISTBOXEX_THIRD_TEXT_LAYOUT_RIGHT_BOTTOM;
            this.dxListboxEx1.LimitForBigItem = 10;
            this.dxListboxEx1.Location = new System.Drawing.Point(19, 19);
            this.dxListboxEx1.Margin = new System.Windows.Forms.Padding(10);
            this.dxListboxEx1.MarginTop = 10;
            this.dxListboxEx1.ModoDUsoListbox = Parsifal.GUI.dxListboxEx.DXLI_MODI_USO.DXLI_MODO_NORMALE;
            this.dxListboxEx1.Name = "dxListboxEx1";
            this.dxListboxEx1.OutBorderColor = System.Drawing.Color.White;
            this.dxListboxEx1.OuterBorderItemColor = System.Drawing.Color.Transparent;
            this.dxListboxEx1.PermitDragNDrop = true;
            this.dxListboxEx1.RefreshByTimer = false;
            this.dxListboxEx1.RightLimits = true;
            this.dxListboxEx1.SetStyleListBox = Parsifal.GUI.dxListboxEx.STYLE_LISTBOX.BRALAZO_STYLE;
            this.dxListboxEx1.ShowDeleteButton = false;
            this.dxListboxEx1.ShowOnAirButton = true;
            this.dxListboxEx1.ShowSeparator = true;
            this.dxListboxEx1.ShowThirdText = false;
            this.dxListboxEx1.Size = new System.Drawing.Size(452, 405);
            this.dxListboxEx1.SmothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.dxListboxEx1.TabIndex = 16;
            this.dxListboxEx1.SelectedIndexChanged += new System.EventHandler(this.dxListboxEx1_SelectedIndexChanged_2);
            // 
            // glassButton1
            // 
            this.glassButton1.Location = new System.Drawing.Point(484, 19);
            this.glassButton1.Name = "glassButton1";
            this.glassButton1.Size = new System.Drawing.Size(92, 32);
            this.glassButton1.TabIndex = 11;
            this.glassButton1.Text = "Start Broad";
            this.glassButton1.Click += new System.EventHandler(this.glassButton1_Click_1);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(593, 480);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.glassButton2);
            this.Controls.Add(this.dxPanel1);
            this.Controls.Add(this.dxProgressBar1);
            this.Controls.Add(this.dxButtonEx1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.axWindowsMediaPlayer1);
            this.Controls.Add(this.labelCountClient);
            this.Controls.Add(this.labelUrlServer);
            this.Controls.Add(this.dxListboxEx1);
            this.Controls.Add(this.glassButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Codename : Parsifal";
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
            this.dxPanel1.ResumeLayout(false);
            this.dxPanel1.PerformLayout();
            this.ResumeLayout(false);

		}

        private Glass.GlassButton glassButton1;


        private galraBex.Service1 service11;
        private CyroZa.dxControlEx labelUrlServer;
        private CyroZa.dxControlEx labelCountClient;
        private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
        private Parsifal.GUI.dxListboxEx dxListboxEx1;
        private Button button1;
        private CyroZa.dxButtonEx dxButtonEx1;
        private CyroZa.dxProgressBar dxProgressBar1;
        private CyroZa.dxPanel dxPanel1;
        private Label lblCrd1;
        private Label lblCrd2;
        private Label lblCrd3;
        private Label lblCrd6;
        private Label lblCrd5;
        private Label lblCrd4;
        private Label lblCrd8;
        private Label lblCrd7;
        private Label lblCrd9;
        private TextBox txtComment;
        private Button button7;
        private TextBox txtMail;
        private Button button8;
        private Label lblCrd10;
        private Glass.GlassButton glassButton2;
        private Glass.GlassButton button4;
        private Glass.GlassButton button5;
        private Glass.GlassButton button3;
        private Glass.GlassButton button6;
	}
}
