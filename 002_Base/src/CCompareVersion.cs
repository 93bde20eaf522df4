/*
 * Wraps a version string of four dot-separated integer fields and gives it ordering and equality
 * operators. Only the > and == operators parse. Each cuts both strings at the first, second and
 * third dot and treats the rest as the fourth field. It converts each field with Convert.ToInt32
 * and compares field by field from the left. The < operator swaps its operands into >, != negates
 * ==, and >= and <= join the two, so every comparison parses both strings again. Equals returns
 * false for any argument and GetHashCode returns 0 for every instance, so only the operators
 * compare values.
 */
using System;
namespace Base
{
    public class CCompareVersion
    {
        /// <summary>
        /// The string is stored as given and nothing is parsed until an operator runs, so a
        /// malformed version only shows up as an exception at its first comparison.
        /// </summary>
        public CCompareVersion(string str)
        {
            m_strVersion = str;
        }
        public string GetVersion()
        {
            return m_strVersion;
        }
        public static bool operator >= (CCompareVersion rsh, CCompareVersion lsh)
        {
            // When a > b is false, this parses both strings a second time inside ==.
            return (rsh > lsh || rsh == lsh);
        }
        public static bool operator <= (CCompareVersion rsh, CCompareVersion lsh)
        {
            return (rsh < lsh || rsh == lsh);
        }
        /// <summary>
        /// &lt;= and &gt;= are built on &lt;, &gt; and ==.
        /// </summary>
        public static bool operator < (CCompareVersion rsh, CCompareVersion lsh)
        {
            // a < b is evaluated as b > a, so it follows the same parsing rules and throws the
            // same exceptions as >.
            return (lsh > rsh);
        }
        public static bool operator > (CCompareVersion rsh, CCompareVersion lsh)
        {

            // Both operands must not be null; GetVersion is called on them without checking.
            string strRSH = rsh.GetVersion();
            string strLSH = lsh.GetVersion();
            // A string with no dot makes IndexOf return -1, and the Substring below then throws
            // ArgumentOutOfRangeException. The same happens when the second or third dot is
            // absent.
            int nIndexPointMainLSH = strLSH.IndexOf(".", 0);
            int nIndexPointMainRSH = strRSH.IndexOf(".", 0);
            String strMainNumberLSH = strLSH.Substring(0, nIndexPointMainLSH);
            String strMainNumberRSH = strRSH.Substring(0, nIndexPointMainRSH);
            if (Convert.ToInt32(strMainNumberRSH) > Convert.ToInt32(strMainNumberLSH))
            {
                return true;
            }
            if (Convert.ToInt32(strMainNumberRSH) < Convert.ToInt32(strMainNumberLSH))
            {
                return false;
            }
            int nIndexPointMoreLSH = strLSH.IndexOf(".", (nIndexPointMainLSH + 1));
            int nIndexPointMoreRSH = strRSH.IndexOf(".", (nIndexPointMainRSH + 1));
            String strMoreNumberLSH = strLSH.Substring((nIndexPointMainLSH + 1), (nIndexPointMoreLSH - nIndexPointMainLSH) - 1);
            String strMoreNumberRSH = strRSH.Substring((nIndexPointMainRSH + 1), (nIndexPointMoreRSH - nIndexPointMainRSH) - 1);
            if (Convert.ToInt32(strMoreNumberRSH) > Convert.ToInt32(strMoreNumberLSH))
            {
                return true;
            }
            if (Convert.ToInt32(strMoreNumberRSH) < Convert.ToInt32(strMoreNumberLSH))
            {
                return false;
            }
            int nIndexPointNumberBuidLSH = strLSH.IndexOf(".", (nIndexPointMoreLSH + 1));
            int nIndexPointNumberBuidRSH = strRSH.IndexOf(".", (nIndexPointMoreRSH + 1));
            String strNumberBuidLSH = strLSH.Substring((nIndexPointMoreLSH + 1), (nIndexPointNumberBuidLSH - nIndexPointMoreLSH) - 1);
            String strNumberBuidRSH = strRSH.Substring((nIndexPointMoreRSH + 1), (nIndexPointNumberBuidRSH - nIndexPointMoreRSH) - 1);
            if (Convert.ToInt32(strNumberBuidRSH) > Convert.ToInt32(strNumberBuidLSH))
            {
                return true;
            }
            if (Convert.ToInt32(strNumberBuidRSH) < Convert.ToInt32(strNumberBuidLSH))
            {
                return false;
            }
            // The fourth field is all text after the third dot, so "1.2.3.4.5" gives "4.5" and
            // Convert.ToInt32 throws FormatException.
            String strEditionLSH = strLSH.Substring((nIndexPointNumberBuidLSH + 1), (strLSH.Length - nIndexPointNumberBuidLSH) - 1);
            String strEditionRSH = strRSH.Substring((nIndexPointNumberBuidRSH + 1), (strRSH.Length - nIndexPointNumberBuidRSH) - 1);
            // Fully equal versions reach this line and return false, because 4 > 4 is false.
            return (Convert.ToInt32(strEditionRSH) > Convert.ToInt32(strEditionLSH));
        }
        public static bool operator != (CCompareVersion rsh, CCompareVersion lsh)
        {
            return !(rsh == lsh);
        }
        public static bool operator == (CCompareVersion rsh, CCompareVersion lsh)
        {
            // Two null references are equal, and a null against an instance is unequal. This keeps
            // == null and != null from calling GetVersion on null.
            if (ReferenceEquals(rsh, null) || ReferenceEquals(lsh, null))
            {
                return ReferenceEquals(rsh, lsh);
            }
            string strRSH = rsh.GetVersion();
            string strLSH = lsh.GetVersion();
            int nIndexPointMainLSH = strLSH.IndexOf(".", 0);
            int nIndexPointMainRSH = strRSH.IndexOf(".", 0);
            String strMainNumberLSH = strLSH.Substring(0, nIndexPointMainLSH);
            String strMainNumberRSH = strRSH.Substring(0, nIndexPointMainRSH);
            if (Convert.ToInt32(strMainNumberRSH) != Convert.ToInt32(strMainNumberLSH))
            {
                return false;
            }
            int nIndexPointMoreLSH = strLSH.IndexOf(".", (nIndexPointMainLSH + 1));
            int nIndexPointMoreRSH = strRSH.IndexOf(".", (nIndexPointMainRSH + 1));
            String strMoreNumberLSH = strLSH.Substring((nIndexPointMainLSH + 1), (nIndexPointMoreLSH - nIndexPointMainLSH) - 1);
            String strMoreNumberRSH = strRSH.Substring((nIndexPointMainRSH + 1), (nIndexPointMoreRSH - nIndexPointMainRSH) - 1);
            if (Convert.ToInt32(strMoreNumberRSH) != Convert.ToInt32(strMoreNumberLSH))
            {
                return false;
            }
            int nIndexPointNumberBuidLSH = strLSH.IndexOf(".", (nIndexPointMoreLSH + 1));
            int nIndexPointNumberBuidRSH = strRSH.IndexOf(".", (nIndexPointMoreRSH + 1));
            String strNumberBuidLSH = strLSH.Substring((nIndexPointMoreLSH + 1), (nIndexPointNumberBuidLSH - nIndexPointMoreLSH) - 1);
            String strNumberBuidRSH = strRSH.Substring((nIndexPointMoreRSH + 1), (nIndexPointNumberBuidRSH - nIndexPointMoreRSH) - 1);
            if (Convert.ToInt32(strNumberBuidRSH) != Convert.ToInt32(strNumberBuidLSH))
            {
                return false;
            }
            String strEditionLSH = strLSH.Substring((nIndexPointNumberBuidLSH + 1), (strLSH.Length - nIndexPointNumberBuidLSH) - 1);
            String strEditionRSH = strRSH.Substring((nIndexPointNumberBuidRSH + 1), (strRSH.Length - nIndexPointNumberBuidRSH) - 1);
            int nEditionLSH = Convert.ToInt32(strEditionLSH);
            int nEditionRSH = Convert.ToInt32(strEditionRSH);
            return (nEditionRSH == nEditionLSH);
        }
        public override bool Equals(object obj)
        {
            return false;
        }
        public override int GetHashCode()
        {
            return 0;
        }
        private string m_strVersion;
    }
}
