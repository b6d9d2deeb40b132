/*
 * A fixed-size dialog with no control box. OK and Cancel close it with their DialogResult and also
 * answer to Enter and Escape.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace parsemania {
    /// <summary>
    /// Dialog for the parse and monitor settings. The caller fills the public controls before
    /// showing it and reads them back when it returns DialogResult.OK.
    /// </summary>
    class OptionsForm : Form {
        public NumericUpDown InterFight;
        public NumericUpDown MonitorTime;
        public NumericUpDown DPSSmooth;
        public CheckBox UseAbilities;
        public ComboBox DPSMethod;
        public TextBox CharName;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Button OK;
        private Button Cancel;
        private System.ComponentModel.IContainer components;

        public OptionsForm() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the ranges here: inter-fight 1 to 3600, monitor 10 to 60000 in steps of 100, and
        /// smoothing 1 to 600. A Value the caller sets outside these ranges throws. The DPS method
        /// list accepts only its two entries, so SelectedIndex is 0, 1, or -1 when none is chosen.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.InterFight = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.MonitorTime = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.DPSSmooth = new System.Windows.Forms.NumericUpDown();
            this.UseAbilities = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.DPSMethod = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.CharName = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.InterFight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonitorTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DPSSmooth)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 17);
            this.label1.Text = "Inter-fight time (s):";
            // 
            // InterFight
            // 
            this.InterFight.Location = new System.Drawing.Point(170, 13);
            this.InterFight.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.InterFight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.InterFight.Name = "InterFight";
            this.InterFight.Size = new System.Drawing.Size(80, 20);
            this.InterFight.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(150, 17);
            this.label2.Text = "Monitor interval (ms):";
            // 
            // MonitorTime
            // 
            this.MonitorTime.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.MonitorTime.Location = new System.Drawing.Point(170, 41);
            this.MonitorTime.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            this.MonitorTime.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.MonitorTime.Name = "MonitorTime";
            this.MonitorTime.Size = new System.Drawing.Size(80, 20);
            this.MonitorTime.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(150, 17);
            this.label3.Text = "DPS smoothing (s):";
            // 
            // DPSSmooth
            // 
            this.DPSSmooth.Location = new System.Drawing.Point(170, 69);
            this.DPSSmooth.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.DPSSmooth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.DPSSmooth.Name = "DPSSmooth";
            this.DPSSmooth.Size = new System.Drawing.Size(80, 20);
            this.DPSSmooth.TabIndex = 2;
            // 
            // UseAbilities
            // 
            this.UseAbilities.Location = new System.Drawing.Point(12, 97);
            this.UseAbilities.Name = "UseAbilities";
            this.UseAbilities.Size = new System.Drawing.Size(238, 20);
            this.UseAbilities.TabIndex = 3;
            this.UseAbilities.Text = "Use abilities";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(90, 17);
            this.label4.Text = "DPS method:";
            // 
            // DPSMethod
            // 
            this.DPSMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DPSMethod.Items.AddRange(new object[] {
            "Actor's own span",
            "Whole fight"});
            this.DPSMethod.Location = new System.Drawing.Point(110, 125);
            this.DPSMethod.Name = "DPSMethod";
            this.DPSMethod.Size = new System.Drawing.Size(140, 21);
            this.DPSMethod.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(12, 158);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 17);
            this.label5.Text = "Character:";
            // 
            // CharName
            // 
            this.CharName.Location = new System.Drawing.Point(110, 155);
            this.CharName.Name = "CharName";
            this.CharName.Size = new System.Drawing.Size(140, 20);
            this.CharName.TabIndex = 5;
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(94, 190);
            this.OK.Name = "OK";
            this.OK.TabIndex = 6;
            this.OK.Text = "Ok";
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(175, 190);
            this.Cancel.Name = "Cancel";
            this.Cancel.TabIndex = 7;
            this.Cancel.Text = "Cancel";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(262, 240);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.InterFight);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.MonitorTime);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.DPSSmooth);
            this.Controls.Add(this.UseAbilities);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.DPSMethod);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.CharName);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OptionsForm";
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.InterFight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonitorTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DPSSmooth)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
