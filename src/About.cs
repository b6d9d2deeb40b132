/*
 * Builds a fixed-size about dialog. Its picture is a random crop of the background resource with
 * the logo drawn on top, and its label shows the entry assembly's version and its file's last
 * write date. Clicking the picture starts a process that opens a web address, using xdg-open when
 * running under Mono. The OK button serves as both accept and cancel button, so Enter and Escape
 * both close the dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace parsemania {
	internal class About : System.Windows.Forms.Form {
        /// <summary>
        /// One generator is shared by all instances, so each opening of the dialog draws a fresh
        /// crop offset.
        /// </summary>
        static Random r = new Random();
		private System.Windows.Forms.Button OK;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;

		public About() {
			InitializeComponent();
            Image i = Properties.Resources.background;
            // The target bitmap is exactly the visible box size and uses the background's pixel
            // format.
            pictureBox1.Image = new Bitmap(pictureBox1.Size.Width, pictureBox1.Size.Height, i.PixelFormat);
            Graphics g = Graphics.FromImage(pictureBox1.Image);
            // The offsets are negative random values in [0, background size minus box size). For
            // example, a 400-wide background in a 300-wide box shifts left by 0 to 99 pixels. Next
            // throws if the background is smaller than the box.
            g.DrawImageUnscaled(i, -r.Next(i.Size.Width - pictureBox1.Size.Width), -r.Next(i.Size.Height - pictureBox1.Size.Height));
            g.CompositingMode = CompositingMode.SourceOver;
            // The logo is scaled to fill the box inset by 10 pixels on each side. Source-over
            // blending keeps the background under the logo's transparent pixels.
            g.DrawImage(Properties.Resources.logo, 10, 10, pictureBox1.Width - 20, pictureBox1.Height - 20);
            g.Dispose();
            Assembly a = Assembly.GetEntryAssembly();
            String path = a.Location;
            // {1:d} formats the file's last write time as a short date.
            label1.Text = String.Format("Version: {0} ({1:d})\nCopyright (c) 2005 Alex Sample\nRedistribution permitted and encouraged.\n\nThis product includes software developed as part of\nthe NPlot charting library project available from:\nhttp://www.nplot.com/", a.GetName().Version, File.GetLastWriteTime(path));
        }

        private void pictureBox1_Click(object sender, EventArgs e) {
            Process p = new Process();
            p.StartInfo = new ProcessStartInfo("http://parsemania.example");
            // Mono's shell-execute of a URL never gets to xdg-open, so under Mono it gets the URL
            if (Type.GetType("Mono.Runtime") != null)
                p.StartInfo = new ProcessStartInfo("xdg-open", p.StartInfo.FileName);
            p.Start();
        }

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.OK = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // OK
            // 
            resources.ApplyResources(this.OK, "OK");
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Font = null;
            this.OK.Name = "OK";
            this.OK.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Font = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            // 
            // About
            // 
            this.AcceptButton = this.OK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.OK;
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.OK);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.ImeMode = System.Windows.Forms.ImeMode.Inherit;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
