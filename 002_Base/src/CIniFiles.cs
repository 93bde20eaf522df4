using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Base
{
    /// <summary>
    /// Чтение и запись ini-файла (секции [Section], строки Key=Value)
    /// </summary>
    public class CIniFiles
    {
        private string m_strPath;
        private readonly List<KeyValuePair<string, List<string[]>>> m_Sections = new List<KeyValuePair<string, List<string[]>>>();
        private DateTime m_TimeRead = DateTime.MinValue;
        private long m_nLengthRead = -1;

        public CIniFiles(string strPath)
        {
            SetPathCIniFiles(strPath);
        }

        public void SetPathCIniFiles(string strPath)
        {
            m_strPath = strPath;
            m_nLengthRead = -1;
        }

        /// <summary>
        /// Значение ключа; нет файла, секции или ключа - strDefault
        /// </summary>
        public string ReadString(string strSection, string strKey, string strDefault)
        {
            Load();
            string[] item = Find(strSection, strKey, false);
            return item == null ? strDefault : item[1];
        }

        public void WriteString(string strSection, string strKey, string strValue)
        {
            Load();
            Find(strSection, strKey, true)[1] = strValue ?? string.Empty;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, List<string[]>> section in m_Sections)
            {
                text.Append('[').Append(section.Key).Append(']').AppendLine();
                foreach (string[] item in section.Value)
                {
                    text.Append(item[0]).Append('=').Append(item[1]).AppendLine();
                }
            }
            File.WriteAllText(m_strPath, text.ToString(), Encoding.UTF8);
            FileInfo info = new FileInfo(m_strPath);
            m_TimeRead = info.LastWriteTimeUtc;
            m_nLengthRead = info.Length;
        }

        private string[] Find(string strSection, string strKey, bool bCreate)
        {
            foreach (KeyValuePair<string, List<string[]>> section in m_Sections)
            {
                if (string.Equals(section.Key, strSection, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (string[] item in section.Value)
                    {
                        if (string.Equals(item[0], strKey, StringComparison.OrdinalIgnoreCase)) return item;
                    }
                    if (!bCreate) return null;
                    string[] itemNew = new string[] { strKey, string.Empty };
                    section.Value.Add(itemNew);
                    return itemNew;
                }
            }
            if (!bCreate) return null;
            List<string[]> items = new List<string[]>();
            m_Sections.Add(new KeyValuePair<string, List<string[]>>(strSection, items));
            items.Add(new string[] { strKey, string.Empty });
            return items[0];
        }

        /// <summary>
        /// Перечитать файл, если он изменился с последнего чтения
        /// </summary>
        private void Load()
        {
            FileInfo info = new FileInfo(m_strPath);
            if (!info.Exists)
            {
                m_Sections.Clear();
                m_nLengthRead = -1;
                return;
            }
            if (info.LastWriteTimeUtc == m_TimeRead && info.Length == m_nLengthRead) return;
            m_Sections.Clear();
            List<string[]> items = null;
            foreach (string strLine in File.ReadAllLines(m_strPath, Encoding.UTF8))
            {
                string str = strLine.Trim();
                if (str.StartsWith("[") && str.EndsWith("]"))
                {
                    items = new List<string[]>();
                    m_Sections.Add(new KeyValuePair<string, List<string[]>>(str.Substring(1, str.Length - 2).Trim(), items));
                }
                else if (items != null && str.IndexOf('=') > 0 && !str.StartsWith(";"))
                {
                    int nIndex = str.IndexOf('=');
                    items.Add(new string[] { str.Substring(0, nIndex).Trim(), str.Substring(nIndex + 1).Trim() });
                }
            }
            m_TimeRead = info.LastWriteTimeUtc;
            m_nLengthRead = info.Length;
        }
    }
}
