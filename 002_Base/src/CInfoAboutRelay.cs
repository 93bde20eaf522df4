/*
 * Keeps an ordered list of ParameterRelay settings for one block, together with a MAG line type.
 * The three Init overloads clear the list and rebuild a fixed layout for one device configuration.
 * That layout is up to three dedicated relays, each with a role and an nIndex, then a run of
 * unused relays; all start with bUpLevel false, delay 0, value 0 and a preset block of CheckZone
 * flags. add, delete, Clear, Count and Get edit or read the list by position, and ResetStateZone
 * sets one zone flag in every relay. Get and ResetStateZone log exceptions through
 * CError.WriteErrorFile instead of throwing them.
 */
using System;
using System.Collections.Generic;
namespace Base
{
    public class CInfoAboutRelay
    {
        /// <summary>
        /// Starts as eUndefined and changes only through SetTypeLine; the Init overloads leave it
        /// as it is.
        /// </summary>
        TypeMAGLine m_TypeLine;
        //! Конструктор
        public CInfoAboutRelay()
        {
            aParam = new System.Collections.Generic.List<ParameterRelay>();
            // The list is empty after construction, so Count is 0, and Get logs and returns null
            // until add or Init fills it.
            m_TypeLine = TypeMAGLine.eUndefined;
        }
        /// <summary>
        /// A relay's position in this list is its identity for Get, delete and ResetStateZone, and
        /// Init fills it so that the dedicated relays come first.
        /// </summary>
        private List<ParameterRelay> aParam;
        /*! \brief	вставка в массив
         *
         * \param void
         * \return void.
         */
        public void add(ParameterRelay param)
        {
            // Appends after whatever Init built, so the positions of existing relays do not move.
            aParam.Add(param);
        }
        /*! \brief	очистить массив
        *
        * \param void
        * \return void.
        */
        public void Clear()
        {
            // Empties the list but keeps the MAG line type.
            aParam.Clear();
        }
        /*! \brief	удаление элементов.
         *
         * \param nIndexItems - индекс элемента с которого удаляем.
         * \param nCount - количество удаляемых элементов
         * \return void.
         */
        public void delete(int nIndexItems, int nCount)
        {
            // RemoveRange is not guarded here: a negative index or count, or a range past the end,
            // throws out of this method.
            aParam.RemoveRange(nIndexItems, nCount);
        }
        /*! \brief	возвращает количество.
        *
        * \param void
        * \return Количество элементов.
        */
        public int Count()
        {
            return aParam.Count;
        }
        //! \return Возвращает тип МАГ линии
        public TypeMAGLine GetTypeLine()
        {
            return m_TypeLine;
        }
        //! \param [in] Type Установка параметров
        public void SetTypeLine(TypeMAGLine Type)
        {
            // Stored as given; neither Init nor the list methods read it.
            m_TypeLine = Type;
        }
        /// <summary>
        /// Сбрасывает состояния зоны во всех реле блока
        /// </summary>
        /// <param name="nIndexZone">
        /// </param>
        public void ResetStateZone(int nIndexZone)
        {
            // The try surrounds the whole loop, so the first failure stops it there; this can be a
            // null relay or a zone index that CheckZone cannot take. Relays before that point keep
            // the new flag, later ones are untouched, and the error is only logged.
            try
            {
                // Count() is read on every pass, so the bound follows the list's size at that
                // moment.
                for (int i = 0; i < Count(); i++)
                {
                    // 1 is the value the PU and MAG layouts give each zone flag in Init; the GMV2
                    // layouts start at 0.
                    aParam[i].CheckZone[nIndexZone] = 1;
                }
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
        }
        /// <summary>
        /// Возвращает реле по индексу
        /// </summary>
        /// <param name="nIndex">
        /// </param>
        /// <returns>
        /// </returns>
        public ParameterRelay Get(int nIndex)
        {
            // Stays null when the index is out of range; the exception is logged, not thrown, so
            // callers must test the result for null.
            ParameterRelay param = null;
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

        /// <summary>
        /// Builds GMV2Grand relays and sets CheckZone 0 to 29 to 0. Sizes are eBUPURIP 3,
        /// eRelayDevice 8, eBUPURIPRM 3 + 4 = 7, eBUPURIPRM8 3 + 8 = 11 and eBUPURIPRM16 3 + 16 =
        /// 19. Any other value leaves the list empty.
        /// </summary>
        public void Init(TypeDeviceInputLineGMV2 GM)
        {
            // Clearing first makes Init replace the current layout instead of adding to it, so
            // relays added earlier are dropped.
            aParam.Clear();
            if (GM == TypeDeviceInputLineGMV2.eBUPURIP)       // БУПУ+РИП
            {
                // Positions 0, 1 and 2 get the protective relay on nIndex 2, the firefighter relay
                // on nIndex 4 and the fault relay on nIndex 7.
                for (int i = 0; i < 3; ++i)
                {

                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 2;
                    }
                    if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Firefighter;
                        param.nIndex = 4;
                    }
                    if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 7;
                    }
                    // Every relay, dedicated or unused, starts with bUpLevel false, uDelay 0 and
                    // uValue 0; only Relay and nIndex vary between positions.
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;

                    // Only zones 0 to 29 are written. CheckZone must accept these indices, or the
                    // exception leaves Init uncaught after the list has already been cleared.
                    for (int j = 0; j < 30; ++j)
                    {
                        param.CheckZone[j] = 0;
                    }
                    // Each pass constructs its own ParameterRelay, so changing one position's zone
                    // flags leaves the other positions alone.
                    aParam.Add(param);
                }
            }
            else    if (GM == TypeDeviceInputLineGMV2.eRelayDevice) // Реле
            {
                // This configuration has no dedicated relays: it gets eight unused ones, each on
                // nIndex 1.
                for (int i = 0; i < 8; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;

                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 0;
                    }
                    aParam.Add(param);
                }
            }

