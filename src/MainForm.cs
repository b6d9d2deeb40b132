/*
 * Drives the main window of a combat-log parser. DoParse_Click opens the chosen file and a
 * LogReader over it, then calls RunParser, which feeds each line to a new Parser and binds the
 * results to the fight grid and the per-actor summary grid. With the real-time monitor item
 * checked, the stream stays open, and each MonitorTimer tick calls RunParser again to read lines
 * added since; m_linebase keeps line numbers running on between passes. Choosing a fight sets
 * m_fightid and filters the summary view, which also removes every detail tab except the summary.
 * Right-click menus store the clicked cell in m_rtclickcell, and the plot and log handlers read it
 * from there. Settings live in a per-user registry key, read in the constructor and written by
 * Options_Click and DoParse_Click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace parsemania
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Replaced by a new Parser on every DoParse_Click, so it is null until the first parse has
        /// started.
        /// </summary>
        private Parser m_parser;
        /// <summary>
        /// View over the parser's ActorSummary table that ParseGrid shows; RefilterFight narrows it
        /// with a RowFilter on the selected fight.
        /// </summary>
        private DataView m_parsegridview;
        /// <summary>
        /// The open log stream; it stays open between monitor ticks and is closed and nulled when
        /// RunParser ends with monitoring off.
        /// </summary>
        private System.IO.Stream m_str;
        /// <summary>
        /// Its Position before each ReadLine is the byte offset handed to ParseLine for that line.
        /// </summary>
        private LogReader m_sr;
        // Lines that earlier monitor ticks read, so later ticks' lines keep their numbers.
        private int m_linebase;
        /// <summary>
        /// Gap in seconds that becomes Parser.InterFightTime; defaults to 60.
        /// </summary>
        private int m_interfight;
        /// <summary>
        /// Id of the single fight selected in FightGrid, or -1 when zero or several rows are
        /// selected; the summary filter then reads "Fight = -1".
        /// </summary>
        private int m_fightid = -1;
        /// <summary>
        /// Width in seconds of the averaging window ShowDPSPlot centres on each point; defaults to
        /// 15.
        /// </summary>
        private int m_dpssmooth;
        /// <summary>
        /// Passed to the parser, and also widens the Type column in FormatGrid from 75 to 160.
        /// </summary>
        private bool m_useabilities;
        /// <summary>
        /// Stored in the options dialog as DPSMethod index 1 (true) or 0 (false).
        /// </summary>
        private bool m_groupdps;
        private string m_charname;
        /// <summary>
        /// Column names hidden in ParseGrid after each bind or refilter; m_hiddendetailscols does
        /// the same for detail-tab grids.
        /// </summary>
        private List<string> m_hiddencols;
        private List<string> m_hiddendetailscols;
        /// <summary>
        /// One plot window shared by line and point plots, so each new series is added to it; it is
        /// recreated once it has been closed.
        /// </summary>
        private PlotForm m_lineplotform;
        /// <summary>
        /// Keyed by plugin Name, which is also the Name of its export menu item, so OnExport and
        /// the drop-down handler find the plugin from the item.
        /// </summary>
        private Dictionary<string, IExporter> m_exporters;
        /// <summary>
        /// The cell under the last right-click; a header cell has RowIndex -1, which tells the menu
        /// handlers to act on every row of that column.
        /// </summary>
        private DataGridViewCell m_rtclickcell;

        public Parser Parser { get { return m_parser; } }
        /// <summary>
        /// Equals -1 when no single fight is selected.
        /// </summary>
        public int FightId { get { return m_fightid; } }

        /// <summary>
        /// Builds the controls, loads settings from the per-user registry key (created if it is
        /// missing) with fallback defaults, then adds one export menu item for each IExporter type
        /// found in this assembly.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // LogFile is still empty here, so DoParse starts disabled; setting LogFile.Text later
            // raises TextChanged, which runs this check again.
            UpdateButtonStates();
            RegistryKey regkey = Registry.CurrentUser.CreateSubKey(@"Software\Wrenfield\Parsemania");
            // Convert.ToInt32 accepts the stored value whether it is held as a number or as a
            // string.
            m_interfight = Convert.ToInt32(regkey.GetValue("InterFight", 60));
            MonitorTimer.Interval = Convert.ToInt32(regkey.GetValue("MonitorTimer", 10));
            m_dpssmooth = Convert.ToInt32(regkey.GetValue("DPSSmooth", 15));
            m_useabilities = Convert.ToBoolean(regkey.GetValue("UseAbilities", true));
            m_groupdps = Convert.ToBoolean(regkey.GetValue("GroupDPS", false));
            m_charname = regkey.GetValue("DefaultChar", "").ToString();

            // A missing value gives null, which leaves the list empty; a stored value must be a
            // multi-string for the cast to succeed.
            string[] cols = (string[])regkey.GetValue("HiddenCols");
            m_hiddencols = new List<string>();
            if (cols != null)
                m_hiddencols.AddRange(cols);

            cols = (string[])regkey.GetValue("HiddenDetailsCols");
            m_hiddendetailscols = new List<string>();
            if (cols != null)
                m_hiddendetailscols.AddRange(cols);

            string[] files = (string[])regkey.GetValue("LastFileList");
            if (files != null)
            {
                // DoParse_Click saves this list with the file used last at the front, so index 0
                // is the most recent.
                LogFile.Items.AddRange(files);
                LogFile.SelectedIndex = 0;
            }

            OpenLogFileDialog.InitialDirectory = regkey.GetValue("LastDir", @"C:\Program Files\Sony\Everquest II\logs").ToString();
            // LastFile then replaces the text that the selection put in the box; it is empty if
            // nothing was ever saved.
            LogFile.Text = regkey.GetValue("LastFile", "").ToString();

            // add plugins
            m_exporters = new Dictionary<string,IExporter>();
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            foreach (Type pluginType in thisAssembly.GetTypes())
            {
                // Matches on the interface name; each match is created through
                // Assembly.CreateInstance and registered under its Name, and Dictionary.Add throws
                // if two plugins share a Name.
                Type iface = pluginType.GetInterface("IExporter");
                if (null != iface)
                {
                    IExporter plugin = thisAssembly.CreateInstance(pluginType.FullName) as IExporter;
                    // The plugin gets this form as its parent before it is registered.
                    plugin.SetParent(this);
                    m_exporters.Add(plugin.Name, plugin);
                    ToolStripMenuItem mi = new ToolStripMenuItem();
                    mi.Name = plugin.Name;
                    mi.Text = mi.Name + "...";
                    mi.Click += new EventHandler(OnExport);
                    mi.Image = plugin.Image;
                    this.exportToolStripMenuItem.DropDownItems.Add(mi);
                }
            }
        }

        /// <summary>
        /// Shared by the Browse button and File &gt; Open Log; cancelling the dialog leaves the
        /// text unchanged.
        /// </summary>
        private void LogFileBrowse_Click(object sender, EventArgs e)
        {
            DialogResult ret = OpenLogFileDialog.ShowDialog();
            if (ret == DialogResult.OK)
                LogFile.Text = OpenLogFileDialog.FileName;
        }

        private void LogFile_TextChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
        }

        private void UpdateButtonStates()
        {
            // Parsing is allowed only while the text names a file that exists.
            DoParse.Enabled = System.IO.File.Exists(LogFile.Text);
        }

        /// <summary>
        /// Saves the directory, the file and the recent-file list, configures a fresh Parser from
        /// the date pickers and the options, then opens the log and reads it from the beginning.
        /// </summary>
        private void DoParse_Click(object sender, EventArgs e)
        {
            RegistryKey regkey = Registry.CurrentUser.CreateSubKey(@"Software\Wrenfield\Parsemania");
            regkey.SetValue("LastDir", System.IO.Path.GetDirectoryName(LogFile.Text));
            regkey.SetValue("LastFile", LogFile.Text);

            // build a list of logfiles we've used before, making sure the current one is first
            List<string> files = new List<string>();
            // The current file goes first, and Contains drops repeats: with items [a, b] and
            // current file b, the saved list is [b, a].
            files.Add(LogFile.Text);
            foreach (object o in LogFile.Items)
            {
                string fn = o.ToString();
                if (!files.Contains(fn))
                    files.Add(fn);
            }
            string[] fns = new string[files.Count];
            files.CopyTo(fns);
            regkey.SetValue("LastFileList", fns);

            // Turned back on only when RunParser finishes with monitoring off.
            DoParse.Enabled = false;
            m_parser = new Parser();
            m_parser.Start = StartTime.Value.Date;
            // Finish is midnight after the end date, so the whole end day counts; Start is
            // midnight of the start date.
            m_parser.Finish = EndTime.Value.Date.AddDays(1);
            m_parser.InterFightTime = new TimeSpan(0, 0, m_interfight);
            m_parser.UseAbilities = m_useabilities;
            m_parser.UseGroupDPSDuration = m_groupdps;
            m_parser.CharName = m_charname;

            OnProgress(0);
            // FileShare.ReadWrite allows opening a log that another process still has open for
            // writing.
            m_str = System.IO.File.Open(LogFile.Text, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            m_sr = new LogReader(m_str);
            // A new file restarts line numbering from zero.
            m_linebase = 0;

            RunParser();
        }

        /// <summary>
        /// Reads from the stream's current position to its end, then rebuilds the grids only if any
        /// ParseLine call returned true. DoParse_Click calls it for the first pass and
        /// MonitorTimer_Tick for each later one.
        /// </summary>
        private void RunParser()
        {
            int prog = 0;
            bool done = false;
            string line;
            int lines = 0;
            long curpos = m_sr.Position;
            // Length is read once, so lines added during the loop can push the percentage past
            // 100; OnProgress clamps it.
            long maxpos = m_str.Length;
            DateTime start = DateTime.Now;
            while ((line = m_sr.ReadLine()) != null)
            {
                // At byte 2,500 of 10,000 this gives 25. Progress and status are refreshed only
                // when the whole percentage changes, so at most about a hundred times per pass.
                int newprog = (int)((100 * curpos) / maxpos);
                if (newprog != prog)
                {
                    OnProgress(newprog);
                    prog = newprog;
                    TimeSpan duration = DateTime.Now - start;
                    Status.Text = string.Format("Line {0}\nLPS {1:N2}", lines, lines/duration.TotalSeconds);
                }
                // done sits after the call, so ParseLine still runs for every line once done is
                // true; with the operands swapped, short-circuiting would skip the rest of the
                // lines.
                done = m_parser.ParseLine(line, m_linebase + lines, curpos) || done;
                ++lines;
                curpos = m_sr.Position;
            }
            // Lines read in later passes are numbered on from here.
            m_linebase += lines;

            if (done)
            {
                ParseGrid.Enabled = false;
                m_parser.ComputeSummary();
                // The view must exist before FightGrid is bound and its selection set, because the
                // SelectionChanged handler calls RefilterFight, which sets the view's RowFilter.
                m_parsegridview = new DataView(m_parser.Results.ActorSummary);
                FightGrid.DataSource = m_parser.Results;
                FightGrid.DataMember = "Fight";
                // This selects and scrolls to the last fight. It assumes the Fight table has at
                // least one row once done is true. Mono keeps the first row that binding selected
                // unless the selection is cleared first.
                FightGrid.ClearSelection();
                FightGrid.Rows[FightGrid.RowCount - 1].Selected = true;
                FightGrid.FirstDisplayedScrollingRowIndex = FightGrid.RowCount - 1;
                FightGrid.Columns["Dirty"].Visible = false;
                // The fight grid shows full date and time ("g"); the summary and detail grids show
                // time only ("T").
                FormatGrid(FightGrid, "N2", "g");
                ParseGrid.DataSource = m_parsegridview;
                RefilterFight();
                FormatGrid(ParseGrid, "N2", "T");
                // Binding rebuilds the columns, so the user's hidden columns are hidden again
                // after each rebuild.
                foreach(string hcol in m_hiddencols)
                {
                    if (ParseGrid.Columns.Contains(hcol))
                        ParseGrid.Columns[hcol].Visible = false;
                }
            }

            // Without monitoring, the stream is closed and parsing can be started again; with it,
            // the timer is started to read new lines later.
            if (!IsMonitoring())
            {
                m_str.Close();
                m_str = null;
                DoParse.Enabled = true;
                MonitorTimer.Enabled = false;
            }
            else
            {
                MonitorTimer.Enabled = true;
            }

            ParseGrid.Enabled = true;

            // remove existing detail tabs (not the summary tab) when the grids were rebuilt
            foreach (TabPage tp in new System.Collections.ArrayList(TabSet.TabPages))
            {
                if (done && tp.Name != "SummaryTab")
                    TabSet.TabPages.Remove(tp);
            }
        }

        private bool IsMonitoring()
        {
            return realtimeMonitorToolStripMenuItem.Checked;
        }

        private void OnProgress(int percent)
        {
            // Clamps to the bar's 0–100 range, so 103 shows as 100 and -2 as 0.
            if (percent < 0)
                Progress.Value = 0;
            else if (percent > 100)
                Progress.Value = 100;
            else
                Progress.Value = percent;
            // Lets the window repaint and handle input during a long parse; this can also run
            // other event handlers in the middle of RunParser.
            Application.DoEvents();
        }

        /// <summary>
        /// Applies the number format to double columns and the given date format to DateTime
        /// columns, then sets fixed widths by column name; other columns size to fit their header.
        /// </summary>
        private void FormatGrid(DataGridView dgv, string floatformat, string dateformat)
        {
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                if (col.ValueType == typeof(double))
                    col.DefaultCellStyle.Format = floatformat;
                else if (col.ValueType == typeof(DateTime))
                    col.DefaultCellStyle.Format = dateformat;

                // adjust widths
                switch (col.Name)
                {
                    case "Name": // actors
                    case "Actor":
                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        col.Width = 200;
                        break;
                    case "Start": // time columns
                    case "Stop":
                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        // With the time-only format "T", a narrower column is enough.
                        if (dateformat == "T")
                            col.Width = 80;   // just time formatting
                        else
                            col.Width = 120;
                        break;
                    case "Type":
                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        col.Width = m_useabilities ? 160 : 75;
                        break;
                    default:
                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                        break;
                }
            }
        }

        private void ParseGrid_DoubleClick(object sender, EventArgs e)
        {
            // Only acts when exactly one row is selected.
            if (ParseGrid.SelectedRows.Count != 1)
                return;

            ShowDetailsTab(ParseGrid.SelectedRows[0]);
        }

        /// <summary>
        /// Opens or selects a details tab for every summary row in turn, so the last row's tab ends
        /// up selected.
        /// </summary>
        public void ShowAllDetailsTabs()
        {
            foreach (DataGridViewRow r in ParseGrid.Rows)
                ShowDetailsTab(r);
        }

        /// <summary>
        /// The tab and its Name are the actor's name, so a tab already open for that actor is
        /// reused and brought to the front rather than rebuilt. Its grid shows the parser's details
        /// for the row's fight and actor.
        /// </summary>
        private void ShowDetailsTab(DataGridViewRow r)
        {
            string rname = r.Cells["Actor"].Value.ToString();
            int rfight = Convert.ToInt32(r.Cells["Fight"].Value);

            TabPage rdetails = TabSet.TabPages[rname];
            if (null == rdetails)
            {
                // create a new tab and details grid
                rdetails = new TabPage(rname);
                rdetails.Name = rname;
                TabSet.TabPages.Add(rdetails);

                DataGridView rdgv = new DataGridView();
                rdgv.AllowUserToAddRows = false;
                rdgv.AllowUserToDeleteRows = false;
                rdgv.AllowUserToOrderColumns = true;
                rdgv.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                rdgv.Location = new Point(0, 0);
                rdgv.MultiSelect = false;
                // columnsToolStripMenuItem_Click finds the grid by this "<actor> Grid" name.
                rdgv.Name = rname + " Grid";
                rdgv.ReadOnly = true;
                rdgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                // Starts at ParseGrid's size, and all four anchors make it resize with the tab.
                rdgv.Size = this.ParseGrid.Size;
                rdgv.DataSource = m_parser.GetDetails(rfight, rname);
                rdetails.Controls.Add(rdgv);

                rdgv.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(Grid_DataBindingComplete);
            }

            TabSet.SelectedTab = rdetails;
        }

        /// <summary>
        /// Formats a detail grid after binding: hides the Actor, Fight and Dirty columns and any
        /// user-hidden columns, then sorts by DPSOut descending. The string indexer returns null
        /// for an unknown column name, so the details table must contain these columns.
        /// </summary>
        private void Grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataGridView dg = sender as DataGridView;

            FormatGrid(dg, "N2", "T");
            dg.Columns["Actor"].Visible = false;
            dg.Columns["Fight"].Visible = false;
            dg.Columns["Dirty"].Visible = false;
            foreach (string hcol in m_hiddendetailscols)
            {
                if (dg.Columns.Contains(hcol))
                    dg.Columns[hcol].Visible = false;
            }
            // default to sorting decreasing dps
            dg.Sort(dg.Columns["DPSOut"], ListSortDirection.Descending);
        }

        /// <summary>
        /// The summary grid hides Fight because the view is already filtered to one fight, and
        /// hides Dirty.
        /// </summary>
        private void ParseGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataGridView dg = sender as DataGridView;

            FormatGrid(dg, "N2", "T");
            dg.Columns["Fight"].Visible = false;
            dg.Columns["Dirty"].Visible = false;
        }

        private void FightGrid_SelectionChanged(object sender, EventArgs e)
        {
            RefilterFight();
        }

        /// <summary>
        /// Moves the summary to the fight selected in FightGrid. Choosing fight 4 while m_fightid
        /// is 3 removes the detail tabs and sets the filter "Fight = 4"; choosing 3 again changes
        /// nothing. Zero or several selected rows set -1 and always refilter.
        /// </summary>
        private void RefilterFight()
        {
            bool bRefilter = true;
            if (FightGrid.SelectedRows.Count == 1)
            {
                DataGridViewRow r = FightGrid.SelectedRows[0];
                int newfightid = Convert.ToInt32(r.Cells["Id"].Value);
                bRefilter = (newfightid != m_fightid);
                m_fightid = newfightid;
            }
            else
                m_fightid = -1;

            if (bRefilter)
            {
                // Layout is suspended while tabs are removed and columns rebuilt, then resumed
                // once at the end.
                TabSet.SuspendLayout();

                // remove old details tabs when we refilter
                foreach (TabPage tp in new System.Collections.ArrayList(TabSet.TabPages))
                {
                    if (tp.Name != "SummaryTab")
                        TabSet.TabPages.Remove(tp);
                }

                m_parsegridview.RowFilter = string.Format("Fight = {0}", m_fightid);

                // refiltering rebuilds the columns so quickly remove the ones we don't need
                foreach (string hcol in m_hiddencols)
                {
                    if (ParseGrid.Columns.Contains(hcol))
                        ParseGrid.Columns[hcol].Visible = false;
                }

                TabSet.ResumeLayout();
            }
        }

        private void MonitorTimer_Tick(object sender, EventArgs e)
        {
            // OnProgress's DoEvents could run this tick again inside RunParser, so the timer is
            // stopped until RunParser restarts it at the end.
            MonitorTimer.Enabled = false;
            RunParser();
        }

        /// <summary>
        /// Fills the dialog from the current settings; only OK copies them back and saves them to
        /// the registry.
        /// </summary>
        private void Options_Click(object sender, EventArgs e)
        {
            OptionsForm of = new OptionsForm();
            of.InterFight.Value = m_interfight;
            of.MonitorTime.Value = MonitorTimer.Interval;
            of.DPSSmooth.Value = m_dpssmooth;
            of.UseAbilities.Checked = m_useabilities;
            of.DPSMethod.SelectedIndex = m_groupdps ? 1 : 0;
            of.CharName.Text = m_charname;
            DialogResult dr = of.ShowDialog();
            if (dr == DialogResult.OK)
            {
                m_interfight = Convert.ToInt32(of.InterFight.Value);
                m_dpssmooth = Convert.ToInt32(of.DPSSmooth.Value);
                m_useabilities = of.UseAbilities.Checked;
                m_groupdps = of.DPSMethod.SelectedIndex == 1;
                m_charname = of.CharName.Text;

                if (MonitorTimer.Enabled)
                {
                    MonitorTimer.Interval = Convert.ToInt32(of.MonitorTime.Value);
                    MonitorTimer.Start();
                }
                else
                {
                    MonitorTimer.Interval = Convert.ToInt32(of.MonitorTime.Value); 
                }

                // The parse settings take effect on the next DoParse_Click, since the Parser is
                // configured only there; the timer interval applies at once.
                RegistryKey regkey = Registry.CurrentUser.CreateSubKey(@"Software\Wrenfield\Parsemania");
                regkey.SetValue("InterFight", m_interfight);
                regkey.SetValue("MonitorTimer", MonitorTimer.Interval);
                regkey.SetValue("DPSSmooth", m_dpssmooth);
                regkey.SetValue("UseAbilities", m_useabilities);
                regkey.SetValue("GroupDPS", m_groupdps);
                regkey.SetValue("DefaultChar", m_charname);
            }
        }

        /// <summary>
        /// Picks which menu items fit the clicked column: totals get both plots, rates get only the
        /// over-time plot, other columns get neither. A click on a data row selects that row and
        /// stores its cell; a click on a rate header stores the header cell so every row can be
        /// plotted; any other header gets no menu.
        /// </summary>
        private void ParseGrid_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            // set the menu items shown to the ones that are valid
            DataGridView dgv = sender as DataGridView;
            string col = dgv.Columns[e.ColumnIndex].Name;
            e.ContextMenuStrip = contextMenuStrip1;

            bool bRate = false;
            switch (col)
            {
                case "DmgOut":
                case "DmgIn":
                case "HealsOut":
                case "HealsIn":
                case "WardTotal":
                    plotHistogramToolStripMenuItem.Visible = true;
                    plotoverTimeToolStripMenuItem.Visible = true;
                    break;
                case "DPSOut":
                case "DPSIn":
                case "HPSOut":
                case "HPSIn":
                case "WPS":
                    plotHistogramToolStripMenuItem.Visible = false;
                    plotoverTimeToolStripMenuItem.Visible = true;
                    bRate = true;
                    break;
                default:
                    plotHistogramToolStripMenuItem.Visible = false;
                    plotoverTimeToolStripMenuItem.Visible = false;
                    break;
            }

            if (e.RowIndex >= 0)
            {
                // clicked in a row so pass that through
                dgv.Rows[e.RowIndex].Selected = true;
                m_rtclickcell = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex];
                showDetailsToolStripMenuItem.Visible = true;
                // On header clicks viewLogToolStripMenuItem keeps whatever visibility it had
                // before; its handler ignores header cells.
                viewLogToolStripMenuItem.Visible = true;
            }
            else if (bRate)
            {
                // clicked on a header for a rate so set up to help users plot multiple rows
                m_rtclickcell = dgv.Columns[e.ColumnIndex].HeaderCell;
                showDetailsToolStripMenuItem.Visible = false;
            }
            else
            {
                // clicked on a non-rate column header, so hide the context menu
                e.ContextMenuStrip = null;
            }
        }

        private void ParseGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // Mono's DataGridView raises no CellContextMenuStripNeeded on a right click, so there
            // the press asks for the cell's or the header's menu itself, before Mono's header
            // click re-sorts the grid.
            DataGridView.HitTestInfo hit = ParseGrid.HitTest(e.X, e.Y);
            // The Mono.Runtime type exists only under Mono, so on other runtimes the grid's own
            // event does this and the method returns.
            if (e.Button != MouseButtons.Right || hit.ColumnIndex < 0 || Type.GetType("Mono.Runtime") == null)
                return;
            // Builds the same arguments the grid would raise, and shows whichever menu the handler
            // chose.
            DataGridViewCellContextMenuStripNeededEventArgs args = new DataGridViewCellContextMenuStripNeededEventArgs(hit.ColumnIndex, hit.RowIndex);
            ParseGrid_CellContextMenuStripNeeded(ParseGrid, args);
            if (args.ContextMenuStrip != null)
                args.ContextMenuStrip.Show(ParseGrid, e.Location);
        }

        private void showDetailsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The right-click handler has already selected the clicked row.
            ShowDetailsTab(ParseGrid.SelectedRows[0]);
        }

        private void plotoverTimeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // A header cell means the right-click was on a rate header, so every summary row's
            // cell in that column is plotted into the shared window.
            if (m_rtclickcell.RowIndex >= 0)
                PlotOverTime(m_rtclickcell);
            else
            {
                foreach (DataGridViewRow r in ParseGrid.Rows)
                    PlotOverTime(r.Cells[m_rtclickcell.ColumnIndex]);
            }
        }

        /// <summary>
        /// Maps a summary column to the parser table holding its events: hits, heals, wards or
        /// misses; any other column uses the parser's HitMiss table.
        /// </summary>
        private DataTable GetColumnTable(DataGridViewCell cell)
        {
            string col = ParseGrid.Columns[cell.ColumnIndex].Name;
            switch(col)
            {
                case "DmgOut":
                case "DmgIn":
                case "DPSOut":
                case "DPSIn":
                case "HitsOut":
                case "HitsIn":
                    return m_parser.Results.Hit;
                case "HealsOut":
                case "HealsIn":
                case "HPSOut":
                case "HPSIn":
                    return m_parser.Results.Heal;
                case "WardTotal":
                case "WPS":
                    return m_parser.Results.Ward;
                case "MissesIn":
                case "MissesOut":
                    return m_parser.Results.Miss;
                default:
                    return m_parser.HitMiss;
            }
        }

        /// <summary>
        /// Builds a DataView filter for the row's actor between its Start and Stop times, both
        /// inclusive. Outgoing columns match Source, incoming ones match Target, and others match
        /// either. Parser.EscSql escapes the actor name because it sits inside quotes, e.g. "When
        /// &gt;= 'S' and When &lt;= 'E' and Source = 'X'".
        /// </summary>
        private string GetColumnFilter(DataGridViewCell cell)
        {
            DataGridViewRow row = ParseGrid.Rows[cell.RowIndex];
            string col = ParseGrid.Columns[cell.ColumnIndex].Name;
            switch (col)
            {
                case "DmgOut":
                case "DPSOut":
                case "HealsOut":
                case "HPSOut":
                case "WardTotal":
                case "WPS":
                case "MissesOut":
                case "HitsOut":
                case "SwingsOut":
                case "HitPercentOut":
                case "MaxHit":
                case "MinHit":
                case "AvgHit":
                    return string.Format("When >= '{0}' and When <= '{1}' and Source = '{2}'", row.Cells["Start"].Value, row.Cells["Stop"].Value, Parser.EscSql(row.Cells["Actor"].Value));
                case "DmgIn":
                case "DPSIn":
                case "HealsIn":
                case "HPSIn":
                case "MissesIn":
                case "HitsIn":
                case "SwingsIn":
                case "HitPercentIn":
                    return string.Format("When >= '{0}' and When <= '{1}' and Target = '{2}'", row.Cells["Start"].Value, row.Cells["Stop"].Value, Parser.EscSql(row.Cells["Actor"].Value));
                default:
                    return string.Format("When >= '{0}' and When <= '{1}' and (Source = '{2}' or Target = '{2}')", row.Cells["Start"].Value, row.Cells["Stop"].Value, Parser.EscSql(row.Cells["Actor"].Value));
            }
        }

        /// <summary>
        /// Total columns plot each matching event's Damage at its time as points; rate columns plot
        /// a smoothed per-second line over the fight. Other columns plot nothing.
        /// </summary>
        private void PlotOverTime(DataGridViewCell cell)
        {
            DataGridViewRow row = ParseGrid.Rows[cell.RowIndex];
            string col = ParseGrid.Columns[cell.ColumnIndex].Name;

            // make a window of hits over time for the dealer on the given fight
            DataView dv = new DataView();
            string t = string.Format("{0} - {1}", row.Cells["Actor"].Value, col);
            switch (col)
            {
                case "DmgOut":
                case "DmgIn":
                case "HealsOut":
                case "HealsIn":
                case "WardTotal":
                    dv.Table = GetColumnTable(cell);
                    dv.RowFilter = GetColumnFilter(cell);
                    ShowPointPlot(t, dv, "When", "Damage");
                    break;
                case "DPSOut":
                case "DPSIn":
                case "HPSOut":
                case "HPSIn":
                case "WPS":
                    dv.Table = GetColumnTable(cell);
                    dv.RowFilter = GetColumnFilter(cell);
                    ShowDPSPlot(t, dv, "Damage", Convert.ToDateTime(row.Cells["Start"].Value), Convert.ToDateTime(row.Cells["Stop"].Value));
                    return;
            }
        }

        private void plotHistogramToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_rtclickcell.RowIndex >= 0)
                PlotHistogram(m_rtclickcell);
            else
            {
                foreach (DataGridViewRow r in ParseGrid.Rows)
                    PlotHistogram(r.Cells[m_rtclickcell.ColumnIndex]);
            }
        }

        /// <summary>
        /// Splits 1..max(Damage) into 100 integer bins and plots each bin's event count at its
        /// centre. With a maximum of 250, bin 1 is 1–2 (centre 1) and bin 2 is 3–5 (centre 4). With
        /// a maximum of 50, bin 1 has hi 0 &lt; lo 1 and is skipped. Damage of 0 or less is never
        /// counted.
        /// </summary>
        private void PlotHistogram(DataGridViewCell cell)
        {
            DataGridViewRow row = ParseGrid.Rows[cell.RowIndex];
            string col = ParseGrid.Columns[cell.ColumnIndex].Name;

            DataTable dt = new DataTable();
            DataColumn[] pk = { dt.Columns.Add("Damage", typeof(int)) };
            dt.PrimaryKey = pk;
            dt.Columns.Add("Count", typeof(int));

            // hardcode histogram to 100 bins
            DataTable src = GetColumnTable(cell);
            string filter = GetColumnFilter(cell);
            // An actor with no rows here has no maximum, and gets an empty plot.
            object max = src.Compute("max(Damage)", filter);
            int maxdmg = max == DBNull.Value ? 0 : Convert.ToInt32(max);
            for (int b = 1; b <= 100; ++b)
            {
                // Each lo is the previous bin's hi plus one, so kept bins are disjoint and their
                // centres differ, which the Damage primary key needs.
                int lo = (maxdmg * (b - 1) / 100) + 1;
                int hi = (maxdmg * b / 100);
                if (hi < lo)
                    continue;
                int cnt = Convert.ToInt32(src.Compute("count(Source)", string.Format("{0} and Damage >= {1} and Damage <= {2}", filter, lo, hi)));
                dt.Rows.Add((lo + hi)/2, cnt);
            }

            ShowBarPlot(string.Format("{0} - {1}", row.Cells["Actor"].Value, col), dt, "Damage", "Count");
        }

        private void viewLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Header cells are ignored; the log can only be shown for one row.
            if (m_rtclickcell.RowIndex >= 0)
                ShowLog(m_rtclickcell);
        }

        private void ShowLog(DataGridViewCell cell)
        {
            DataGridViewRow row = ParseGrid.Rows[cell.RowIndex];
            string col = ParseGrid.Columns[cell.ColumnIndex].Name;
            string t = string.Format("{0} - {1}", row.Cells["Actor"].Value, col);
            DataView dv = new DataView();
            dv.Table = GetColumnTable(cell);
            dv.RowFilter = GetColumnFilter(cell);
            ShowLogWindow(t, dv);
        }

        /// <summary>
        /// Builds one value per second from start to stop inclusive, averaging the summed Damage
        /// over a window of m_dpssmooth seconds centred on that second and clipped to the fight.
        /// With a window of 15 at start+2s, the window runs from start to start+9.5s, so the sum is
        /// divided by 9.5. The lower bound is inclusive and the upper bound exclusive.
        /// </summary>
        private void ShowDPSPlot(string title, DataView dv, string colname, DateTime start, DateTime stop)
        {
            // create dps table for duration of fight
            DataTable dt = new DataTable();
            DataColumn[] pk = { dt.Columns.Add("When", typeof(DateTime)) };
            dt.PrimaryKey = pk;
            dt.Columns.Add("DPS", typeof(double));

            for (DateTime t = start; t <= stop; t = t.AddSeconds(1))
            {
                DateTime tlo = t.AddSeconds(-0.5*m_dpssmooth);
                if (tlo < start) tlo = start;
                DateTime thi = t.AddSeconds(0.5*m_dpssmooth);
                if (thi > stop) thi = stop;
                string range = string.Format("{0} and when >= '{1}' and when < '{2}'", dv.RowFilter, tlo, thi);
                object d = dv.Table.Compute("sum(Damage)", range);
                double v = 0;
                if (d != System.DBNull.Value)
                    v = Convert.ToDouble(d);
                TimeSpan dur = thi-tlo;
                v = v / dur.TotalSeconds;
                dt.Rows.Add(t, v);
            }

            ShowLinePlot(title, dt, "When", "DPS");
        }

        private void ShowLinePlot(string title, object dv, string x, string y)
        {
            // The window is reused while open, so several series overlay in it; a closed window is
            // replaced by a new one.
            if (m_lineplotform == null || m_lineplotform.IsDisposed)
            {
                m_lineplotform = new PlotForm();
                m_lineplotform.Text = "Fight stats over time";
                m_lineplotform.Show(this.Owner);
            }

            m_lineplotform.AddLineData(title, dv, x, y);
        }

        private void ShowPointPlot(string title, object dv, string x, string y)
        {
            if (m_lineplotform == null || m_lineplotform.IsDisposed)
            {
                m_lineplotform = new PlotForm();
                m_lineplotform.Text = "Fight stats over time";
                m_lineplotform.Show(this.Owner);
            }

            m_lineplotform.AddPointData(title, dv, x, y);
        }

        private void ShowBarPlot(string title, object dv, string x, string y)
        {
            // Each histogram gets its own new window.
            PlotForm f = new PlotForm();
            f.Text = title;
            f.Show(this.Owner);
            f.AddBarData(dv, x, y);
        }

        /// <summary>
        /// Shows the raw log text behind each filtered row by seeking to its FilePos and reading
        /// FileChars bytes as ASCII. When the table has Damage, rows above the mean plus two
        /// standard deviations are coloured dark red: with a mean of 100 and a deviation of 20, a
        /// hit of 141 is red. int.MaxValue means no threshold.
        /// </summary>
        private void ShowLogWindow(string title, DataView dv)
        {
            // just hardcode a text window for now
            int avgdmg = int.MaxValue;
            if (dv.Table.Columns.Contains("Damage"))
            {
                object au = dv.Table.Compute("avg(Damage)", dv.RowFilter);
                object sd = dv.Table.Compute("stdev(Damage)", dv.RowFilter);
                if (au != System.DBNull.Value && sd != System.DBNull.Value)
                    avgdmg = (int)(Convert.ToDouble(au) + 2.0 * Convert.ToDouble(sd));
            }
            LogViewer v = new LogViewer();
            v.Text = title;
            StringBuilder sb = new StringBuilder();
            // The file named in LogFile now is reopened with shared access, so this works while
            // the monitor stream is open.
            System.IO.Stream s = System.IO.File.Open(LogFile.Text, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            foreach (DataRowView dr in dv)
            {
                long fpos = (long)dr["FilePos"];
                int fchars = (int)dr["FileChars"];
                s.Seek(fpos, System.IO.SeekOrigin.Begin);
                byte[] buf = new byte[fchars];
                s.Read(buf, 0, fchars);
                if (avgdmg != int.MaxValue)
                {
                    int dmg = (int)dr["Damage"];
                    if (dmg > avgdmg)
                    {
                        // it's a crit so colour it red
                        v.LogText.AppendText(sb.ToString());
                        sb.Length = 0;
                        Color c = v.LogText.SelectionColor;
                        v.LogText.SelectionColor = Color.DarkRed;
                        sb.AppendLine(Encoding.ASCII.GetString(buf));
                        v.LogText.AppendText(sb.ToString());
                        sb.Length = 0;
                        v.LogText.SelectionColor = c;
                        continue;
                    }
                }

                sb.AppendLine(Encoding.ASCII.GetString(buf));
            }
            s.Close();

            v.LogText.AppendText(sb.ToString());
            // Moves the caret back to the start of the text.
            v.LogText.SelectionStart = 0;

            v.Show(this.Owner);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            About a = new About();
            a.ShowDialog(this);
        }

        /// <summary>
        /// Opens the column picker for the summary grid (tab 0) or for the detail grid on the
        /// selected tab. Actor, Dirty and Fight are always kept hidden. If the dialog asks for a
        /// reload, the saved hidden-column lists are read back; they take effect the next time
        /// grids are bound or refiltered.
        /// </summary>
        private void columnsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ColumnSelect csform = new ColumnSelect();

            if (TabSet.SelectedIndex == 0)
            {
                csform.Grid = ParseGrid;
            }
            else
            {
                // tab name is actor
                csform.Grid = TabSet.SelectedTab.Controls.Find(TabSet.SelectedTab.Name + " Grid", false)[0] as DataGridView;
                csform.ForceHidden.Add("Actor");
            }
            csform.ForceHidden.Add("Dirty");
            csform.ForceHidden.Add("Fight");
            csform.ShowDialog();
            if (csform.ReloadDefaults)
            {
                // read back the defaults from the registry we wrote to in the dialog
                RegistryKey regkey = Registry.CurrentUser.CreateSubKey(@"Software\Wrenfield\Parsemania");
                string[] cols = (string[])regkey.GetValue("HiddenCols");
                m_hiddencols = new List<string>();
                if (cols != null)
                    m_hiddencols.AddRange(cols);

                cols = (string[])regkey.GetValue("HiddenDetailsCols");
                m_hiddendetailscols = new List<string>();
                if (cols != null)
                    m_hiddendetailscols.AddRange(cols);
            }
        }

        private void OnExport(object sender, EventArgs e)
        {
            // find the exporter this menu item represents
            string k = (sender as ToolStripMenuItem).Name;
            // The menu item's Name is the plugin key set in the constructor.
            IExporter ex = m_exporters[k];
            ExportFileDialog.Filter = ex.Extension;
            DialogResult r = ExportFileDialog.ShowDialog();
            if (r != System.Windows.Forms.DialogResult.OK)
                return;

            // FileMode.Create overwrites a file that already exists.
            System.IO.Stream s = new System.IO.FileStream(ExportFileDialog.FileName, System.IO.FileMode.Create);
            ex.Export(s);
            s.Close();
        }

        private void exportToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            // Only the constructor adds items to this drop-down, each named after a plugin, so
            // every lookup finds one; each item is enabled by its plugin's CanExport when the menu
            // opens.
            foreach (ToolStripItem i in exportToolStripMenuItem.DropDownItems)
            {
                IExporter ex = m_exporters[i.Name];
                i.Enabled = ex.CanExport();
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            Application.DoEvents();
        }

        private void parsingStatsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reads stats from the Parser made by the last DoParse_Click.
            MessageBox.Show(m_parser.ParseStats);
        }
    }
}
