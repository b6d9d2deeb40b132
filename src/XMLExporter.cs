/*
 * Writes the parser's whole Results set to the stream as indented XML without an inline schema,
 * once SetParent has supplied the form.
 */
using System.Data;
using System.Drawing;
using System.IO;
using System.Xml;

namespace parsemania {
  // Export the full results in XML format.
  public class XMLExporter : IExporter {
    private MainForm m_form;

    public XMLExporter() {
      m_form = null;
    }

    public string Name {
      get { return "XML"; }
    }

    public string Extension {
      get { return "XML files (*.xml)|*.xml"; }
    }

    public Image Image {
      get { return null; }
    }

    public void SetParent(MainForm form) {
      m_form = form;
    }

    public bool Export(Stream output) {
      // A null encoding makes XmlTextWriter write UTF-8 and leave the encoding attribute out of
      // the declaration.
      XmlTextWriter writer = new XmlTextWriter(output, null);
      writer.Formatting = Formatting.Indented;
      writer.WriteStartDocument();

      m_form.Parser.Results.WriteXml(writer, XmlWriteMode.IgnoreSchema);

      writer.WriteEndDocument();
      // The writer is never closed, so the caller's stream stays open.
      writer.Flush();
      return true;
    }

    public bool CanExport() {
      return m_form != null && m_form.Parser != null;
    }
  }
}
