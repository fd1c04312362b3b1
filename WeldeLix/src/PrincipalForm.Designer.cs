namespace WeldeLix
{
    partial class PrincipalForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrincipalForm));
            this.menuprincipal = new System.Windows.Forms.MenuStrip();
            this.ayudaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lenguajeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.españolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inglésToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.portuguésToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btniniard = new System.Windows.Forms.Button();
            this.txtdescripcion = new System.Windows.Forms.RichTextBox();
            this.chpgb = new System.Windows.Forms.CheckBox();
            this.chpp = new System.Windows.Forms.CheckBox();
            this.chav = new System.Windows.Forms.CheckBox();
            this.pblogo = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chxt = new System.Windows.Forms.CheckBox();
            this.chtsb = new System.Windows.Forms.CheckBox();
            this.gbsense = new WeldeLix.myGroupBox();
            this.chpsb = new System.Windows.Forms.CheckBox();
            this.gbxtrainer = new WeldeLix.myGroupBox();
            this.menuprincipal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pblogo)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gbsense.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuprincipal
            // 
            this.menuprincipal.AutoSize = false;
            this.menuprincipal.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuprincipal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ayudaToolStripMenuItem,
            this.lenguajeToolStripMenuItem});
            this.menuprincipal.Location = new System.Drawing.Point(0, 0);
            this.menuprincipal.Name = "menuprincipal";
            this.menuprincipal.Padding = new System.Windows.Forms.Padding(7, 1, 0, 1);
            this.menuprincipal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.menuprincipal.Size = new System.Drawing.Size(537, 31);
            this.menuprincipal.TabIndex = 0;
            this.menuprincipal.Text = "menuprincipal";
            // 
            // ayudaToolStripMenuItem
            // 
            this.ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            this.ayudaToolStripMenuItem.Size = new System.Drawing.Size(65, 29);
            this.ayudaToolStripMenuItem.Text = "Ayuda";
            this.ayudaToolStripMenuItem.Click += new System.EventHandler(this.ayudaToolStripMenuItem_Click);
            // 
            // lenguajeToolStripMenuItem
            // 
            this.lenguajeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.españolToolStripMenuItem,
            this.inglésToolStripMenuItem,
            this.portuguésToolStripMenuItem});
            this.lenguajeToolStripMenuItem.Name = "lenguajeToolStripMenuItem";
            this.lenguajeToolStripMenuItem.Size = new System.Drawing.Size(83, 29);
            this.lenguajeToolStripMenuItem.Text = "Lenguaje";
            this.lenguajeToolStripMenuItem.Visible = false;
            // 
            // españolToolStripMenuItem
            // 
            this.españolToolStripMenuItem.Checked = true;
            this.españolToolStripMenuItem.CheckOnClick = true;
            this.españolToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.españolToolStripMenuItem.Name = "españolToolStripMenuItem";
            this.españolToolStripMenuItem.Size = new System.Drawing.Size(157, 26);
            this.españolToolStripMenuItem.Text = "Español";
            this.españolToolStripMenuItem.Click += new System.EventHandler(this.españolToolStripMenuItem_Click);
            // 
            // inglésToolStripMenuItem
            // 
            this.inglésToolStripMenuItem.CheckOnClick = true;
            this.inglésToolStripMenuItem.Name = "inglésToolStripMenuItem";
            this.inglésToolStripMenuItem.Size = new System.Drawing.Size(157, 26);
            this.inglésToolStripMenuItem.Text = "Inglés";
            this.inglésToolStripMenuItem.Click += new System.EventHandler(this.inglésToolStripMenuItem_Click);
            // 
            // portuguésToolStripMenuItem
            // 
            this.portuguésToolStripMenuItem.CheckOnClick = true;
            this.portuguésToolStripMenuItem.Name = "portuguésToolStripMenuItem";
            this.portuguésToolStripMenuItem.Size = new System.Drawing.Size(157, 26);
            this.portuguésToolStripMenuItem.Text = "Portugués";
            this.portuguésToolStripMenuItem.Click += new System.EventHandler(this.portuguésToolStripMenuItem_Click);
            // 
            // btniniard
            // 
            this.btniniard.Enabled = false;
            this.btniniard.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btniniard.ForeColor = System.Drawing.Color.Black;
            this.btniniard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btniniard.Location = new System.Drawing.Point(204, 412);
            this.btniniard.Margin = new System.Windows.Forms.Padding(4);
            this.btniniard.Name = "btniniard";
            this.btniniard.Size = new System.Drawing.Size(127, 28);
            this.btniniard.TabIndex = 10;
            this.btniniard.Text = "Iniciar";
            this.btniniard.UseVisualStyleBackColor = true;
            this.btniniard.Click += new System.EventHandler(this.btniniard_Click);
            // 
            // txtdescripcion
            // 
            this.txtdescripcion.Enabled = false;
            this.txtdescripcion.Location = new System.Drawing.Point(29, 592);
            this.txtdescripcion.Margin = new System.Windows.Forms.Padding(4);
            this.txtdescripcion.Name = "txtdescripcion";
            this.txtdescripcion.ReadOnly = true;
            this.txtdescripcion.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.txtdescripcion.Size = new System.Drawing.Size(631, 131);
            this.txtdescripcion.TabIndex = 12;
            this.txtdescripcion.Text = "";
            this.txtdescripcion.Visible = false;
            // 
            // chpgb
            // 
            this.chpgb.AutoSize = true;
            this.chpgb.Enabled = false;
            this.chpgb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chpgb.ForeColor = System.Drawing.Color.Black;
            this.chpgb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chpgb.Location = new System.Drawing.Point(108, 457);
            this.chpgb.Margin = new System.Windows.Forms.Padding(4);
            this.chpgb.Name = "chpgb";
            this.chpgb.Size = new System.Drawing.Size(288, 21);
            this.chpgb.TabIndex = 12;
            this.chpgb.Text = "CAPTURADOR DE DATOS SERIAL COM";
            this.chpgb.UseVisualStyleBackColor = true;
            this.chpgb.Visible = false;
            this.chpgb.CheckedChanged += new System.EventHandler(this.chpgb_CheckedChanged);
            // 
            // chpp
            // 
            this.chpp.AutoSize = true;
            this.chpp.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chpp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.chpp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chpp.Location = new System.Drawing.Point(65, 52);
            this.chpp.Margin = new System.Windows.Forms.Padding(4);
            this.chpp.Name = "chpp";
            this.chpp.Size = new System.Drawing.Size(180, 28);
            this.chpp.TabIndex = 4;
            this.chpp.Text = "Programador PICs";
            this.chpp.UseVisualStyleBackColor = true;
            this.chpp.CheckedChanged += new System.EventHandler(this.chpp_CheckedChanged);
            // 
            // chav
            // 
            this.chav.AutoSize = true;
            this.chav.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chav.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.chav.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chav.Location = new System.Drawing.Point(65, 119);
            this.chav.Margin = new System.Windows.Forms.Padding(4);
            this.chav.Name = "chav";
            this.chav.Size = new System.Drawing.Size(187, 28);
            this.chav.TabIndex = 7;
            this.chav.Text = "Programador AVRs";
            this.chav.UseVisualStyleBackColor = true;
            this.chav.CheckedChanged += new System.EventHandler(this.chav_CheckedChanged);
            // 
            // pblogo
            // 
            this.pblogo.Image = global::WeldeLix.Properties.Resources.Logo_principal_sin_fondo_21;
            this.pblogo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pblogo.Location = new System.Drawing.Point(67, 35);
            this.pblogo.Margin = new System.Windows.Forms.Padding(4);
            this.pblogo.Name = "pblogo";
            this.pblogo.Size = new System.Drawing.Size(400, 153);
            this.pblogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pblogo.TabIndex = 11;
            this.pblogo.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chxt);
            this.groupBox1.Controls.Add(this.chav);
            this.groupBox1.Controls.Add(this.chpp);
            this.groupBox1.Location = new System.Drawing.Point(67, 195);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(400, 196);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            // 
            // chxt
            // 
            this.chxt.AutoSize = true;
            this.chxt.Enabled = false;
            this.chxt.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chxt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.chxt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chxt.Location = new System.Drawing.Point(355, 119);
            this.chxt.Margin = new System.Windows.Forms.Padding(4);
            this.chxt.Name = "chxt";
            this.chxt.Size = new System.Drawing.Size(277, 28);
            this.chxt.TabIndex = 3;
            this.chxt.Text = "X-TRAINER PIC18F4550/45K50";
            this.chxt.UseVisualStyleBackColor = true;
            this.chxt.Visible = false;
            this.chxt.CheckedChanged += new System.EventHandler(this.chxt_CheckedChanged);
            // 
            // chtsb
            // 
            this.chtsb.AutoSize = true;
            this.chtsb.Enabled = false;
            this.chtsb.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chtsb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.chtsb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chtsb.Location = new System.Drawing.Point(422, 340);
            this.chtsb.Margin = new System.Windows.Forms.Padding(4);
            this.chtsb.Name = "chtsb";
            this.chtsb.Size = new System.Drawing.Size(240, 28);
            this.chtsb.TabIndex = 11;
            this.chtsb.Text = "Terminal Serial COM/TCP";
            this.chtsb.UseVisualStyleBackColor = true;
            this.chtsb.Visible = false;
            this.chtsb.CheckedChanged += new System.EventHandler(this.chtsb_CheckedChanged);
            // 
            // gbsense
            // 
            this.gbsense.BorderColor = System.Drawing.Color.Gray;
            this.gbsense.Controls.Add(this.chpsb);
            this.gbsense.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.gbsense.Location = new System.Drawing.Point(369, 524);
            this.gbsense.Margin = new System.Windows.Forms.Padding(4);
            this.gbsense.Name = "gbsense";
            this.gbsense.Padding = new System.Windows.Forms.Padding(4);
            this.gbsense.Size = new System.Drawing.Size(285, 60);
            this.gbsense.TabIndex = 15;
            this.gbsense.TabStop = false;
            this.gbsense.Text = "MODULO SENSORES";
            // 
            // chpsb
            // 
            this.chpsb.AutoSize = true;
            this.chpsb.Enabled = false;
            this.chpsb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.chpsb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.chpsb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chpsb.Location = new System.Drawing.Point(87, 17);
            this.chpsb.Margin = new System.Windows.Forms.Padding(4);
            this.chpsb.Name = "chpsb";
            this.chpsb.Size = new System.Drawing.Size(92, 24);
            this.chpsb.TabIndex = 13;
            this.chpsb.Text = "XENSE";
            this.chpsb.UseVisualStyleBackColor = true;
            this.chpsb.CheckedChanged += new System.EventHandler(this.chpsb_CheckedChanged);
            // 
            // gbxtrainer
            // 
            this.gbxtrainer.BorderColor = System.Drawing.Color.Transparent;
            this.gbxtrainer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.gbxtrainer.ForeColor = System.Drawing.Color.Gray;
            this.gbxtrainer.Location = new System.Drawing.Point(35, 426);
            this.gbxtrainer.Margin = new System.Windows.Forms.Padding(4);
            this.gbxtrainer.Name = "gbxtrainer";
            this.gbxtrainer.Padding = new System.Windows.Forms.Padding(4);
            this.gbxtrainer.Size = new System.Drawing.Size(128, 43);
            this.gbxtrainer.TabIndex = 4;
            this.gbxtrainer.TabStop = false;
            // 
            // PrincipalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 454);
            this.Controls.Add(this.chpgb);
            this.Controls.Add(this.chtsb);
            this.Controls.Add(this.gbsense);
            this.Controls.Add(this.txtdescripcion);
            this.Controls.Add(this.pblogo);
            this.Controls.Add(this.gbxtrainer);
            this.Controls.Add(this.menuprincipal);
            this.Controls.Add(this.btniniard);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuprincipal;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "PrincipalForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SELROVEX v1.0";
            this.menuprincipal.ResumeLayout(false);
            this.menuprincipal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pblogo)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbsense.ResumeLayout(false);
            this.gbsense.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuprincipal;
        private System.Windows.Forms.ToolStripMenuItem lenguajeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ayudaToolStripMenuItem;
        private System.Windows.Forms.Button btniniard;
        private System.Windows.Forms.CheckBox chpsb;
        private System.Windows.Forms.CheckBox chpgb;
        private System.Windows.Forms.ToolStripMenuItem españolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inglésToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem portuguésToolStripMenuItem;
        private System.Windows.Forms.PictureBox pblogo;
        private System.Windows.Forms.RichTextBox txtdescripcion;
        private myGroupBox gbsense;
        private myGroupBox gbxtrainer;
        private System.Windows.Forms.CheckBox chpp;
        private System.Windows.Forms.CheckBox chav;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chtsb;
        private System.Windows.Forms.CheckBox chxt;
    }
}
