/*
 * Keeps a parsed in-memory copy of each ini file in a static dictionary keyed by full path, so
 * every CIniFiles object on the same path shares its sections and keys. A read reparses the file
 * only if its write time or length has changed and no change of its own is pending. A write
 * updates the cached copy, marks it dirty and restarts a 300 ms one-shot timer that saves it. All
 * access to the dictionary and the documents, including the timer callback and the save at process
 * exit, locks m_Documents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Base
{
    /// <summary>
    /// Чтение и запись ini-файла (секции [Section], строки Key=Value).
    /// Содержимое файла общее для всех объектов одного пути; запись на диск - через 0,3 с после
    /// последнего изменения, при смене пути и при выходе из программы.
    /// </summary>
    public class CIniFiles
    {
        private class Document
        {
            /// <summary>
            /// The sections keep file order. Each item is a two-element array {key, value} whose
            /// value is replaced in place, so file order is preserved when the file is saved.
            /// </summary>
            public readonly List<KeyValuePair<string, List<string[]>>> Sections = new List<KeyValuePair<string, List<string[]>>>();
            public DateTime TimeRead = DateTime.MinValue;
            /// <summary>
            /// TimeRead and nLengthRead record the file state at the last read or save. -1 never
            /// matches a real length, so the first Load always parses the file.
            /// </summary>
            public long nLengthRead = -1;
            public bool bDirty;
            public Timer TimerSave;
        }

        private static readonly Dictionary<string, Document> m_Documents = new Dictionary<string, Document>();
        private string m_strPath;

        static CIniFiles()
        {
            // A timer save may not have fired before the process ends, so every dirty document is
            // flushed at exit.
            AppDomain.CurrentDomain.ProcessExit += delegate { SaveAll(); };
        }

        public CIniFiles(string strPath)
        {
            SetPathCIniFiles(strPath);
        }

        public void SetPathCIniFiles(string strPath)
        {
            // Pending changes for every path are written out at once, before this object moves to
            // the new path.
            SaveAll();
            m_strPath = Path.GetFullPath(strPath);
        }

        /// <summary>
        /// Значение ключа; нет файла, секции или ключа - strDefault
        /// </summary>
        public string ReadString(string strSection, string strKey, string strDefault)
        {
            lock (m_Documents)
            {
                // The lookup ignores the case of both section and key; if there are duplicates,
                // the first match wins.
                string[] item = Find(Load(), strSection, strKey, false);
                return item == null ? strDefault : item[1];
            }
        }

        public void WriteString(string strSection, string strKey, string strValue)
        {
            lock (m_Documents)
            {
                Document doc = Load();
                // A null value is stored as an empty string; Find creates the section and key if
                // they are missing.
                Find(doc, strSection, strKey, true)[1] = strValue ?? string.Empty;
                doc.bDirty = true;
                // The path is captured now, so a later SetPathCIniFiles does not redirect this
                // document's timer save.
                string strPath = m_strPath;
                if (doc.TimerSave == null)
                {
                    doc.TimerSave = new Timer(delegate { lock (m_Documents) { Save(strPath, doc); } });
                }
                // Change restarts the countdown, so a burst of writes less than 300 ms apart gives
                // a single save after the last one.
                doc.TimerSave.Change(300, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Записать на диск все изменённые файлы
        /// </summary>
        private static void SaveAll()
        {
            lock (m_Documents)
            {
                foreach (KeyValuePair<string, Document> doc in m_Documents)
                {
                    Save(doc.Key, doc.Value);
                }
            }
        }

        private static void Save(string strPath, Document doc)
        {
            // Documents with no unsaved changes are skipped, so SaveAll writes only the files that
            // changed.
            if (!doc.bDirty) return;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, List<string[]>> section in doc.Sections)
            {
                text.Append('[').Append(section.Key).Append(']').AppendLine();
                foreach (string[] item in section.Value)
                {
                    text.Append(item[0]).Append('=').Append(item[1]).AppendLine();
                }
            }
            // Only the parsed sections are written, so comments, blank lines and lines before the
            // first section in the original file are not kept.
            File.WriteAllText(strPath, text.ToString(), Encoding.UTF8);
            FileInfo info = new FileInfo(strPath);
            // The write time and length after saving are recorded, so the next Load does not
            // reparse the file it has just written.
            doc.TimeRead = info.LastWriteTimeUtc;
            doc.nLengthRead = info.Length;
            doc.bDirty = false;
        }

        private static string[] Find(Document doc, string strSection, string strKey, bool bCreate)
        {
            foreach (KeyValuePair<string, List<string[]>> section in doc.Sections)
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
            doc.Sections.Add(new KeyValuePair<string, List<string[]>>(strSection, items));
            items.Add(new string[] { strKey, string.Empty });
            return items[0];
        }

        /// <summary>
        /// Содержимое файла; перечитывается, если файл изменён извне
        /// </summary>
        private Document Load()
        {
            Document doc;
            if (!m_Documents.TryGetValue(m_strPath, out doc))
            {
                doc = new Document();
                m_Documents.Add(m_strPath, doc);
            }
            // A dirty document is not reread, so unsaved changes win over edits made to the file
            // from outside.
            if (doc.bDirty) return doc;
            FileInfo info = new FileInfo(m_strPath);
            if (!info.Exists)
            {
                // A missing file gives an empty document, and ReadString then returns the default
                // for every key.
                doc.Sections.Clear();
                doc.nLengthRead = -1;
                return doc;
            }
            if (info.LastWriteTimeUtc == doc.TimeRead && info.Length == doc.nLengthRead) return doc;
            doc.Sections.Clear();
            List<string[]> items = null;
            foreach (string strLine in File.ReadAllLines(m_strPath, Encoding.UTF8))
            {
                string str = strLine.Trim();
                // Lines before the first section are dropped because items is still null. Lines
                // starting with ';' are comments, and a key needs at least one character before
                // '='. For example, " Port = 5 " gives key "Port" and value "5".
                if (str.StartsWith("[") && str.EndsWith("]"))
                {
                    items = new List<string[]>();
                    doc.Sections.Add(new KeyValuePair<string, List<string[]>>(str.Substring(1, str.Length - 2).Trim(), items));
                }
                else if (items != null && str.IndexOf('=') > 0 && !str.StartsWith(";"))
                {
                    int nIndex = str.IndexOf('=');
                    items.Add(new string[] { str.Substring(0, nIndex).Trim(), str.Substring(nIndex + 1).Trim() });
                }
            }
            doc.TimeRead = info.LastWriteTimeUtc;
            doc.nLengthRead = info.Length;
            return doc;
        }
    }
}
