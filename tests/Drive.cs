using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace parsemania.Tests {
    public delegate void FormAction(Form f);

    /// <summary>
    /// Drives the program's forms through their own fields and handlers, as a user's clicks would.
    /// </summary>
    static class Drive {
        private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>The day of the logs under tests/data; T0, their first stamp, is noon UTC.</summary>
        public static readonly DateTime LogDay = new DateTime(2026, 3, 10);
        public const int T0 = 1773144000;

        public static object Get(object o, string name) {
            FieldInfo f = o.GetType().GetField(name, ALL);
            if (f != null)
                return f.GetValue(o);
            return o.GetType().GetProperty(name, ALL).GetValue(o, null);
        }

        public static void Call(object o, string method, params object[] args) {
            o.GetType().GetMethod(method, ALL).Invoke(o, args);
        }

        /// <summary>Runs an event handler of the form as its control would.</summary>
        public static void Click(object o, string handler) {
            Call(o, handler, o, EventArgs.Empty);
        }

        /// <summary>A fresh copy of a log under tests/data, so a test may append to it.</summary>
        public static string CopyLog(string name) {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string src = Path.Combine(Path.GetDirectoryName(typeof(Drive).Assembly.Location), Path.Combine("..", Path.Combine("data", name)));
            string dst = Path.Combine(dir, name);
            File.Copy(src, dst, true);
            return dst;
        }

        public static void ClearSettings() {
            Registry.CurrentUser.CreateSubKey(@"Software\Wrenfield").DeleteSubKeyTree("Parsemania", false);
        }

        public static MainForm Open() {
            MainForm f = new MainForm();
            f.Show();
            while (!f.Visible || !f.ParseGrid.IsHandleCreated)
                Application.DoEvents();
            return f;
        }

        /// <summary>A window with default settings that has parsed a fresh copy of combat.log.</summary>
        public static MainForm OpenParsed() {
            ClearSettings();
            MainForm f = Open();
            Parse(f, CopyLog("combat.log"));
            return f;
        }

        public static void CloseAll() {
            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                f.Close();
        }

        /// <summary>Chooses the log and its day in the window, then presses Parse.</summary>
        public static void Parse(MainForm f, string log) {
            ((ComboBox)Get(f, "LogFile")).Text = log;
            ((DateTimePicker)Get(f, "StartTime")).Value = LogDay;
            ((DateTimePicker)Get(f, "EndTime")).Value = LogDay;
            Click(f, "DoParse_Click");
            Application.DoEvents();
        }

        /// <summary>Clicks the first fight in the fight list.</summary>
        public static void ShowFirstFight(MainForm f) {
            DataGridView fights = (DataGridView)Get(f, "FightGrid");
            fights.CurrentCell = fights.Rows[0].Cells["Name"];
            Application.DoEvents();
        }

        public static ParseResults.ActorSummaryRow Actor(MainForm f, int fight, string actor) {
            return (ParseResults.ActorSummaryRow)f.Parser.Results.ActorSummary.Select(
                string.Format("Fight = {0} and Actor = '{1}'", fight, actor))[0];
        }

        public static Form FindOpen(string typeName) {
            foreach (Form f in Application.OpenForms)
                if (f.GetType().Name == typeName)
                    return f;
            return null;
        }

        /// <summary>Acts on the next modal dialog of that type as soon as it shows.</summary>
        public static void OnDialog(string typeName, FormAction act) {
            Timer t = new Timer();
            t.Interval = 50;
            t.Tick += delegate {
                Form f = FindOpen(typeName);
                if (f != null && f.Visible) {
                    t.Stop();
                    t.Dispose();
                    act(f);
                }
            };
            t.Start();
        }

        /// <summary>A right click on a summary cell (row -1: the column's header), then a menu item.</summary>
        public static void RightClick(MainForm f, int row, string column, string item) {
            DataGridView grid = f.ParseGrid;
            grid.FirstDisplayedScrollingColumnIndex = grid.Columns[column].Index;
            Application.DoEvents();
            System.Drawing.Rectangle r = grid.GetCellDisplayRectangle(grid.Columns[column].Index, row, false);
            Call(f, "ParseGrid_MouseDown", grid, new MouseEventArgs(MouseButtons.Right, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
            ((ToolStripMenuItem)Get(f, item)).PerformClick();
            Application.DoEvents();
        }

        public static int RowOf(MainForm f, string actor) {
            foreach (DataGridViewRow r in f.ParseGrid.Rows)
                if (r.Cells["Actor"].Value.ToString() == actor)
                    return r.Index;
            throw new ArgumentException(actor);
        }
    }
}
