/*
 * Tests the main window end to end through Drive. Each test starts from cleared settings, a fresh
 * temporary copy of combat.log and a newly opened MainForm, and TearDown closes every open form.
 * Dialogs are answered by handlers queued with Drive.OnDialog before the click that opens them,
 * because that click shows the dialog modally and returns only once the handler has closed it.
 * Several tests open a second MainForm after acting in the first. What they check is therefore
 * what the first window left behind and the second read at start: the most recent log, the options
 * and the default columns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NUnit.Framework;

namespace parsemania.Tests {
    [TestFixture]
    public class WindowTests {
        private MainForm m_form;
        private string m_log;

        [SetUp]
        public void SetUp() {
            // Clears the settings first so that each test sees the defaults, such as the
            // inter-fight time of 60 that the options test expects.
            Drive.ClearSettings();
            // Each test gets its own copy in a fresh temporary folder, so tests that append lines
            // never change tests/data.
            m_log = Drive.CopyLog("combat.log");
            m_form = Drive.Open();
        }

        [TearDown]
        public void TearDown() {
            Drive.CloseAll();
        }

        [Test]
        public void StartShowsTheMostRecentLog() {
            Drive.Parse(m_form, m_log);
            // The second window opens after the parse, so its log list starts from what the first
            // window recorded, with this log at index 0 and as the shown text.
            MainForm again = Drive.Open();
            ComboBox box = (ComboBox)Drive.Get(again, "LogFile");
            Assert.AreEqual(m_log, box.Text);
            Assert.AreEqual(m_log, box.Items[0]);
        }

        [Test]
        public void ChoosingALogEnablesParseOnlyWhenItExists() {
            Button parse = (Button)Drive.Get(m_form, "DoParse");
            ComboBox box = (ComboBox)Drive.Get(m_form, "LogFile");
            // A path that does not exist must leave Parse disabled.
            box.Text = m_log + ".missing";
            Assert.IsFalse(parse.Enabled);

            ((OpenFileDialog)Drive.Get(m_form, "OpenLogFileDialog")).FileName = m_log;
            // The handler is queued before the click because LogFileBrowse_Click shows the file
            // dialog modally. It does not return until the handler presses the dialog's accept
            // button.
            Drive.OnDialog("DialogForm", delegate(Form f) { f.AcceptButton.PerformClick(); });
            Drive.Click(m_form, "LogFileBrowse_Click");
            Assert.AreEqual(m_log, box.Text);
            Assert.IsTrue(parse.Enabled);
        }

        [Test]
        public void OptionsAreStoredAndUsedByTheNextParse() {
            // Runs once the options dialog shows. It checks the default of 60, changes three
            // settings, then presses OK, whose DialogResult closes the modal dialog so that
            // Options_Click can go on.
            Drive.OnDialog("OptionsForm", delegate(Form f) {
                Assert.AreEqual(60, ((NumericUpDown)Drive.Get(f, "InterFight")).Value);
                ((NumericUpDown)Drive.Get(f, "InterFight")).Value = 10;
                ((CheckBox)Drive.Get(f, "UseAbilities")).Checked = false;
                ((ComboBox)Drive.Get(f, "DPSMethod")).SelectedIndex = 1;
                ((Button)Drive.Get(f, "OK")).PerformClick();
            });
            Drive.Click(m_form, "Options_Click");

            // a restarted window reads them back: the 24 second gap now cuts a third fight, the
            // fireball counts under its damage type, and rates run over the whole fight
            MainForm again = Drive.Open();
            Drive.Parse(again, m_log);
            ParseResults r = again.Parser.Results;
            Assert.AreEqual(3, r.Fight.Count);
            Assert.AreEqual("heat", r.Hit[3].Type);
            ParseResults.ActorSummaryRow bob = Drive.Actor(again, r.Fight[0].Id, "Bob");
            Assert.AreEqual(TimeSpan.FromSeconds(6), bob.Duration);
        }

        [Test]
        public void MakeDefaultHidesColumnsFromThenOn() {
            Drive.Parse(m_form, m_log);
            // MakeDefault_Click runs before OK so that the unchecked DmgIn is kept as the default.
            // The second window's parse below must still hide it, while DmgOut stays visible.
            Drive.OnDialog("ColumnSelect", delegate(Form f) {
                CheckedListBox columns = (CheckedListBox)Drive.Get(f, "Columns");
                columns.SetItemChecked(columns.Items.IndexOf("DmgIn"), false);
                Drive.Click(f, "MakeDefault_Click");
                ((Button)Drive.Get(f, "OK")).PerformClick();
            });
            Drive.Click(m_form, "columnsToolStripMenuItem_Click");
            Assert.IsFalse(m_form.ParseGrid.Columns["DmgIn"].Visible);

            MainForm again = Drive.Open();
            Drive.Parse(again, m_log);
            Assert.IsFalse(again.ParseGrid.Columns["DmgIn"].Visible);
            Assert.IsTrue(again.ParseGrid.Columns["DmgOut"].Visible);
        }

        [Test]
        public void AboutShowsVersionDateAndArt() {
            string text = null;
            Image art = null;
            // The handler copies what it reads into locals, because it runs inside the modal call.
            // The assertions only run after OK has closed the dialog and Click has returned.
            Drive.OnDialog("About", delegate(Form f) {
                text = ((Label)Drive.Get(f, "label1")).Text;
                art = ((PictureBox)Drive.Get(f, "pictureBox1")).Image;
                Drive.Click(f, "pictureBox1_Click");
                ((Button)Drive.Get(f, "OK")).PerformClick();
            });
            // the picture's link goes to the browser that BROWSER names: here a script that
            // writes down its argument
            string dir = Path.GetDirectoryName(Drive.CopyLog("combat.log"));
            string opened = Path.Combine(dir, "opened");
            File.WriteAllText(Path.Combine(dir, "browser.sh"), "echo \"$1\" > \"" + opened + "\"\n");
            // BROWSER is set before the About click at 700. The picture click inside the handler
            // then launches browser.sh, which writes the link into the file named opened.
            Environment.SetEnvironmentVariable("BROWSER", "sh " + Path.Combine(dir, "browser.sh"));
            Drive.Click(m_form, "aboutToolStripMenuItem_Click");
            Assembly entry = Assembly.GetEntryAssembly();
            // The expected text is built from the entry assembly's version and the short date of
            // its file's last write time, so it follows whichever build runs the tests.
            StringAssert.StartsWith(string.Format("Version: {0} ({1:d})", entry.GetName().Version, File.GetLastWriteTime(entry.Location)), text);
            Assert.IsNotNull(art);
            // The script runs as a separate process. The test polls up to 100 times at 50 ms,
            // about 5 seconds, for a non-empty file before reading it.
            for (int i = 0; i < 100 && !(File.Exists(opened) && new FileInfo(opened).Length > 0); ++i)
                System.Threading.Thread.Sleep(50);
            Assert.AreEqual("http://parsemania.example\n", File.ReadAllText(opened));
        }

        [Test]
        public void ExitClosesTheWindow() {
            Drive.Click(m_form, "exitToolStripMenuItem_Click");
            // A form shown without a modal loop is disposed when it closes, so IsDisposed shows
            // that the exit handler closed it.
            Assert.IsTrue(m_form.IsDisposed);
        }

        /// <summary>
        /// Returns the names of the export items enabled after DropDownOpened, sorted and joined
        /// with semicolons, so the order of the menu does not matter. An empty string means none is
        /// enabled.
        /// </summary>
        private string EnabledExports() {
            ToolStripMenuItem export = (ToolStripMenuItem)Drive.Get(m_form, "exportToolStripMenuItem");
            Drive.Click(m_form, "exportToolStripMenuItem_DropDownOpened");
            System.Collections.Generic.List<string> enabled = new System.Collections.Generic.List<string>();
            foreach (ToolStripItem i in export.DropDownItems)
                if (i.Enabled)
                    enabled.Add(i.Name);
            enabled.Sort();
            return string.Join(";", enabled.ToArray());
        }

        /// <summary>
        /// Runs one exporter from the form's m_exporters dictionary into memory and decodes the
        /// bytes as UTF-8. The exporter must report success.
        /// </summary>
        private string Export(string name) {
            IExporter ex = ((System.Collections.Generic.Dictionary<string, IExporter>)Drive.Get(m_form, "m_exporters"))[name];
            MemoryStream s = new MemoryStream();
            Assert.IsTrue(ex.Export(s));
            return Encoding.UTF8.GetString(s.ToArray());
        }

        [Test]
        public void ExportsAreEnabledWhenTheyCanExportAndWriteTheResults() {
            // Nothing has been parsed yet, so no export item may be enabled.
            Assert.AreEqual("", EnabledExports());
            using (StreamWriter w = File.AppendText(m_log)) {
                w.WriteLine("({0})[Tue Mar 10 12:02:10 2026] YOUR Strike <II> hit a rat for 4 points of crushing damage.", Drive.T0 + 130);
            }
            Drive.Parse(m_form, m_log);
            Assert.AreEqual("All as HTML;Fight as HTML;XML", EnabledExports());

            StringAssert.Contains("<Actor>Bob</Actor>", Export("XML"));
            string fight = Export("Fight as HTML");
            // the visible columns of the last fight's summary, each row headed by its actor
            StringAssert.Contains("<th>Actor</th><th>Start</th>", fight);
            StringAssert.Contains("<tr><th>Tester</th>", fight);
            StringAssert.DoesNotContain("Bob", fight);

            m_form.ParseGrid.Rows[Drive.RowOf(m_form, "Tester")].Selected = true;
            // Double-clicking the selected row opens that actor's details, and only then is
            // Details as HTML expected among the enabled exports.
            Drive.Click(m_form, "ParseGrid_DoubleClick");
            Assert.AreEqual("All as HTML;Details as HTML;Fight as HTML;XML", EnabledExports());
            string details = Export("Details as HTML");
            StringAssert.Contains("<title>Parsemania: Tester</title>", details);
            // text from the log shows as text
            StringAssert.Contains("<th>Strike&nbsp;&lt;II&gt;</th>", details);

            // every actor gets a table, linked from its summary row
            string all = Export("All as HTML");
            // The anchor name drops the space from the actor's name, so a rat becomes arat, while
            // the shown text keeps the space as &nbsp;.
            StringAssert.Contains("<th><a href='#arat'>a&nbsp;rat</a></th>", all);
            StringAssert.Contains("<a name='arat'>a&nbsp;rat</a>", all);
        }

        [Test]
        public void ViewLogShowsTheSourceLinesWithBigHitsInDarkRed() {
            Drive.Parse(m_form, m_log);
            Drive.RightClick(m_form, Drive.RowOf(m_form, "Tester"), "DmgOut", "viewLogToolStripMenuItem");
            RichTextBox text = ((LogViewer)Drive.FindOpen("LogViewer")).LogText;
            // The viewer's text ends with a newline, so Lines holds one empty string more than the
            // 10 lines shown for Tester's damage out. The first of them is the file's line at
            // index 11.
            Assert.AreEqual(10, text.Lines.Length - 1);
            Assert.AreEqual(File.ReadAllLines(m_log)[11], text.Lines[0]);
            // Selects part of each number to read its colour: the hit of 60 must be dark red and
            // the hit of 7 must not.
            text.Select(text.Text.IndexOf("60 points"), 2);
            Assert.AreEqual(Color.DarkRed.ToArgb(), text.SelectionColor.ToArgb());
            text.Select(text.Text.IndexOf("7 points"), 1);
            Assert.AreNotEqual(Color.DarkRed.ToArgb(), text.SelectionColor.ToArgb());

            // other columns show the actor's hits and misses both ways, in file order
            Drive.ShowFirstFight(m_form);
            Drive.RightClick(m_form, Drive.RowOf(m_form, "a gnoll"), "Actor", "viewLogToolStripMenuItem");
            string[] lines = ((LogViewer)Application.OpenForms[Application.OpenForms.Count - 1]).LogText.Lines;
            string[] log = File.ReadAllLines(m_log);
            // The trailing empty string again comes from the text's final newline.
            CollectionAssert.AreEqual(new string[] { log[1], log[2], log[3], log[4], log[6], log[10], "" }, lines);
        }

        [Test]
        public void RealtimeMonitorParsesLinesAppendedSinceTheLastTick() {
            ((ToolStripMenuItem)Drive.Get(m_form, "realtimeMonitorToolStripMenuItem")).Checked = true;
            // Monitoring is switched on before the parse, which then starts MonitorTimer. The test
            // stops the timer so that each tick below comes only from an explicit call.
            Drive.Parse(m_form, m_log);
            Timer timer = (Timer)Drive.Get(m_form, "MonitorTimer");
            Assert.IsTrue(timer.Enabled);
            timer.Stop();
            // a tick with nothing new leaves the details shown
            m_form.ParseGrid.Rows[Drive.RowOf(m_form, "Tester")].Selected = true;
            Drive.Click(m_form, "ParseGrid_DoubleClick");
            Drive.Click(m_form, "MonitorTimer_Tick");
            Assert.AreEqual("Tester", m_form.TabSet.SelectedTab.Name);

            // The old file length is the offset where the appended line begins, which its FilePos
            // must equal.
            long end = new FileInfo(m_log).Length;
            using (StreamWriter w = File.AppendText(m_log)) {
                w.WriteLine("({0})[Tue Mar 10 12:02:10 2026] YOU hit a rat for 9 points of crushing damage.", Drive.T0 + 130);
            }
            Drive.Click(m_form, "MonitorTimer_Tick");
            ParseResults r = m_form.Parser.Results;
            ParseResults.ActorSummaryRow me = Drive.Actor(m_form, r.Fight[1].Id, "Tester");
            // The appended hit of 9 lands in the second and last fight, raising Tester's damage
            // out to 121 over 11 hits, from 112 over 10.
            Assert.AreEqual(121, me.DmgOut);
            Assert.AreEqual(11, me.HitsOut);
            // the new line keeps its place in the file, which View Log reads and hits and misses are ordered by
            Assert.AreEqual(end, r.Hit[r.Hit.Count - 1].FilePos);
            // FileLine 22 is the appended line's place in the file, counted on from the copied
            // log's lines.
            Assert.AreEqual(22, r.Hit[r.Hit.Count - 1].FileLine);

            // unchecked, the next tick closes the log
            ((ToolStripMenuItem)Drive.Get(m_form, "realtimeMonitorToolStripMenuItem")).Checked = false;
            Drive.Click(m_form, "MonitorTimer_Tick");
            Assert.IsNull(Drive.Get(m_form, "m_str"));
        }
    }
}
