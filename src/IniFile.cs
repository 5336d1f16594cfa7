using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LanguageTool
{
    /// <summary>
    /// Reads and writes one INI text file: "[Section]" lines, each followed by "Key=Value" lines.
    /// The whole text is kept in memory as lines; edits change only that copy until UpdateFile.
    /// Section and key names match ignoring case, as in Windows INI files.
    /// </summary>
    public class IniFile
    {
        private FileStream m_Stream = null;
        private List<string> m_Lines = new List<string>();

        /// <summary>
        /// Opens strFile, creating it when it is missing, and holds it open until CloseFile.
        /// The text is read in the encoding its byte-order mark names, UTF-8 where it has none.
        /// </summary>
        public IniFile(string strFile)
        {
            m_Stream = new FileStream(strFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            using (StreamReader reader = new StreamReader(m_Stream, new UTF8Encoding(false), true, 4096, true))
                WriteText(reader.ReadToEnd());
        }

        /// <summary>
        /// Returns the value of key in section, "" when either is absent.
        /// </summary>
        public string ReadString(string section, string key)
        {
            int line = FindKey(section, key);
            if (line < 0)
                return "";
            return m_Lines[line].Substring(m_Lines[line].IndexOf('=') + 1);
        }

        /// <summary>
        /// Returns the value of key in section as a number, 0 when it is absent or not a number.
        /// </summary>
        public int ReadInteger(string section, string key)
        {
            int value;
            if (!int.TryParse(ReadString(section, key).Trim(), out value))
                return 0;
            return value;
        }

        /// <summary>
        /// Replaces the value of key. A new key goes at the end of its section, a new section at
        /// the end of the text.
        /// </summary>
        public void WriteString(string section, string key, string value)
        {
            int line = FindKey(section, key);
            if (line >= 0)
            {
                m_Lines[line] = key + "=" + value;
                return;
            }
            int start = FindSection(section);
            if (start < 0)
            {
                m_Lines.Add("[" + section + "]");
                m_Lines.Add(key + "=" + value);
                return;
            }
            // The key follows the last line of the section that is not blank.
            int last = start;
            int end = SectionEnd(start);
            for (int i = start + 1; i < end; i++)
            {
                if (m_Lines[i].Trim() != "")
                    last = i;
            }
            m_Lines.Insert(last + 1, key + "=" + value);
        }

        public void WriteInteger(string section, string key, int value)
        {
            WriteString(section, key, value.ToString());
        }

        public bool IsSecExists(string section)
        {
            return FindSection(section) >= 0;
        }

        public bool IsKeyExists(string section, string key)
        {
            return FindKey(section, key) >= 0;
        }

        /// <summary>
        /// Adds section holding key=value right before beforeSection, or at the end of the text
        /// when beforeSection is "" or absent. An existing section only gets key=value written.
        /// </summary>
        public void InsertSection(string section, string key, string value, string beforeSection)
        {
            int before = FindSection(beforeSection);
            if (IsSecExists(section) || before < 0)
            {
                WriteString(section, key, value);
                return;
            }
            m_Lines.InsertRange(before, new string[] { "[" + section + "]", key + "=" + value });
        }

        /// <summary>
        /// Returns the whole text as it stands in memory, each line ended by "\r\n".
        /// </summary>
        public string GetText()
        {
            StringBuilder text = new StringBuilder();
            foreach (string line in m_Lines)
                text.Append(line).Append("\r\n");
            return text.ToString();
        }

        /// <summary>
        /// Replaces the whole text in memory.
        /// </summary>
        public void WriteText(string text)
        {
            m_Lines = new List<string>(text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None));
            if (m_Lines[m_Lines.Count - 1] == "")
                m_Lines.RemoveAt(m_Lines.Count - 1);
        }

        /// <summary>
        /// Writes the text over the file's old content as UTF-16 little-endian with its
        /// byte-order mark.
        /// </summary>
        public void UpdateFile()
        {
            byte[] bom = Encoding.Unicode.GetPreamble();
            byte[] bytes = Encoding.Unicode.GetBytes(GetText());
            m_Stream.SetLength(0);
            m_Stream.Write(bom, 0, bom.Length);
            m_Stream.Write(bytes, 0, bytes.Length);
            m_Stream.Flush();
        }

        /// <summary>
        /// Releases the file. It may be called again, and reads go on from memory afterwards.
        /// </summary>
        public void CloseFile()
        {
            if (m_Stream != null)
                m_Stream.Close();
            m_Stream = null;
        }

        /// <summary>
        /// Returns the line index of "[section]", -1 when it is absent.
        /// </summary>
        private int FindSection(string section)
        {
            for (int i = 0; i < m_Lines.Count; i++)
            {
                string line = m_Lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]") &&
                    string.Compare(line.Substring(1, line.Length - 2).Trim(), section, true) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the next section's line after start, or the line count.
        /// </summary>
        private int SectionEnd(int start)
        {
            int i = start + 1;
            while (i < m_Lines.Count && !m_Lines[i].TrimStart().StartsWith("["))
                i++;
            return i;
        }

        /// <summary>
        /// Returns the line index of key in section, -1 when either is absent.
        /// </summary>
        private int FindKey(string section, string key)
        {
            int start = FindSection(section);
            if (start < 0)
                return -1;
            int end = SectionEnd(start);
            for (int i = start + 1; i < end; i++)
            {
                int eq = m_Lines[i].IndexOf('=');
                if (eq > 0 && string.Compare(m_Lines[i].Substring(0, eq).Trim(), key, true) == 0)
                    return i;
            }
            return -1;
        }
    }
}
