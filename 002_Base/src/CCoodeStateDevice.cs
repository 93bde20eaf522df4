namespace Base
{
    /// <summary>
    /// Коды SMS для состояний устройства: две таблицы строк по индексу состояния
    /// (секции "StateRGS" и "StateRGSU" ini-файла настроек SMS)
    /// </summary>
    public class CCoodeStateDevice
    {
        private string[] m_strRGS;
        private string[] m_strRGSU;

        /// <param name="nCount">Число состояний (сообщений) устройства</param>
        public CCoodeStateDevice(int nCount)
        {
            m_strRGS = new string[nCount];
            m_strRGSU = new string[nCount];
        }

        public int GetCount()
        {
            return m_strRGS.Length;
        }

        public void SetRGS(string strCode, int nIndex)
        {
            m_strRGS[nIndex] = strCode;
        }

        public void SetRGSU(string strCode, int nIndex)
        {
            m_strRGSU[nIndex] = strCode;
        }

        public string GetRgs(int nIndex)
        {
            return m_strRGS[nIndex];
        }

        public string GetRgsU(int nIndex)
        {
            return m_strRGSU[nIndex];
        }
    }
}
