/*
 * Reads lines from a byte stream in 16 KB blocks, mapping each byte directly to one char, and
 * tracks the byte offset of the next unread byte. ReadLine, Peek and Read share one buffer and
 * refill it through GetNextBlock once it is used up.
 */
using System.Text;
using System.IO;
using System;

namespace parsemania {
  // A TextReader that reads lines via Stream.Read() rather than character by character.
  internal class LogReader : System.IO.TextReader {
    private const int BUFFSIZE = 16384;
    private Stream m_basestream;
    private long m_buffbase;
    private byte[] m_buffer;
    private int m_buffpos;
    private int m_buffmax;
    private char[] m_cbuf;
    private StringBuilder m_sb;

    public LogReader(Stream basestream) {
      m_basestream = basestream;
      m_buffbase = 0;
      m_buffpos = 0;
      m_buffmax = 0;
      m_buffer = new byte[BUFFSIZE];
      m_cbuf = new char[BUFFSIZE];
      m_sb = new StringBuilder(BUFFSIZE);
    }

    public override int Peek() {
      if (m_buffpos >= m_buffmax && !GetNextBlock())
        return -1;
      return m_buffer[m_buffpos];
    }

    public override int Read() {
      if (m_buffpos >= m_buffmax && !GetNextBlock())
        return -1;
      int c = m_buffer[m_buffpos];
      m_buffpos++;
      return c;
    }

    public override string ReadLine() {
      m_sb.Length = 0;

      do {
        for (int i = m_buffpos; i < m_buffmax; ++i) {
          char ch = (char)m_buffer[i];
          if (ch == '\r' || ch == '\n') {
            int numLast = i - m_buffpos;
            m_buffpos = i + 1;
            // The byte after a \r or \n is also consumed if it is the other terminator, so "\r\n"
            // and "\n\r" end one line while "\n\n" yields an empty line.
            int ch2 = Peek();
            if (ch2 == '\r' || ch2 == '\n')
              if (ch2 != ch)
                this.Read();
            // When the whole line lay in the current block, the string is built straight from the
            // char buffer, skipping the StringBuilder.
            if (m_sb.Length == 0)
              return new string(m_cbuf, 0, numLast);
            m_sb.Append(m_cbuf, 0, numLast);
            return m_sb.ToString();
          } else
            m_cbuf[i - m_buffpos] = ch;
        }

        m_sb.Append(m_cbuf, 0, m_buffmax - m_buffpos);
        m_buffpos = m_buffmax;
      } while (GetNextBlock());

      // At end of stream null is returned only when no text is pending, so a last line without a
      // terminator is still returned.
      if (m_sb.Length == 0)
        return null;
      return m_sb.ToString();
    }

    public long Position {
      get {
        // Example: after a full 16384-byte block plus 10 more bytes are read, m_buffbase is 16384
        // and m_buffpos 10, giving 16394.
        return m_buffbase + m_buffpos;
      }
    }

    private bool GetNextBlock() {
      if (m_buffpos < m_buffmax)
        Array.Copy(m_buffer, m_buffpos, m_buffer, 0, m_buffmax - m_buffpos);
      // Callers reach this only when m_buffpos equals m_buffmax, so the base advances by exactly
      // the bytes consumed and m_buffmax drops to zero.
      m_buffbase += m_buffmax;
      m_buffmax -= m_buffpos;
      m_buffpos = 0;
      int numRead = m_basestream.Read(m_buffer, m_buffmax, BUFFSIZE - m_buffmax);
      if (numRead == 0)
        return false;
      m_buffmax += numRead;
      return true;
    }
  }

}