            else    if (GM == TypeDeviceInputLineGMV2.eBUPURIPRM) // БУПУ + РИП РМ
            {
                // Same as eBUPURIP, except that position 1 holds m_Fire instead of m_Firefighter.
                for (int i = 0; i < 3; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 2;
                    }
                    if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 4;
                    }
                    if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 7;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 0;
                    }
                    aParam.Add(param);
                }
                // Unused relays follow the dedicated ones, here at positions 3 to 6, so positions
                // 0 to 2 mean the same in the RM, RM8 and RM16 layouts.
                for (int i = 0; i < 4; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 0;
                    }
                    aParam.Add(param);
                }
            }
            else if (GM == TypeDeviceInputLineGMV2.eBUPURIPRM8)// БУПУ+РИП+РМ8
            {
                for (int i = 0; i < 3; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 2;
                    }
                    if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 4;
                    }
                    if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 7;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 0;
                    }
                    aParam.Add(param);
                }
                // Eight unused relays at positions 3 to 10, for 11 relays in all.
                for (int i = 0; i < 8; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 0;
                    }
                    aParam.Add(param);
                }
            }
            else if (GM == TypeDeviceInputLineGMV2.eBUPURIPRM16)// БУПУ+РИП+РМ16
            {
                for (int i = 0; i < 3; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 2;
                    }
                    if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 4;
                    }
                    if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 7;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 0;
                    }
                    aParam.Add(param);
                }
                // Sixteen unused relays at positions 3 to 18, for 19 relays in all.
                for (int i = 0; i < 16; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 0;
                    }
                    aParam.Add(param);
                }
            }
        }
        /// <summary>
        /// Builds GMV2_PU relays and sets only CheckZone 0 to 7 to 1, so any higher zone entries
        /// keep what the ParameterRelay constructor gave them. Sizes are eBUPU 1, eBUPURIP 3,
        /// eRelay 8, eBUPURIPRM 7, eBUPURIPRM8 11 and eBUPURIPRM16 19. Any other value leaves the
        /// list empty.
        /// </summary>
        public void Init(TypeDeviceInputLineGMPU PU)
        {
            aParam.Clear();
            // The single relay of this layout is the fire relay on nIndex 3.
            if (PU == TypeDeviceInputLineGMPU.eBUPU)
            {
                ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                param.Relay = TypeRelayDevice.m_Fire;
                param.nIndex = 3;
                param.bUpLevel = false;
                param.uDelay = 0;
                param.uValue = 0;
                // The PU layouts write eight zone flags, against thirty in the GMV2 and MAG
                // layouts.
                for (int j = 0; j < 8; j++)
                {
                    param.CheckZone[j] = 1;
                }
                aParam.Add(param);
            }
            else    if (PU == TypeDeviceInputLineGMPU.eBUPURIP)   // БУПУ + РИП
            {
                // These dedicated relays differ from the GMV2 overload: fire on nIndex 3, starting
                // on nIndex 5 and fault on nIndex 6.
                for (int i = 0; i < 3; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 3;
                    }
                    if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Starting;
                        param.nIndex = 5;
                    }
                    if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
            }
            else   if (PU == TypeDeviceInputLineGMPU.eRelay)   // Реле
            {
                // Eight unused relays on nIndex 1, as in the GMV2 eRelayDevice layout, but built
                // as GMV2_PU relays with zone flags 0 to 7 set to 1.
                for (int i = 0; i < 8; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
            }
            else  if (PU == TypeDeviceInputLineGMPU.eBUPURIPRM) // БУПУ+РИП+РМ
            {
                for (int i = 0; i < 3; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 3;
                    }
                    if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Starting;
                        param.nIndex = 5;
                    }
                    if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
                // Four unused relays at positions 3 to 6; the RM8 and RM16 branches below repeat
                // this with 8 and 16.
                for (int i = 0; i < 4; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
            }
            else if (PU == TypeDeviceInputLineGMPU.eBUPURIPRM8) // БУПУ+РИП+РМ8
            {
                for (int i = 0; i < 3; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 3;
                    }
                    if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Starting;
                        param.nIndex = 5;
                    }
                    if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
                for (int i = 0; i < 8; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
            }
            else if (PU == TypeDeviceInputLineGMPU.eBUPURIPRM16) // БУПУ+РИП+РМ16
            {
                for (int i = 0; i < 3; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 3;
                    }
                    if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Starting;
                        param.nIndex = 5;
                    }
                    if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
                // Sixteen unused relays at positions 3 to 18, for 19 relays in all.
                for (int i = 0; i < 16; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
            }
        }
        /// <summary>
        /// Создает набор флагов состояний реле на базе приемного прибора
        /// </summary>
        /// <param name="MAG">
        /// </param>
        public void Init(TypeDeviceInputLineGMMAG MAG)
        {
            // Builds GMV2Mag relays with CheckZone 0 to 29 set to 1. eRelay gives eight unused
            // relays on nIndex 1. eMag gives three: protective on nIndex 3, fire on nIndex 5 and
            // fault on nIndex 6. Any other value leaves the list empty.
            aParam.Clear();
            if (MAG == TypeDeviceInputLineGMMAG.eRelay) // Реле
            {
                for (int i = 0; i < 8; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Mag);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
            }
            else if (MAG == TypeDeviceInputLineGMMAG.eMag) // МАГ
            {
                for (int i = 0; i < 3; i++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Mag);
                    // Exactly one branch runs per pass because i takes a single value each time,
                    // so this else-if chain sets roles the same way the separate ifs in the other
                    // overloads do.
                    if (i == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 3;
                    }
                    else if (i == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 5;
                    }
                    else if (i == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0;
                    param.uValue = 0;
                    for (int j = 0; j < 30; j++)
                    {
                        param.CheckZone[j] = 1;
                    }
                    aParam.Add(param);
                }
            }
        }
    }
}
