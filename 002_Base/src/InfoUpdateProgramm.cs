/*
 * Holds a program version string and a list of update file paths. It tells whether the stored
 * version is newer than a given one by walking both dotted strings field by field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Base
{
    public class InfoUpdateProgramm
    {
        public void SetVer(string Ver)
        {
            this.m_strVer = Ver;
        }
        /// <summary>
        /// Each piece before a semicolon is trimmed and appended to FileUpdate, and the text after
        /// the last semicolon stays in m_strPath untrimmed. For example, "a.bin; b.bin;c" adds
        /// "a.bin" and "b.bin" and leaves "c". FileUpdate is not cleared here, so repeated calls
        /// add up.
        /// </summary>
        public void SetPath(string Path)
        {
            this.m_strPath = Path;
            while (true)
            {
                int nfindComa = this.m_strPath.IndexOf(";");
                if (nfindComa == -1)
                {
                    break;
                }
                string strTmp = this.m_strPath.Substring(0, nfindComa).Trim();
                this.m_strPath = this.m_strPath.Remove(0, nfindComa + 1);
                this.FileUpdate.Add(strTmp);
            }
        }
        public string GetVer()
        {
            return this.m_strVer;
        }
        public string GetPath()
        {
            return this.m_strPath;
        }
        /// <summary>
        /// Returns true when the installed version (m_strVer) is newer than strVer, comparing
        /// dot-separated parts as numbers; a missing part counts as 0. It returns false when either
        /// string is empty or the versions are equal.
        /// </summary>
        public bool CompareVer(string strVer,  TypeProgramm Typ = TypeProgramm.m_User)
        {
            string str1, str2, strCheckProgram, strIinstallProgram;
            bool flUpdate = false;
            //[RSH
            strCheckProgram = strVer;
            //[LSH
            strIinstallProgram = this.m_strVer; ;
            if ((String.IsNullOrEmpty(strIinstallProgram)) || (String.IsNullOrEmpty(strCheckProgram)))
            {
                return flUpdate;
            }

            do
            {
                // Each pass takes the text up to the next dot, or all of the rest, and cuts it off
                // along with that dot. For example, stored "2.10" against "2.9" matches on 2, then
                // 9 < 10 sets true.
                str1 = strCheckProgram.Length == 0 ? "0" : strCheckProgram.Substring(0, (strCheckProgram.IndexOf(".") != -1 ? strCheckProgram.IndexOf(".") : strCheckProgram.Length));
                strCheckProgram = strCheckProgram.Remove(0, (strCheckProgram.IndexOf(".") != -1 ? strCheckProgram.IndexOf(".") + 1 : strCheckProgram.Length));
                str2 = strIinstallProgram.Length == 0 ? "0" : strIinstallProgram.Substring(0, (strIinstallProgram.IndexOf(".") != -1 ? strIinstallProgram.IndexOf(".") : strIinstallProgram.Length));
                strIinstallProgram = strIinstallProgram.Remove(0, (strIinstallProgram.IndexOf(".") != -1 ? strIinstallProgram.IndexOf(".") + 1 : strIinstallProgram.Length));
                // Fields equal as trimmed text skip conversion. Differing text that converts to
                // the same number, such as "07" and "7", also moves on to the next field.
                if (str1.Trim() != str2.Trim())
                {
                    if (Convert.ToInt32(str1) < Convert.ToInt32(str2))
                    {
                        flUpdate = true;
                        break;
                    }
                    else if (Convert.ToInt32(str1) > Convert.ToInt32(str2))
                    {
                        flUpdate = false;
                        break;
                    }
                }
            } while (!((String.IsNullOrEmpty(strIinstallProgram)) && (String.IsNullOrEmpty(strCheckProgram))));
            return (flUpdate);
        }
        public List<string> FileUpdate = new List<string>();
        private string m_strPath;
        /// <summary>
        /// Public, and also written by SetVer; CompareVer reads it as the stored version.
        /// </summary>
        public string m_strVer;
    }
}
