/*
 * Writes the data grid on the main form's selected tab as one HTML page, styled by an inline style
 * block. SetParent must supply the form first; Export then reads the tab name, visible columns and
 * formatted cell values as they stand at that moment.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace parsemania {
  // Export details to HTML. Formatting is set by style sheet, so can easily be
  // customized by hand.
  public class HTMLDetailExporter : IExporter {
    private MainForm m_form;

    public HTMLDetailExporter() {
      m_form = null;
    }

    public string Name {
      get { return "Details as HTML"; }
    }

    public string Extension {
      get { return "HTML Files (*.html)|*.html"; }
    }

    public Image Image {
      get { return null; }
    }

    public void SetParent(MainForm form) {
      m_form = form;
    }

    public bool Export(Stream output) {
      StreamWriter writer = new StreamWriter(output);
      // The grid is found by the tab's name plus " Grid" among the tab's direct children; Find
      // returns an array, so indexing [0] throws when no such control exists.
      string title = m_form.TabSet.SelectedTab.Name;
      DataGridView grid = m_form.TabSet.SelectedTab.Controls.Find(title + " Grid", false)[0] as DataGridView;
      writer.Write("<html><head><title>Parsemania: " + WebUtility.HtmlEncode(title) + "</title>" +
        "<style type=\"text/css\"> <!-- " +
        "body {color:#ffffff; background-color: #000080;} " +
        "table {border:1px; border-collapse:collapse; border-style: solid;} " +
        "td {padding:3px; } " +
        "tr:hover {background-color:#2020e0;} " +
        "th {padding:3px; background-color: #004080;} " +
        "--> </style></head><body><table><tr>");
      foreach (DataGridViewColumn column in grid.Columns) {
        if (column.Visible)
          writer.Write("<th>{0}</th>", column.HeaderText);
      }
      writer.Write("</tr>");

      foreach (DataGridViewRow row in grid.Rows) {
        writer.Write("<tr>");
        bool first = true;
        foreach (DataGridViewCell cell in row.Cells) {
          if (cell.Visible) {
            // Markup characters are escaped so the text shows as text, and spaces become &nbsp;
            // so a value never wraps.
            string formatted = Regex.Replace(WebUtility.HtmlEncode(cell.FormattedValue.ToString()), " ", "&nbsp;");
            // The first visible cell of each row becomes a th cell, so it takes the heading
            // background from the style block.
            if (first) {
              writer.Write("<th>{0}</th>", formatted);
              first = false;
            } else {
              writer.Write("<td>{0}</td>", formatted);
            }
          }
        }
        writer.Write("</tr>");
      }
      writer.Write("</table></body></html>");
      // The StreamWriter is never disposed, so the caller's stream stays open and Flush is what
      // pushes the buffered text into it.
      writer.Flush();
      return true;
    }

    public bool CanExport() {
      // Export needs a parser, a chosen fight (FightId not -1) and any tab other than the first.
      return m_form != null && m_form.Parser != null && m_form.FightId != -1 && m_form.TabSet.SelectedIndex != 0;
    }
  }
}
