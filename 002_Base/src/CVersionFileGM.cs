/*
 * Parses dotted version strings into two sets of four text fields and converts chosen fields to
 * int. GetVersion fills the file-version set and GetVersionProgram fills the program-version set.
 * The constructor runs GetVersion and, when it reports failure, nulls every field again. After
 * construction the file fields are therefore either all parsed from the string or all null. The
 * program fields stay null until GetVersionProgram runs.
 */
using System;
using System.Collections.Generic;
namespace Base
{
    struct CVersionFileGM
    {
        /// <summary>
        /// All eight fields are assigned before GetVersion is called, because a struct constructor
        /// cannot call an instance method until every field is definitely assigned.
        /// </summary>
        public CVersionFileGM(string str)
        {
            MainNumberVersionProgram = null;
            MoreNumberVersionProgram = null;
            NumberBuidProgram = null;
            EditionProgram = null;
            MainNumberVersion = null;
            MoreNumberVersion = null;
            NumberBuid = null;
            Edition = null;
            // A failed parse discards whatever GetVersion wrote, including its "0" placeholders
            // and any fields parsed before an empty one.
            if (!GetVersion(str))
            {
                MainNumberVersionProgram = null;
                MoreNumberVersionProgram = null;
                NumberBuidProgram = null;
                EditionProgram = null;
                MainNumberVersion = null;
                MoreNumberVersion = null;
                NumberBuid = null;
                Edition = null;
            }
        }
        public bool GetVersion(string str)
        {
            bool flState = false;
            // A version with fewer than three dots counts as none
            if (String.IsNullOrEmpty(str) || str.Split('.').Length < 4)
            {
                MainNumberVersion = "0";
                MoreNumberVersion = "0";
                NumberBuid = "0";
                Edition= "0";
            }
            else
            {
                MainNumberVersion = str.Substring(0, str.IndexOf("."));
                if (!String.IsNullOrEmpty(MainNumberVersion))
                {

                    str = str.Remove(0, str.IndexOf(".") + 1);
                    MoreNumberVersion = str.Substring(0, str.IndexOf("."));
                    if (!String.IsNullOrEmpty(MoreNumberVersion))
                    {
                        str = str.Remove(0, str.IndexOf(".") + 1);
                        NumberBuid = str.Substring(0, str.IndexOf("."));
                        if (!String.IsNullOrEmpty(NumberBuid))
                        {
                            str = str.Remove(0, str.IndexOf(".") + 1);
                            // Everything after the third dot becomes the edition, so "1.2.3.4.5"
                            // gives "4.5", which GetEdition cannot convert.
                            Edition = str.Substring(0, str.Length);
                            if (!String.IsNullOrEmpty(Edition))
                            {
                                flState = true;
                            }
                        }
                    }
                }
            }
            return flState;
        }
        public void GetVersionProgram(string str)
        {
            // Nothing is checked here: with fewer than three dots, IndexOf returns -1 and
            // Substring throws ArgumentOutOfRangeException.
            MainNumberVersionProgram = str.Substring(0, str.IndexOf("."));
            str = str.Remove(0, str.IndexOf(".") + 1);
            MoreNumberVersionProgram = str.Substring(0, str.IndexOf("."));
            str = str.Remove(0, str.IndexOf(".") + 1);
            NumberBuidProgram = str.Substring(0, str.IndexOf("."));
            str = str.Remove(0, str.IndexOf(".") + 1);
            EditionProgram = str.Substring(0, str.Length);
        }
        /// <summary>
        /// Convert.ToInt32 with base 10 returns 0 for a null field, such as one never parsed, and
        /// throws FormatException for text that is not a number.
        /// </summary>
        public int GetNumberBuidProgram()
        {
            return Convert.ToInt32(NumberBuidProgram, 10);
        }
        public int GetEditionProgram()
        {
            return Convert.ToInt32(EditionProgram, 10);
        }
        public int GetNumberBuid()
        {
            return Convert.ToInt32(NumberBuid, 10);
        }
        public int GetMainNumberBuid()
        {
            return Convert.ToInt32(MainNumberVersion, 10);
        }
        public int GetEdition()
        {
            return Convert.ToInt32(Edition, 10);
        }
        private string MainNumberVersionProgram;
        private string MoreNumberVersionProgram;
        private string NumberBuidProgram;
        private string EditionProgram;
        private string MainNumberVersion;
        private string MoreNumberVersion;
        private string NumberBuid;
        private string Edition;
    }
}
