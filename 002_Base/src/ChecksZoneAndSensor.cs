/*
 * Tracks 30 zones and 125 sensors: each zone's state and security or fire type, each sensor's
 * type, and which sensors belong to which zone. Assignments are kept twice, as a 30 by 125 matrix
 * of cells and as a 1-based zone number per sensor, and SetSensorInZone keeps the two in step.
 * Setters cascade: switching a zone off unassigns its sensors and clears its type. Changing a
 * sensor's type asks the user through a MessageBox and then removes the sensor from its zone. The
 * zone-type array belongs to the caller, and the static device number is shared by all instances.
 */
using System;
using System.Windows.Forms;
namespace Base
{
    public class ChecksZoneAndSensor
    {
        /// <summary>
        /// Состояние зон
        /// </summary>
        private int[] aCheksDeviceOnZone;
        /// <summary>
        /// Тип датчика
        /// </summary>
        private TypeSensorGM125[] aCheckSensor;
        /// <summary>
        /// Тип зоны
        /// </summary>
        private TypeZoneSecurityOrFireGM125[] aZoneSecurityOrFire;
        /// <summary>
        ///   Добавили датчик в зону
        /// </summary>
        private int[][] aAddSensorInZone;
        /// <summary>
        /// Массив значений зон для распределения датчика
        /// </summary>
        private int[] arrPrepareSensor;
        /// <summary>
        /// Номер устройства
        /// </summary>
        private static int m_nNumberDevice;
        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="aZone">
        /// </param>
        public ChecksZoneAndSensor(TypeZoneSecurityOrFireGM125[] aZone)
        {
            // These sizes fix the ranges, zone indices 0 to 29 and sensor indices 0 to 124, and
            // the loops below use the same literals.
            aCheksDeviceOnZone = new int[30];
            aCheckSensor       = new TypeSensorGM125[125];
            aAddSensorInZone   = new int[30][];
            for (int i = 0 ; i < 30 ; i++)
            {
                aAddSensorInZone[i] = new int[125];
            }
            // Kept by reference, so SetTypeZone, SetCheckZone and ClearAllState write into the
            // caller's array. It needs at least 30 entries, or ClearAllState throws inside the
            // constructor.
            aZoneSecurityOrFire = aZone;
            arrPrepareSensor    = new int[125];
            ClearAllState();
        }
        /// <summary>
        /// Возвращает номер зоны, в которую распределен датчик
        /// </summary>
        /// <param name="nIndexSensor">
        /// </param>
        /// <returns>
        /// </returns>
        public int GetNumberZoneForSensor(int nIndexSensor)
        {
            // Returns the zone index plus one, or 0 when no zone holds the sensor: a sensor
            // assigned to zone index 4 reads 5.
            return arrPrepareSensor[nIndexSensor];
        }
        /// <summary>
        /// Добавили датчик в  в массив распределения по зонам
        /// </summary>
        /// <param name="nIndexSensor">
        /// </param>
        /// <returns>
        /// </returns>
        public bool IsAddSensorInZone(int nIndexSensor)
        {
            // Only a cell equal to 1 counts. An out-of-range sensor index is logged and answered
            // with false.
            try 
            {
                for (int i = 0; i < 30; ++i)
                {
                    if (aAddSensorInZone[i][nIndexSensor] == 1)
                    {
                        return true;
                    }
                }
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
            return false;
        }
        /// <summary>
        /// Задает датчик в  в массив распределения по зонам
        /// </summary>
        /// <param name="nNumberZone">
        /// установка номера зоны </param>
        /// <param name="nIndexSensor">
        /// </param>
        /// <param name="nSetSensor">
        /// </param>
        public void SetSensorInZone(int nNumberZone, int nIndexSensor, int nSetSensor)
        {
            // The per-sensor zone number changes only when the cell changes, and it holds a single
            // zone. Setting a sensor into zone indices 2 and then 5 leaves 6, and clearing either
            // cell afterwards writes 0.
            if (aAddSensorInZone[nNumberZone][nIndexSensor] != nSetSensor)
            {
                if (nSetSensor != 0)
                {
                    arrPrepareSensor[nIndexSensor] = nNumberZone + 1;
                }
                else
                {
                    arrPrepareSensor[nIndexSensor] = 0;
                }
            }
            aAddSensorInZone[nNumberZone][nIndexSensor] = nSetSensor;
        }
        /// <summary>
        /// Возвращает значение датчика
        /// </summary>
        /// <param name="nNumberZone">
        /// </param>
        /// <param name="nIndexSensor">
        /// </param>
        /// <returns>
        /// </returns>
        public int GetSensorInZone(int nNumberZone, int nIndexSensor)
        {
           return aAddSensorInZone[nNumberZone][nIndexSensor];
        }
        /// <summary>
        /// Возвращает true, если в зоне больше одного датчика
        /// </summary>
        /// <param name="nNumberZone">
        /// </param>
        /// <returns>
        /// </returns>
        public bool GetAddSensorOnZone(int nNumberZone)
        {
           // Stops at the second cell equal to 1, so the answer is whether the zone holds more
           // than one sensor, not whether it holds any.
           int nCountSensor = 0;
           var item = aAddSensorInZone[nNumberZone];
          for (int i = 0; i < 125;++i)
           {
               if (item[i]== 1)
               {
                   nCountSensor++;
               }
               if (nCountSensor > 1)
               {
                   return true;
               }
           }
           return false;

        }
        /// <summary>
        /// Возвращает Тип зоны
        /// </summary>
        /// <param name="nIndex">
        /// </param>
        /// <returns>
        /// Урезанный Тип зоны
        /// </returns>
        public TypeZoneSecurityOrFireGM125 GetTypeZone(int nIndex)
        {
            // An out-of-range index is logged, and zone 0's type is returned in its place.
            TypeZoneSecurityOrFireGM125 typeP = TypeZoneSecurityOrFireGM125.eNotUse;
            try
            {
                typeP = aZoneSecurityOrFire[nIndex];
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
                typeP = aZoneSecurityOrFire[0];
            }
            return typeP;
        }
        /// <summary>
        /// Устанавливает Тип зоны
        /// </summary>
        /// <param name="nIndex">
        /// </param>
        /// <param name="Type">
        /// </param>
        public void SetTypeZone(int nIndex, TypeZoneSecurityOrFireGM125 Type)
        {
            aZoneSecurityOrFire[nIndex]= Type;   
        }
        /// <summary>
        /// With bResetZone false, a change from a nonzero state to 0 unassigns all 125 sensors from
        /// the zone and sets its type to eNotUse. Changes from 0, or between two nonzero states,
        /// only store the state. With bResetZone true, no cascade runs.
        /// </summary>
        public void SetCheckZone(int nIndex,
                                 int nState,bool bResetZone = false)
        {
            try
            {
                if (!bResetZone)
                {
                   if ((aCheksDeviceOnZone[nIndex]!= 0)&&
                        (aCheksDeviceOnZone[nIndex]!= nState))
                   {
                       //при отключении зоны чистим её датчики и тип
                       if (nState == 0)
                       {
                           for (int i = 0; i < 125; i++)
                           {
                               // Going through SetSensorInZone also zeroes each affected sensor's
                               // zone number.
                               SetSensorInZone(nIndex, i, 0);
                           }
                           aZoneSecurityOrFire[nIndex] = TypeZoneSecurityOrFireGM125.eNotUse ;
                       }
                       

                   }
                }
                aCheksDeviceOnZone[nIndex] = nState;
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
            }
        public int GetCheckZone(int nIndex)
        {
            return aCheksDeviceOnZone[nIndex];
        }
        public void SetCheckSenser(int nIndex,
                                 TypeSensorGM125 nState)
        {
            // The cascade runs only when the sensor already had a type and the new one differs; a
            // first type set over eNotUse is stored straight away.
            if ((aCheckSensor[nIndex] != TypeSensorGM125.eNotUse) &&
                (aCheckSensor[nIndex] != nState))
            {
                for (int i3 = 0; i3 < 30; ++i3)
                {
                    // Any nonzero cell counts as assigned here, whereas IsAddSensorInZone accepts
                    // only 1.
                    if (aAddSensorInZone[i3][nIndex] != 0)
                    {
                        // Cancel returns before the type is stored, so the sensor keeps both its
                        // old type and its zone.
                        if (MessageBox.Show("Данный датчик назначен на " + (i3 + 1).ToString() + " зону. " +
                            "Изменение типа или отключения приведет к удалению из зоны. Продолжить?", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
                        {
                            return;
                        }
                        SetSensorInZone(i3, nIndex, 0);
                        bool b1 = false;
                        for (int j1 = 0; j1 < 125; ++j1)
                        {
                            if (aAddSensorInZone[i3][j1] != 0)
                            {
                                b1 = true;
                                break;
                            }
                        }
                        // Both paths leave the loop. The braces below are a plain block, not an
                        // else, and are reached only when b1 is false, meaning the zone has no
                        // sensor left. Any later zone holding the same sensor is therefore not
                        // visited.
                        if (b1)
                            break;
                        {
                            // Чистим Тип зоны если не осталось ни одного датчика
                            SetTypeZone(i3, TypeZoneSecurityOrFireGM125.eNotUse);
                            break;
                        }
                    }
                }
            }
            aCheckSensor[nIndex] = nState;
        }
        /// <summary>
        /// Возвращает тип датчика
        /// </summary>
        /// <param name="nIndex">
        /// </param>
        public TypeSensorGM125 GetCheckSensor(int nIndex)
        {
            return aCheckSensor[nIndex];
        }

        public int GetCodeSensor(int nIndex)
        {   // тоже что и сверху только возвращает цифровой код
            // Codes 1 to 7 follow this branch order; eNotUse and any other type give 0.
            if (aCheckSensor[nIndex] == TypeSensorGM125.eSmoky)
            {
                return 1;
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eManual)
            {
                return 2;
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eAddressTag)
            {
                return 3;
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eThermic)
            {
                return 4;
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eSMK)
            {
                return 5;
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eSecurity_Information)
            {
                return 6;
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eSecurity_Sound)
            {
                return 7;
            }

            return 0;
        }
        public String GetSensorText(int nIndex)
        {   // возвращает наименование типа датчика
            // A new DescriptionTypDevice is built on every call. eAddressTag has no branch here,
            // so it, eNotUse and any other type return NameSensor[6].
            DescriptionTypDevice Sensor = new DescriptionTypDevice();
            if (aCheckSensor[nIndex] == TypeSensorGM125.eSmoky)
            {
                return Sensor.NameSensor[0];
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eManual)
            {
                return Sensor.NameSensor[1];
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eThermic)
            {
                return Sensor.NameSensor[2];
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eSMK)
            {
                return Sensor.NameSensor[3];
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eSecurity_Information)
            {
                return Sensor.NameSensor[4];
            }
            else if (aCheckSensor[nIndex] == TypeSensorGM125.eSecurity_Sound)
            {
                return Sensor.NameSensor[5];
            }
            return Sensor.NameSensor[6];
        }

        /// <summary>
        /// Устанавливает номер устройства
        /// </summary>
        /// <param name="nNumber">
        /// </param>
        public void SetNumberDevice(int nNumber)
        {
            // The field is static, so this sets the number that every instance returns.
            m_nNumberDevice = nNumber;
        }

        /// <summary>
        /// Берет номер устройства
        /// </summary>
        /// <returns>
        ///Номер устройства
        /// </returns>
        public int GetNumberDevice()
        {
            return m_nNumberDevice;
        }
        /// <summary>
        ///  Сбрасывает состояния всех зон и устройств в ноль
        /// </summary>
        public void ResetStateDevice()
        {
            ClearAllState();
        }
        /// <summary>
        /// Обнуляем состояния устройств и зон
        /// </summary>
        void ClearAllState()
        {
            // Resets zone states, zone types, sensor types and the per-sensor zone numbers. The
            // assignment matrix is not touched here, so its cells keep their values through
            // ResetStateDevice.
            for (int i = 0; i < 30; ++i)
            {
                aCheksDeviceOnZone[i] = 0;
                aZoneSecurityOrFire[i] = TypeZoneSecurityOrFireGM125.eNotUse;
            }
            for (int i = 0; i < 125; ++i)
            {
                aCheckSensor[i] = TypeSensorGM125.eNotUse;
                arrPrepareSensor[i] = 0;
            }
        }
    }
}
