/*
 * Dialog that lets the user choose which columns of a caller-supplied DataGridView are visible.
 * The caller must set Grid, and optionally ForceHidden, before the form loads, because Load fills
 * the checklist from Grid's columns and skips names in ForceHidden. OK writes each checked state
 * back to the matching column's Visible property. Make Default stores the unchecked names in the
 * current user's registry under a value chosen by the grid's name, then sets ReloadDefaults.
 * Cancel closes without touching the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace parsemania {
    class ColumnSelect : Form {
        private CheckedListBox Columns;
        private Button OK;
        private Button Cancel;
        private Button MakeDefault;
        private System.ComponentModel.IContainer components;

        public DataGridView Grid;
        /// <summary>
        /// Names listed here never appear in the checklist, so neither OK nor Make Default changes
        /// those columns.
        /// </summary>
        public List<string> ForceHidden;
        /// <summary>
        /// Once Make Default has saved, this stays true even if the dialog is then cancelled.
        /// </summary>
        public bool ReloadDefaults;

        public ColumnSelect() {
            InitializeComponent();
            ForceHidden = new List<string>();
            ReloadDefaults = false;
        }

        private void ColumnSelect_Load(object sender, EventArgs e) {
            foreach(DataGridViewColumn c in Grid.Columns) {
                if(!ForceHidden.Contains(c.Name)) {
                    // Each item is the column's Name, checked if the column is currently visible;
                    // OK uses that Name to find the column again.
                    Columns.Items.Add(c.Name, c.Visible);
                }
            }
        }

        private void OK_Click(object sender, EventArgs e) {
            foreach (Object o in Columns.Items) {
                bool isChecked = (Columns.GetItemCheckState(Columns.Items.IndexOf(o)) == CheckState.Checked);
                // The column is looked up by the item's text, and columns in ForceHidden are left
                // as they are.
                Grid.Columns[o.ToString()].Visible = isChecked;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void MakeDefault_Click(object sender, EventArgs e) {
            List<String> hidden = new List<string>();
            foreach (Object o in Columns.Items) {
                bool isChecked = (Columns.GetItemCheckState(Columns.Items.IndexOf(o)) == CheckState.Checked);
                if (!isChecked) hidden.Add(o.ToString());
            }
            // The list is copied to an array because a MultiString registry value is written from
            // a string array.
            String[] hiddenarray = new String[hidden.Count];
            hidden.CopyTo(hiddenarray);
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Wrenfield\Parsemania");
            // A grid named "ParseGrid" saves to HiddenCols; any other grid saves to
            // HiddenDetailsCols.
            if (Grid.Name == "ParseGrid") {
                key.SetValue("HiddenCols", hiddenarray, RegistryValueKind.MultiString);
            } else {
                key.SetValue("HiddenDetailsCols", hiddenarray, RegistryValueKind.MultiString);
            }
            key.Close();
            // Saving leaves the grid's visibility unchanged and keeps the dialog open.
            ReloadDefaults = true;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.Columns = new System.Windows.Forms.CheckedListBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.MakeDefault = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Columns
            // 
            this.Columns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.Columns.CheckOnClick = true;
            this.Columns.FormattingEnabled = true;
            this.Columns.Location = new System.Drawing.Point(13, 13);
            this.Columns.Name = "Columns";
            this.Columns.Size = new System.Drawing.Size(120, 242);
            this.Columns.TabIndex = 0;
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(145, 13);
            this.OK.Name = "OK";
            this.OK.TabIndex = 1;
            this.OK.Text = "Ok";
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(145, 43);
            this.Cancel.Name = "Cancel";
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "Cancel";
            // 
            // MakeDefault
            // 
            this.MakeDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MakeDefault.Location = new System.Drawing.Point(145, 231);
            this.MakeDefault.Name = "MakeDefault";
            this.MakeDefault.TabIndex = 3;
            this.MakeDefault.Text = "Make Default";
            this.MakeDefault.Click += new System.EventHandler(this.MakeDefault_Click);
            // 
            // ColumnSelect
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(232, 266);
            this.ControlBox = false;
            this.Controls.Add(this.MakeDefault);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Columns);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ColumnSelect";
            this.Text = "Visible Columns";
            this.Load += new System.EventHandler(this.ColumnSelect_Load);
            this.ResumeLayout(false);

        }
    }
}
