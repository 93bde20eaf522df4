/*
 * Appends text lines to a log file and parses a device data file into header fields and
 * length-prefixed hex records. Writing happens only for the developer program type or when the
 * developer flag is passed. The static folder prefix set by SetPathFile is shared by every
 * instance and is applied only by the three-argument constructor, so it must be set before that
 * constructor runs. ReadTextFile fills the shared InfoAboutDeviceFromFile fields from header lines
 * and then appends each record to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Base
{
    public class CReadWriteFile
    {
        private string m_strFile;
        bool m_bSetTypeDeveloper = false;
        static private string m_strPath;
        private StreamWriter write_text;
        private StreamReader read_text;
        TypeProgramm m_User;
        /// <summary>
        /// Returns early for non-developer users without the flag, leaving m_strFile null. The
        /// prefix is joined with no separator, so "Logs\" + "a.txt" gives "Logs\a.txt", while
        /// "Logs" would give "Logsa.txt".
        /// </summary>
        public CReadWriteFile(string strName, TypeProgramm User, Boolean bSetTypeDeveloper = false)
        {
            m_User = User;
            m_bSetTypeDeveloper = bSetTypeDeveloper;
            if (User != TypeProgramm.m_Developer &&  bSetTypeDeveloper == false)
            {
                return;
            }
            if(string.IsNullOrEmpty(m_strPath) == false && string.IsNullOrEmpty(strName) == false)
            {
                m_strFile = m_strPath + strName;
            }
            else
            {
                m_strFile = strName;
            }

        }
        /// <summary>
        /// Uses the given path as-is and ignores the static prefix.
        /// </summary>
        public CReadWriteFile(string strPathName)
        {
            m_strFile = strPathName;
        }
        /// <summary>
        /// Each call opens the file, appends one line and closes it. File.AppendText creates the
        /// file if it does not exist.
        /// </summary>
        public void WriteTextFile(string Text)
        {
            if (m_User != TypeProgramm.m_Developer && m_bSetTypeDeveloper == false)
            {
                return;
            }
            // With the flag set but no name, falls back to a fixed file name, placed under the
            // prefix when one exists.
            if(m_bSetTypeDeveloper && string.IsNullOrEmpty(m_strFile))
            {
                if (string.IsNullOrEmpty(m_strPath) == false)
                {
                    m_strFile = m_strPath + "FileSaveTxtApc.txt";
                }
                else
                {
                    m_strFile = "FileSaveTxtApc.txt";
                }
            }
            write_text = File.AppendText(m_strFile);
            write_text.WriteLine(Text);
            write_text.Close();
        }
        /// <summary>
        /// Reading stops at the first empty line or at end of file. Any exception from parsing is
        /// logged through CError and ends the read early.
        /// </summary>
        public void ReadTextFile(ref List<DataFromFile>  Data)
        {
            read_text = new StreamReader(m_strFile);
            string strData = string.Empty;
         
            int nStep;
            string str;
            DataFromFile dataFromFile = new DataFromFile();
            try
            {
                while(strData != null)
                {
                    strData = read_text.ReadLine();
                    if(string.IsNullOrEmpty(strData))
                    {
                        break;
                    }
                    if(strData.Contains("TypeDevice:"))
                    {
                        // "<TypeDevice:ABC>" becomes "ABC".
                        strData = strData.Replace("<TypeDevice:", "");
                        strData = strData.Replace(">", "");
                        InfoAboutDeviceFromFile.strTypeDevice = strData.Trim();
                    }
                    else if (strData.Contains("VersionSoft:"))
                    {
                        strData = strData.Replace("<VersionSoft:", "");
                        strData = strData.Replace(">", "").Trim();
                        // "1.23" splits at the first dot into version "1" and revision "23". A
                        // value without a dot closes the reader and returns, which skips all
                        // remaining lines.
                        int n = strData.IndexOf(".");
                        if (n < 0)
                        {
                                read_text.Close();
                                return;
                        }
                        InfoAboutDeviceFromFile.strVersionSoft = strData.Trim().Substring(0, n);    
                        n++;
                        InfoAboutDeviceFromFile.strRevisionSoft = strData.Trim().Substring(n, strData.Length - n);

                    }
                    else if (strData.Contains("VersionPCB"))
                    {
                        strData = strData.Replace("<VersionPCB:", "");
                        strData = strData.Replace(">", "").Trim();
                        int n = strData.IndexOf(".");
                        if (n < 0)
                        {
                                read_text.Close();
                                return;
                        }
                        InfoAboutDeviceFromFile.strVersionHard = strData.Trim().Substring(0, n);    
                        n++;
                        InfoAboutDeviceFromFile.strRevisionHard = strData.Trim().Substring(n, strData.Length - n);

                    }
                    else if (string.IsNullOrEmpty(InfoAboutDeviceFromFile.strVersionSoft) == false && string.IsNullOrEmpty(InfoAboutDeviceFromFile.strTypeDevice) == false)
                    {
                        str = strData;
                        InfoAboutDeviceFromFile.strValue = strData;
                        // Each record is 4 hex digits of byte count, followed by twice that many
                        // characters. For example, "0002ABCD" yields strByte "0002" and strInfo
                        // "ABCD". A short line makes Substring throw, which ends the read.
                        while (string.IsNullOrEmpty(str) == false)
                        {
                            dataFromFile.strByte = str.Substring(0, 4);
                            str = str.Remove(0, 4);
                            nStep = Convert.ToInt32(dataFromFile.strByte, 16);
                            dataFromFile.strInfo = str.Substring(0, Convert.ToInt32(dataFromFile.strByte, 16) * 2);
                            str = str.Remove(0, Convert.ToInt32(dataFromFile.strByte, 16) * 2);
                            Data.Add(dataFromFile);

                        }
                    }
                }
            }
            catch(Exception exc)
            {
                CError.WriteErrorFile(exc, true);
            }
           
            read_text.Close();

        }
        static public void SetPathFile(string strPath)
        {
            m_strPath = strPath;
        }
        ~CReadWriteFile()
        {
            m_bSetTypeDeveloper = false;
        }
    }
}
