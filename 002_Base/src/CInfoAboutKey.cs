using System;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Ключи одного блока в порядке добавления; Init заново создает список для типа блока.
    /// Основной блок (БУПУ+РИП с РМ или без, БУПУ, МАГ) имеет 4 ключа, блок ключей - 8
    /// (так их считают чтение конфигурации и UpdateSettingKey). Ключ создается не используемым
    /// (строка 1 таблицы); зоны, как у реле: ГМ - 30 не привязаны, ПУ - 8 и МАГ - 30 привязаны.
    /// </summary>
    public class CInfoAboutKey
    {
        private List<ParameterKey> aParam;
        private TypeMAGLine m_TypeLine;

        public CInfoAboutKey()
        {
            aParam = new List<ParameterKey>();
            m_TypeLine = TypeMAGLine.eUndefined;
        }

        public int Count()
        {
            return aParam.Count;
        }

        public void SetTypeLine(TypeMAGLine Type)
        {
            m_TypeLine = Type;
        }

        /// <summary>
        /// Ключ по индексу; неверный индекс записывается в файл ошибок, результат - null
        /// </summary>
        public ParameterKey Get(int nIndex)
        {
            ParameterKey param = null;
            try
            {
                param = aParam[nIndex];
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
            return param;
        }

        public void Init(TypeDeviceInputLineGMV2 GM)
        {
            aParam.Clear();
            if (GM == TypeDeviceInputLineGMV2.eBUPURIP || GM == TypeDeviceInputLineGMV2.eBUPURIPRM ||
                GM == TypeDeviceInputLineGMV2.eBUPURIPRM8 || GM == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                Add(4, 30, 0);
            else if (GM == TypeDeviceInputLineGMV2.eKeyDevice)
                Add(8, 30, 0);
        }

        public void Init(TypeDeviceInputLineGMPU PU)
        {
            aParam.Clear();
            if (PU == TypeDeviceInputLineGMPU.eBUPU || PU == TypeDeviceInputLineGMPU.eBUPURIP ||
                PU == TypeDeviceInputLineGMPU.eBUPURIPRM || PU == TypeDeviceInputLineGMPU.eBUPURIPRM8 ||
                PU == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                Add(4, 8, 1);
            else if (PU == TypeDeviceInputLineGMPU.eKey)
                Add(8, 8, 1);
        }

        public void Init(TypeDeviceInputLineGMMAG MAG)
        {
            aParam.Clear();
            if (MAG == TypeDeviceInputLineGMMAG.eMag)
                Add(4, 30, 1);
            else if (MAG == TypeDeviceInputLineGMMAG.eKey)
                Add(8, 30, 1);
        }

        private void Add(int nCount, int nCountZone, int nZone)
        {
            for (int i = 0; i < nCount; i++)
            {
                ParameterKey param = new ParameterKey();
                param.Key = TypeKeyDevice.m_Not_used;
                param.nIndex = 1;
                param.bUpLevel = false;
                for (int j = 0; j < nCountZone; j++)
                    param.CheckZone[j] = nZone;
                aParam.Add(param);
            }
        }
    }
}
