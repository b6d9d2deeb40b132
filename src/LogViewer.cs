/*
 * Resizable window holding a read-only, non-wrapping RichTextBox that callers fill after
 * construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace parsemania
{
    public class LogViewer : Form
    {
        /// <summary>
        /// Public so the caller can write text and selection colours into it directly.
        /// </summary>
        public RichTextBox LogText;
        private System.ComponentModel.IContainer components;

        public LogViewer()
        {
            InitializeComponent();
            // Mono's RichTextBox ignores SelectionColor until its handle exists, so it is made
            // here, before the caller fills LogText.
            IntPtr handle = LogText.Handle;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.LogText = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // LogText
            // 
            this.LogText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LogText.BackColor = System.Drawing.SystemColors.Window;
            this.LogText.Location = new System.Drawing.Point(13, 13);
            this.LogText.Name = "LogText";
            this.LogText.ReadOnly = true;
            this.LogText.Size = new System.Drawing.Size(707, 457);
            this.LogText.TabIndex = 0;
            this.LogText.Text = "";
            this.LogText.WordWrap = false;
            // 
            // LogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(732, 482);
            this.Controls.Add(this.LogText);
            this.Name = "LogViewer";
            this.Text = "LogViewer";
            this.ResumeLayout(false);

        }
    }
}
