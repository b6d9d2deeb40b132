/*
 * Exports the main form's parse grid as one HTML table with inline styles. SetParent must supply
 * the form before Export runs. CanExport reports whether a form, a parser and a FightId other than
 * -1 are all present. Export writes a header row from the visible columns' header texts, then one
 * row per grid row: the first visible cell becomes a th and the rest become td cells, with spaces
 * and angle brackets escaped.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace parsemania {
    public class HTMLExporter : IExporter {

        /// <summary>
        /// Null until SetParent is called; Export reads ParseGrid through it.
        /// </summary>
        private MainForm m_form;

        public HTMLExporter() {
            m_form = null;
        }

        public string Name {
            get { return "Fight as HTML"; }
        }

        public string Extension {
            // Uses the file dialog filter format, description then "|" then pattern.
            get { return "HTML Files (*.html)|*.html"; }
        }

        public Image Image {
            get { return null; }
        }

        public void SetParent(MainForm form) {
            m_form = form;
        }

        public bool Export(Stream output) {
            // The writer is never disposed, so the caller's stream stays open; only the Flush at
            // the end pushes the text out.
            StreamWriter w = new StreamWriter(output);
            w.Write("<html>" +
                "<head>" +
                   "<title>Parsemania Parse</title>" +
                   "<style type=\"text/css\"> " +
                   "<!-- " +
                   "body {color:#ffffff; background-color: #000080;} " +
                   "table {border:1px; border-collapse:collapse; border-style: solid;} " +
                   "td {padding:3px; } " +
                   "tr:hover {background-color:#2020e0;} " +
                   "th {padding:3px; background-color: #004080;} " +
                   "--> " +
                   "</style>" +
                "</head>" +
                "<body>" +
                "<table>" +
                "<tr>");
            // Only visible columns get header cells, matching the cell.Visible test below, so
            // headers line up with data.
            foreach(DataGridViewColumn col in m_form.ParseGrid.Columns) {
                if(col.Visible)
                    w.Write("<th>{0}</th>",col.HeaderText);
            }
            w.Write("</tr>");
            foreach(DataGridViewRow row in m_form.ParseGrid.Rows) {
                w.Write("<tr>");
                // The first visible cell of each row is emitted as a th, labelling the row.
                bool header = true;
                foreach(DataGridViewCell cell in row.Cells) {
                    if(cell.Visible) {
					String theval = cell.FormattedValue.ToString();
                    // Spaces are replaced first, and "&nbsp;" contains no angle brackets, so the
                    // later replacements leave it alone. For example, "a <b>" becomes
                    // "a&nbsp;&lt;b&gt;".
                    theval = Regex.Replace(theval, " ", "&nbsp;");
					theval = Regex.Replace(theval, "<", "&lt;");
					theval = Regex.Replace(theval, ">", "&gt;");
                    if (header) {
                        w.Write("<th>{0}</th>",theval);
                        header = false;
                    } else {
                        w.Write("<td>{0}</td>",theval);
                    }
                    }
                }
                w.Write("</tr>");
            }
            w.Write("</table></body></html>");
            w.Flush();
            // Always reports success; any write failure surfaces as an exception instead.
            return true;
        }

        public bool CanExport() {
            return (m_form!=null && m_form.Parser!=null && m_form.FightId!=-1);
        }
   }
}
