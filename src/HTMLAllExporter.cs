/*
 * Writes the main form's result grids to a stream as one HTML page, with a heading and a table for
 * each tab page, in tab order. The form is handed in through SetParent, and Export reads its tab
 * set and grids through m_form, so SetParent must come first; CanExport is the gate for Export. In
 * the Summary table, the first cell of each row links to the heading of the tab whose name reduces
 * to the same word characters.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace parsemania
{
    public class HTMLAllExporter : IExporter
    {
        /// <summary>
        /// Stays null until SetParent runs, and CanExport reports false while it is null.
        /// </summary>
        private MainForm m_form;

        public HTMLAllExporter()
        {
            m_form = null;
        }

        public string Name
        {
            get
            {
                return "All as HTML";
            }
        }

        public string Extension
        {
            get
            {
                // Written in file-dialog filter form: a description, a pipe, then the pattern.
                return "HTML Files (*.html)|*.html";
            }
        }

        public Image Image
        {
            get
            {
                return null;
            }
        }

        public void SetParent(MainForm form)
        {
            m_form = form;
        }

        public bool Export(Stream output)
        {
            // This must run before the tab loop below, because the loop walks whatever tab pages
            // exist at that moment.
            m_form.ShowAllDetailsTabs();
            StreamWriter tw = new StreamWriter(output);

            // header
            tw.Write("<html><head><title>Parsemania Parse</title>" +
                "<style type=\"text/css\">" +
                " <!-- body {color:#ffffff; background-color: #000080;}" +
                " table {border:1px; border-collapse:collapse; border-style: solid;}" +
                " td {padding:3px; }" +
                " tr:hover {background-color:#2020e0;}" +
                " th {padding:3px; background-color: #004080;}" +
                " a {color:#ffffff;}" +
                " -->" +
                " </style></head><body>");
            
            // print everything in the tab
            foreach (TabPage tp in m_form.TabSet.TabPages)
            {
                string name = tp.Name;
                DataGridView grid;
                // The summary tab shows the form's ParseGrid. Every other tab must have a direct
                // child control named after the tab plus " Grid", because Find is told not to
                // search deeper.
                if (name == "SummaryTab")
                {
                    grid = m_form.ParseGrid;
                    name = "Summary";
                }
                else
                {
                    grid = tp.Controls.Find(name + " Grid",false)[0] as DataGridView;
                }
                // Removing non-word characters gives an anchor that the Summary rows below rebuild
                // from cell text. For example, a tab named "Big Rat" gets the anchor BigRat and
                // the heading Big&nbsp;Rat.
                string anchor = Regex.Replace(name, @"\W", "");
                string title = Regex.Replace(name, " ", "&nbsp;");
                title = Regex.Replace(title, "<", "&lt;");
                title = Regex.Replace(title, ">", "&gt;");

                tw.Write("<h2><a name='" + anchor + "'>" + title + "</a></h2><table><tr>");
                foreach (DataGridViewColumn dc in grid.Columns)
                {
                    if (dc.Visible)
                    {
                        // Hidden columns are skipped here and hidden cells are skipped below, so
                        // headers and data stay aligned.
                        tw.Write("<th>{0}</th>", dc.HeaderText);
                    }
                }
                tw.Write("</tr>");

                foreach (DataGridViewRow dr in grid.Rows)
                {
                    tw.Write("<tr>");
                    bool first = true;
                    foreach (DataGridViewCell dc in dr.Cells)
                    {
                        if (dc.Visible)
                        {
                            string s = dc.FormattedValue.ToString();
                            anchor = Regex.Replace(s, @"\W", "");
                            title = Regex.Replace(s, " ", "&nbsp;");
                            title = Regex.Replace(title, "<", "&lt;");
                            title = Regex.Replace(title, ">", "&gt;");
                            // The first visible cell of a row becomes a row header. On the Summary
                            // table it links to the tab heading whose anchor is built the same way
                            // from the same text.
                            if (first)
                            {
                                if (name == "Summary")
                                {
                                    tw.Write("<th><a href='#{0}'>{1}</a></th>", anchor, title);
                                }
                                else
                                {
                                    tw.Write("<th>{0}</th>", title);
                                }
                                first = false;
                            }
                            else
                            {
                                tw.Write("<td>{0}</td>", title);
                            }
                        }
                    }
                    tw.Write("</tr>");
                }
                tw.Write("</table><br /><br />");
            }

            tw.Write("</body></html>");
            // The writer is flushed but not disposed, because disposing it would also close the
            // caller's stream.
            tw.Flush();
            return true;
        }

        public bool CanExport()
        {
            // Export is offered only once the form has a parser and a FightId other than -1.
            return ((m_form != null) && (m_form.Parser != null) && (m_form.FightId != -1));
        }
    }
}
