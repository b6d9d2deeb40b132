using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace parsemania.Tests {
    [TestFixture]
    public class PlotTests {
        private MainForm m_form;

        [SetUp]
        public void SetUp() {
            m_form = Drive.OpenParsed();
        }

        [TearDown]
        public void TearDown() {
            Drive.CloseAll();
        }

        /// <summary>The plot window's Copy Data, read back from the clipboard.</summary>
        private static string[] CopyData(Form plot) {
            Drive.Click(plot, "copyDataToolStripMenuItem_Click");
            return Clipboard.GetText().Replace("\r", "").TrimEnd('\n').Split('\n');
        }

        /// <summary>Whether any pixel from column left on has exactly that colour.</summary>
        private static bool Drawn(Bitmap b, Color c, int left) {
            for (int x = left; x < b.Width; ++x)
                for (int y = 0; y < b.Height; ++y)
                    if (b.GetPixel(x, y).ToArgb() == c.ToArgb())
                        return true;
            return false;
        }

        [Test]
        public void PlotOverTimeOfARateDrawsTheSmoothedRatePerSecond() {
            Drive.ShowFirstFight(m_form);
            Drive.RightClick(m_form, Drive.RowOf(m_form, "Tester"), "DPSOut", "plotoverTimeToolStripMenuItem");
            string[] data = CopyData((Form)Drive.Get(m_form, "m_lineplotform"));
            Assert.AreEqual("Tester - DPSOut", data[0]);
            // one sample a second over the 30 seconds; the 15 second window is cut at the
            // fight's start, so the first hit of 25 counts over 7.5 seconds, then over 8.5
            Assert.AreEqual(32, data.Length);
            Assert.AreEqual(25 / 7.5, double.Parse(data[1].Split('\t')[1]), 1e-9);
            Assert.AreEqual(25 / 8.5, double.Parse(data[2].Split('\t')[1]), 1e-9);

            // from the column's header, every actor goes into the same window
            Drive.RightClick(m_form, -1, "DPSOut", "plotoverTimeToolStripMenuItem");
            Form plot = (Form)Drive.Get(m_form, "m_lineplotform");
            string all = string.Join("\n", CopyData(plot));
            foreach (string actor in new string[] { "Tester", "a gnoll", "Bob", "Carl" })
                StringAssert.Contains(actor + " - DPSOut\n", all);

            // Carl's one heal starts and stops at once, so its only rate is 0/0; the axis and the
            // others' lines (Tester green, a gnoll blue, right of the legend's boxes) stay
            Control surf = (Control)Drive.Get(plot, "Surf");
            Assert.IsFalse(double.IsNaN((double)Drive.Get(Drive.Get(surf, "YAxis2"), "WorldMax")));
            using (Bitmap b = new Bitmap(surf.Width, surf.Height)) {
                surf.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size));
                Assert.IsTrue(Drawn(b, Color.Green, 30));
                Assert.IsTrue(Drawn(b, Color.Blue, 30));
            }
        }

        [Test]
        public void PlotOverTimeOfDamageDrawsEachHit() {
            Drive.ShowFirstFight(m_form);
            Drive.RightClick(m_form, Drive.RowOf(m_form, "Tester"), "DmgOut", "plotoverTimeToolStripMenuItem");
            string[] data = CopyData((Form)Drive.Get(m_form, "m_lineplotform"));
            Assert.AreEqual(3, data.Length);
            Assert.AreEqual("Tester - DmgOut", data[0]);
            StringAssert.EndsWith("\t25", data[1]);
            StringAssert.EndsWith("\t40", data[2]);
        }

        [Test]
        public void PlotHistogramCountsHitsIntoBins() {
            Drive.RightClick(m_form, Drive.RowOf(m_form, "Tester"), "DmgOut", "plotHistogramToolStripMenuItem");
            string[] bins = CopyData(Drive.FindOpen("PlotForm"));
            // 100 bins up to the biggest hit of 60: each damage value gets its own bin here
            Assert.AreEqual(60, bins.Length);
            int total = 0;
            foreach (string b in bins)
                total += int.Parse(b.Split('\t')[1]);
            Assert.AreEqual(10, total);
            CollectionAssert.IsSubsetOf(new string[] { "5\t4", "6\t3", "7\t2", "60\t1" }, bins);

            // Carl only healed, so his damage gets an empty plot
            Drive.ShowFirstFight(m_form);
            Drive.RightClick(m_form, Drive.RowOf(m_form, "Carl"), "DmgOut", "plotHistogramToolStripMenuItem");
            Assert.AreEqual("Carl - DmgOut", Application.OpenForms[Application.OpenForms.Count - 1].Text);
        }

        [Test]
        public void SaveAsAndCopyGiveThePlotAsAnImage() {
            Drive.RightClick(m_form, Drive.RowOf(m_form, "Tester"), "DmgOut", "plotHistogramToolStripMenuItem");
            Form plot = Drive.FindOpen("PlotForm");
            string file = Path.Combine(Path.GetDirectoryName(Drive.CopyLog("combat.log")), "plot.png");
            SaveFileDialog dialog = (SaveFileDialog)Drive.Get(plot, "SaveAsDialog");
            dialog.FileName = file;
            dialog.FilterIndex = 4;
            Drive.OnDialog("DialogForm", delegate(Form f) { f.AcceptButton.PerformClick(); });
            Drive.Click(plot, "saveAsToolStripMenuItem_Click");

            using (Bitmap b = new Bitmap(file)) {
                Assert.AreEqual(System.Drawing.Imaging.ImageFormat.Png.Guid, b.RawFormat.Guid);
                Assert.AreEqual(((Control)Drive.Get(plot, "Surf")).Size, b.Size);
                // the bars are drawn in the plot's colour
                Assert.IsTrue(Drawn(b, Color.Red, 0));
            }
            Clipboard.SetText("none");
            Assert.IsFalse(Clipboard.ContainsImage());
            Drive.Click(plot, "copyToolStripMenuItem_Click");
            Assert.IsTrue(Clipboard.ContainsImage());
        }
    }
}
