/*
 * Tests the log parser and its main window together through the Drive helper. SetUp gives each
 * test a form that has already parsed the sample log, and TearDown closes every window afterwards.
 * Some tests read totals and grids from that form. Others feed single lines to a fresh Parser that
 * NewParser configures, or read raw bytes through LogReader. The French test changes the thread
 * cultures and restores them in its finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace parsemania.Tests {
    [TestFixture]
    public class ParseTests {
        /// <summary>
        /// Each test gets a new form from SetUp; tests read its Parser, grids and tabs, so tab or
        /// selection changes never carry into the next test.
        /// </summary>
        private MainForm m_form;

        [SetUp]
        public void SetUp() {
            m_form = Drive.OpenParsed();
        }

        [TearDown]
        public void TearDown() {
            // Closes the windows a test opened as well, such as the LogViewer and PlotForm that
            // the right-click menus open.
            Drive.CloseAll();
        }

        [Test]
        public void ParseCutsFightsAndSumsEachActor() {
            ParseResults r = m_form.Parser.Results;
            // the 90 second gap is longer than the default 60 second inter-fight time
            Assert.AreEqual(2, r.Fight.Count);
            Assert.AreEqual("a gnoll", r.Fight[0].Name);
            Assert.AreEqual(75, r.Fight[0].Damage);
            Assert.AreEqual("a rat", r.Fight[1].Name);

            // Tester's summary row for the first fight only.
            ParseResults.ActorSummaryRow me = Drive.Actor(m_form, r.Fight[0].Id, "Tester");
            Assert.AreEqual(65, me.DmgOut);
            Assert.AreEqual(2, me.HitsOut);
            Assert.AreEqual(1, me.MissesOut);
            // Swings are hits plus misses: 2 + 1 = 3.
            Assert.AreEqual(3, me.SwingsOut);
            Assert.AreEqual(12, me.DmgIn);
            Assert.AreEqual(1, me.MissesIn);
            Assert.AreEqual(30, me.HealsIn);
            Assert.AreEqual(40, me.MaxHit);
            Assert.AreEqual(25, me.MinHit);
            Assert.AreEqual(TimeSpan.FromSeconds(30), me.Duration);
            // DPS is damage over duration: 65 / 30 s is about 2.167.
            Assert.AreEqual(65.0 / 30, me.DPSOut, 1e-9);
            // HPS is heals over duration: 30 / 30 s = 1.0.
            Assert.AreEqual(1.0, me.HPSIn, 1e-9);
            // HitPercent is 2 hits of 3 swings, 66.67 percent.
            Assert.AreEqual(200.0 / 3, me.HitPercentOut, 1e-9);
            // AvgHit is 65 damage over 2 hits; the two hits are MinHit 25 and MaxHit 40, which sum
            // to 65.
            Assert.AreEqual(32.5, me.AvgHit, 1e-9);
            // Bob's outgoing heals match the 30 that Tester received.
            Assert.AreEqual(30, Drive.Actor(m_form, r.Fight[0].Id, "Bob").HealsOut);
            Assert.AreEqual(20, me.WardTotal);

            // one details row per type: abilities where the line names one, else the damage type
            string types = "";
            // Rows are joined in table order with a trailing ';', so this checks their order as
            // well as their types.
            foreach (ParseResults.ActorDetailsRow d in me.GetActorDetailsRows())
                types += d.Type + ";";
            Assert.AreEqual("crushing;hit;crush;slashing;Fireball;", types);

            // the window lists the fights and shows the last one
            Assert.AreEqual(2, ((DataGridView)Drive.Get(m_form, "FightGrid")).RowCount);
            // Only the last fight's two actors are listed.
            Assert.AreEqual(2, m_form.ParseGrid.RowCount);
            Assert.AreEqual(r.Fight[1].Id, m_form.FightId);
        }

        [Test]
        public void SelectingAFightShowsItsActorsOnly() {
            Drive.ShowFirstFight(m_form);
            Assert.AreEqual(m_form.Parser.Results.Fight[0].Id, m_form.FightId);
            // The first fight has four actors, so each gets one row.
            Assert.AreEqual(4, m_form.ParseGrid.RowCount);
            foreach (DataGridViewRow row in m_form.ParseGrid.Rows)
                Assert.AreEqual(m_form.FightId, row.Cells["Fight"].Value);
        }

        [Test]
        public void DoubleClickOpensTheActorsDetailsTab() {
            // the first fight's four details tabs, Tester's last, go when a click selects the other fight
            Drive.ShowFirstFight(m_form);
            m_form.ParseGrid.Sort(m_form.ParseGrid.Columns["Actor"], System.ComponentModel.ListSortDirection.Ascending);
            m_form.ShowAllDetailsTabs();
            // The main tab plus one details tab for each of the first fight's four actors.
            Assert.AreEqual(5, m_form.TabSet.TabPages.Count);
            DataGridView fights = (DataGridView)Drive.Get(m_form, "FightGrid");
            // Row index 1 of the fight grid is the second fight; the click lands 5 pixels inside
            // its Name cell.
            System.Drawing.Rectangle r = fights.GetCellDisplayRectangle(fights.Columns["Name"].Index, 1, false);
            Drive.Call(fights, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, r.X + 5, r.Y + 5, 0));
            // Runs queued window messages so the selection handlers finish before the tabs are
            // counted.
            Application.DoEvents();
            Assert.AreEqual(1, m_form.TabSet.TabPages.Count);

            m_form.ParseGrid.ClearSelection();
            // After the click, ParseGrid holds the second fight, so this selects Tester's row in
            // that fight.
            m_form.ParseGrid.Rows[Drive.RowOf(m_form, "Tester")].Selected = true;
            Drive.Click(m_form, "ParseGrid_DoubleClick");
            Application.DoEvents();
            Assert.AreEqual("Tester", m_form.TabSet.SelectedTab.Name);
            // A details tab's grid is named after the actor followed by " Grid".
            DataGridView grid = (DataGridView)m_form.TabSet.SelectedTab.Controls["Tester Grid"];
            Assert.AreEqual(1, grid.RowCount);
            Assert.AreEqual("crushing", grid.Rows[0].Cells["Type"].Value);
            Assert.AreEqual(112, grid.Rows[0].Cells["DmgOut"].Value);
        }

        [Test]
        public void ParsingStatsCountsAndTimesEachPattern() {
            string stats = m_form.Parser.ParseStats;
            // The counts are exact for the sample log, so a change to pattern order or to the log
            // changes them.
            StringAssert.Contains("regex_hit1: 18 scans, 15 hits", stats);
            StringAssert.Contains("regex_ignore1: 22 scans, 1 hits", stats);
            // the stand-in's counter frequency makes real times: neither NaN nor infinite
            StringAssert.DoesNotContain("NaN", stats);
            StringAssert.DoesNotContain("Infinity", stats);
        }

        [Test]
        public void LogReaderSplitsLinesAcrossBlocksAndBreakKinds() {
            // 20000 characters, long enough for the line to cross read blocks.
            string longline = new string('x', 20000);
            // Mixes the break kinds "\r\n", "\n\r", "\n\n" and "\r\r", and ends with no break
            // after "e".
            byte[] data = System.Text.Encoding.ASCII.GetBytes("a\r\nb\n\rc\n\nd\r\r" + longline + "\ne");
            // LogReader is looked up by name and built through its Stream constructor.
            System.IO.TextReader reader = (System.IO.TextReader)Activator.CreateInstance(typeof(Parser).Assembly.GetType("parsemania.LogReader"), new MemoryStream(data));
            // "\n\r" is one break, the doubled breaks each yield an empty line, and null marks the
            // end of the stream.
            string[] expected = { "a", "b", "c", "", "d", "", longline, "e", null };
            foreach (string line in expected)
                Assert.AreEqual(line, reader.ReadLine());
            // Once every line has been read, Position equals the byte count.
            Assert.AreEqual((long)data.Length, Drive.Get(reader, "Position"));
        }

        /// <summary>A parser set up as MainForm.DoParse_Click sets it.</summary>
        private static Parser NewParser() {
            Parser p = new Parser();
            // The accepted window runs from LogDay to the next day; ParseLine rejects lines
            // outside it.
            p.Start = Drive.LogDay;
            p.Finish = Drive.LogDay.AddDays(1);
            p.InterFightTime = new TimeSpan(0, 0, 60);
            p.UseAbilities = true;
            p.CharName = "Tester";
            return p;
        }

        private static string Line(int offset, string message) {
            // Builds a log line whose leading number is T0 plus an offset in seconds; an offset of
            // ±86400 is one day.
            return string.Format("({0})[Tue Mar 10 12:00:00 2026] {1}", Drive.T0 + offset, message);
        }

        [Test]
        public void MalformedAndOutOfWindowLinesAreNotHandled() {
            Parser p = NewParser();
            // A line without the leading number is not handled.
            Assert.IsFalse(p.ParseLine("YOU hit a gnoll for 25 points of crushing damage.", 0, 0));
            // One day before Start is outside the window.
            Assert.IsFalse(p.ParseLine(Line(-86400, "YOU hit a gnoll for 25 points of crushing damage."), 1, 0));
            // One day after Start is at Finish, and it is not handled either.
            Assert.IsFalse(p.ParseLine(Line(86400, "YOU hit a gnoll for 25 points of crushing damage."), 2, 0));
            Assert.AreEqual(0, p.Results.Hit.Count);
            Assert.IsTrue(p.ParseLine(Line(0, "YOU hit a gnoll for 25 points of crushing damage."), 3, 0));
            Assert.AreEqual(1, p.Results.Hit.Count);
        }

        [Test]
        public void PetsCountForTheirOwnerAndYouIsTheCharacter() {
            Parser p = NewParser();
            // The pet's line is credited to its owner, Bob.
            Assert.IsTrue(p.ParseLine(Line(0, "Bob's Pet Fang the wolf hit a gnoll for 10 points of piercing damage."), 0, 0));
            // the player's ward makes the player's summary row, which the summary then reads
            Assert.IsTrue(p.ParseLine(Line(1, "YOUR Ward of Glory surrounds you, absorbing 20 points of damage."), 1, 0));
            p.ComputeSummary();
            ParseResults.HitRow hit = p.Results.Hit[0];
            Assert.AreEqual("Bob", hit.Source);
            // The type joins the damage type with the pet's kind.
            Assert.AreEqual("piercing of wolf", hit.Type);
            Assert.AreEqual("Tester", p.Results.Ward[0].Source);
        }

        [Test]
        public void FrenchPatternsParseAFrenchLog() {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, ui = Thread.CurrentThread.CurrentUICulture;
            // Both cultures are set to French so the parser uses its French patterns.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            try {
                Parser p = NewParser();
                // the game writes its French logs in Latin-1, which LogReader reads byte for byte
                string log = Drive.CopyLog("combat.fr.log");
                // Reads the log with Latin-1 so each line matches what LogReader yields.
                string[] lines = File.ReadAllLines(log, System.Text.Encoding.GetEncoding("iso-8859-1"));
                for (int i = 0; i < lines.Length; ++i)
                    Assert.IsTrue(p.ParseLine(lines[i], i, 0), lines[i]);
                p.ComputeSummary();
                // Filters the summary table on the actor's name and takes the first match.
                ParseResults.ActorSummaryRow alain = (ParseResults.ActorSummaryRow)p.Results.ActorSummary.Select("Actor = 'Alain'")[0];
                Assert.AreEqual(65, alain.DmgOut);
                Assert.AreEqual(30, alain.HealsIn);
                Assert.AreEqual(1, alain.MissesIn);
                Assert.AreEqual("écrasement", p.Results.Hit[0].Type);
                Assert.AreEqual("Boule de feu", p.Results.Hit[1].Type);
                Assert.AreEqual(20, p.Results.Ward[0].Damage);

                // the window's filters write the actor's Start and Stop in French dates
                Drive.Parse(m_form, log);
                // Right-clicks Alain's DmgOut cell and picks the menu item that opens his lines in
                // a LogViewer.
                Drive.RightClick(m_form, Drive.RowOf(m_form, "Alain"), "DmgOut", "viewLogToolStripMenuItem");
                string[] shown = ((LogViewer)Drive.FindOpen("LogViewer")).LogText.Lines;
                // Alain's three lines: two hits and one more line.
                Assert.AreEqual(3, shown.Length);
                StringAssert.EndsWith("Alain frappe un gnoll et inflige 25 points de d?g?ts d'?crasement.", shown[0]);
                StringAssert.Contains("Boule de feu", shown[1]);
                // The histogram item opens a PlotForm for the same cell.
                Drive.RightClick(m_form, Drive.RowOf(m_form, "Alain"), "DmgOut", "plotHistogramToolStripMenuItem");
                Assert.IsNotNull(Drive.FindOpen("PlotForm"));
            } finally {
                // The restore runs even when an assert fails, so later tests keep the original
                // cultures.
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = ui;
            }
        }
    }
}
