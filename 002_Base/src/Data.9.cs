/*
 * Holds key, relay, zone-check and zone-indication data for a device, kept inside the partial Data
 * class. FindKeyTM spots a TM serial number already stored in one of two slot sets, and
 * ClearFindKeyTm empties whichever set State.offsetForSaveKey selects. Other methods give short
 * text labels for relay, key and zone types, add or remove relay-module entries in a relay
 * description, and turn line device types into numeric codes. Zone indication (m_aStateSh) is
 * filled through SetAddSh and then read and written by index under the static Indlocker. Many
 * methods catch exceptions, log them through CError.WriteErrorFile and return a default.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Base
{
    internal partial class Data
    {
        /// <summary>
        /// Delegate types taking a StatusStrip, a ToolStrip with a device type, or a Label, each
        /// with a byte array.
        /// </summary>
        private delegate void OnGetTime(System.Windows.Forms.StatusStrip DataForChange, byte[] byArray);
        private delegate void OnGetTimeTool(System.Windows.Forms.ToolStrip DataForChange, byte[] byArray, TypeDeviceGM Typ);
        private delegate void OnGetTimelabel(System.Windows.Forms.Label DataForChange, byte[] byArray);

        // Индикация для устройств магистрали
        private static object Indlocker = new object();
        /// <summary>
        /// A second static lock, used only for m_eUnterTypDev, so reading or writing that value
        /// does not wait on the zone-state lock. Both locks are static, so every Data instance
        /// shares them.
        /// </summary>
        private static object IndlockerMag = new object();

        /// <summary>
        /// Отчиска массивов для Filter.dll
        /// </summary>
        public void ClearFindKeyTm()
        {
            // t is declared outside the loops, so the same variable serves both branches.
            int t = 0;
            try
            {
                // Only the key set selected by State.offsetForSaveKey is cleared; the other set
                // keeps its entries. The main set has 30 * 8 = 240 slots (8 x 30 index grid), the
                // port set 256 (8 x 32), as FindKeyTM fills them.
                if (State.offsetForSaveKey == 0)
                {
                    // The main set keeps 240 slots, matching the 0..239 range FindKeyTM scans when
                    // offsetForSaveKey is 0.
                    for (t = 0; t < 30 * 8; t++)
                        ArrayRepitionKeyTm[t] = null;
                    for (int i = 0; i < 8; i++)
                        for (int j = 0; j < 30; j++)
                            ArrayKeyTmIndex[i, j] = null;
                }
                else
                {
                    // Any nonzero offsetForSaveKey clears the port set. FindKeyTM only uses that
                    // set when the value is exactly 33.
                    for (t = 0; t < 256; t++)
                        ArrayPortRepitionKeyTm[t] = null;
                    for (int i = 0; i < 8; i++)
                        for (int j = 0; j < 32; j++)
                            ArrayPortKeyTmIndex[i, j] = null;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller cannot tell whether a clear
                // finished.
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Поиск повторяемости Key TM(Filter.dll Grand 2)
        /// </summary>
        /// <param name="str"> серийный номер TM</param>
        /// <param name="sNumberImemTM">номер TM</param>
        /// <param name="sNumberSh">номер key</param>
        /// <returns></returns>
        public bool FindKeyTM(string str, int sNumberImemTM, int sNumberSh)
        {
            // nIND counts slots holding the same serial. nIndexNull keeps the first empty slot
            // found, or -1 if none.
            int nIND = 0;
            int nIndexNull = -1;
            try
            {
                // 0 selects the main set and 33 the port set. Any other value matches neither
                // branch, stores nothing and returns false.
                if (State.offsetForSaveKey == 0)
                {
                    for (int i = 0; i < 30 * 8; i++)
                    {
                        // The IsNullOrEmpty check stops an empty-string slot from counting as a
                        // repeat, so "" is never reported as a duplicate.
                        if (ArrayRepitionKeyTm[i] == str && !String.IsNullOrEmpty(ArrayRepitionKeyTm[i]))
                        {
                            nIND++;
                        }
                        else if (ArrayRepitionKeyTm[i] == null && nIndexNull == -1)
                        {
                            // Only the first null slot is kept. For example, with slots 0 and 1
                            // filled and slot 2 null, nIndexNull becomes 2.
                            nIndexNull = i;
                        }
                    }
                    if (nIND > 0)
                    {
                        // A repeat returns true at once, leaving both arrays unchanged.
                        return true;
                    }
                    if (nIND == 0)
                    {
                        // If no slot was null, nIndexNull is still -1 and indexing with it throws.
                        // The catch below logs this and the method returns false without storing
                        // the serial.
                        ArrayRepitionKeyTm[nIndexNull] = str;
                        // The grid cell for this TM number and key number gets the slot index as
                        // text. With nIndexNull = 2 it holds "2". The first index must be within
                        // 0..7 and the second within 0..29.
                        ArrayKeyTmIndex[sNumberImemTM, sNumberSh] = System.Convert.ToString(nIndexNull);
                    }
                }
                else if (State.offsetForSaveKey == 33)
                {
                    // Same search over the 256-slot port set. Its index grid allows a second
                    // coordinate up to 31.
                    for (int i = 0; i < 256; i++)
                    {
                        if (ArrayPortRepitionKeyTm[i] == str && !String.IsNullOrEmpty(ArrayPortRepitionKeyTm[i]))
                        {
                            nIND++;
                        }
                        else if (ArrayPortRepitionKeyTm[i] == null && nIndexNull == -1)
                        {
                            nIndexNull = i;
                        }
                    }
                    if (nIND > 0)
                    {
                        return true;
                    }
                    if (nIND == 0)
                    {
                        ArrayPortRepitionKeyTm[nIndexNull] = str;
                        // Records the port slot index as text, in the same way as the main set.
                        ArrayPortKeyTmIndex[sNumberImemTM, sNumberSh] = Convert.ToString(nIndexNull);
                    }
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }

            // False means either a new serial was stored or the search failed and was logged. The
            // caller cannot tell these apart.
            return false;
        }

        /// <summary>
        /// Получить тип рел в сокапщенном виде, ВЫЗЫВАЕТСЯ ИЗ ThreadDeleate
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetTypeRelayTextReduction(int index)
        {
            try
            {
                // GetTypeRelay is called again for each comparison rather than once. Any type not
                // listed, or an exception, falls through to "НЕ ИСПОЛ".
                if (this.GetTypeRelay(index) == TypeRelayDevice.m_Protective)
                    return "ОХРАНА";
                else if (this.GetTypeRelay(index) == TypeRelayDevice.m_ProtectiveAlarm)
                    return "ТРЕВОГА";
                else if (this.GetTypeRelay(index) == TypeRelayDevice.m_Firefighter || this.GetTypeRelay(index) == TypeRelayDevice.m_Fire)
                    return "ПОЖАР";
                else if (this.GetTypeRelay(index) == TypeRelayDevice.m_Technological)
                    return "ТЕХНОЛОГ";
                else if (this.GetTypeRelay(index) == TypeRelayDevice.m_Fault)
                    return "НЕИСПРАВ";
                else if (this.GetTypeRelay(index) == TypeRelayDevice.m_Attention)
                    return "ВНИМАНИЕ";
                else if (this.GetTypeRelay(index) == TypeRelayDevice.m_Start)
                    return "СТАРТ";
                else if (this.GetTypeRelay(index) == TypeRelayDevice.m_Starting)
                    return "ПУСК";
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            // Default label for unmatched types and for lookups that threw.
            return "НЕ ИСПОЛ";
        }
        /// <summary>
        /// Получить тип ключа в сокапщенном виде, ВЫЗЫВАЕТСЯ ИЗ ThreadDeleate
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetTypeKeyTextReduction(int index)
        {
            try
            {
                // Each branch calls GetTypeKey again and compares it with one enum value, so the
                // first match decides the label.
                if (this.GetTypeKey(index) == TypeKeyDevice.m_LightAlarm)
                    return "СО";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Siren_5m)
                    return "СИР (5 МИН)";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Siren_Const)
                    return "СИР (ПОСТ)";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Exit_var1)
                    return "ВЫХ 1";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Exit_var2)
                    return "ВЫХ 2";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging)
                    return "БРО (ПОСТ)";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging_5m)
                    return "БРО (5 МИН)";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Fault)
                    return "НЕИСПРАВ";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Technological)
                    return "ТЕХНОЛОГ";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Attention)
                    return "ВНИМАНИЕ";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Fire)
                    return "ПОЖАР";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Start)
                    return "СТАРТ";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_Starting)
                    return "ПУСК";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_AutomationOff)
                    return "АВТ ОТКЛ";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_GoAway)
                    return "УХОДИ";
                else if (this.GetTypeKey(index) == TypeKeyDevice.m_NoCome)
                    return "НЕ ВХОДИ";
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            // Key types outside the listed sixteen, or a failed GetTypeKey, give "НЕ ИСПОЛ".
            return "НЕ ИСПОЛ";
        }
        /// <summary>
        /// Получить тип ШС в сокапщенном виде, ВЫЗЫВАЕТСЯ ИЗ ThreadDeleate
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetTypeSHTextReduction(int index)
        {

            try
            {
                // Only three zone types have labels. Every other value maps to "НЕ ИСПОЛ".
                if (this.GetTypeSH(index) == TypeShDevice.m_Protective)
                    return "ОХРАН";
                else if (this.GetTypeSH(index) == TypeShDevice.m_Firefighter)
                    return "ПОЖАР";
                else if (this.GetTypeSH(index) == TypeShDevice.m_Technological)
                    return "ТЕХНОЛОГ";
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }

            return "НЕ ИСПОЛ";

        }

        /// <summary>
        /// Получить список проверки которую необходимо прочитать
        /// </summary>
        /// <param name="nIndex"></param>
        /// <param name="bGetValidIndex"></param>
        /// <returns></returns>
        public ChecksZoneAndSensor GetChecksZoneSensor(int nIndex, out bool bGetValidIndex)
        { 
            // The flag starts true and is cleared only for an index at or past the end of the
            // list.
            bGetValidIndex = true;
            if (nIndex >= this.InfoCheckSensorOrZone.Count)
            {
                bGetValidIndex = false;
                // An index too large still returns the first entry, so callers must check
                // bGetValidIndex. A negative index, or an empty list, makes the List indexer
                // throw, and nothing here catches it.
                return this.InfoCheckSensorOrZone[0];
            }
            return this.InfoCheckSensorOrZone[nIndex];
        }

        /// <summary>
        /// Получить из выражения кол-во реле
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public int GetCountRelayFromString(String str)
        {
            int i = 0;
            // The module name at position 3 of NameRelayModule means zero relays.
            if (str == DescriptionTypDevice.NameRelayModule[3])
                return i;
            // A string always contains itself at position 0, so for any non-null str a is 0 here
            // and the a < 0 branch is not taken.
            int a = str.IndexOf(str);
            if (a < 0)
                return i;
            a += 2;
            // Keeps the text after the first two characters. For example, "RM16" gives "16" and
            // "RM8" gives "8".
            str = str.Substring(a, str.Length - a);
            if (String.IsNullOrEmpty(str))
                return i;
            // The rest must be a plain integer. A non-numeric remainder makes Convert.ToInt32
            // throw, and this method does not catch it.
            i = Convert.ToInt32(str);
            return i;
        }

        /// <summary>
        /// Добавить RM-1 к прибору, или удалить
        /// </summary>
        /// <param name="nNumber"> Index реле</param>
        /// <param name="state"> Действие (добавить/удалить) </param>
        /// <param name="TypeGm"> Прибор </param>
        public void AddOrDeleteRMFromDevice(int nNumber, TypeCommandRM state, TypeDeviceGM TypeGm)
        {
            try
            {
                // nNumber picks the relay description. A bad index throws, and the catch below
                // logs it.
                CInfoAboutRelay PointerInfoRelay = this.InfoRelay[nNumber];
                //Добавить
                if (state == TypeCommandRM.eAddRM4 || state == TypeCommandRM.eAddRM8 || state == TypeCommandRM.eAddRM16)
                {
                    // Ели было RM уже добавлено, то удаляем предыдущие
                    if (PointerInfoRelay.Count() == 7)
                        PointerInfoRelay.delete(3, 4);
                    else if (PointerInfoRelay.Count() == 11)
                        PointerInfoRelay.delete(3, 8);
                    else if (PointerInfoRelay.Count() == 19)
                        PointerInfoRelay.delete(3, 16);

                    // Stays 0 for device types other than the PU and Grand variants, so new
                    // entries then get no zone-check flags set.
                    int CounLine = 0;

                    // PU devices use 8 zone lines and Grand devices 30. These bound the CheckZone
                    // entries set in the loop below.
                    if (TypeGm == TypeDeviceGM.GMV2_PU || TypeGm == TypeDeviceGM.GMV3_PU)
                        CounLine = 8;
                    if (TypeGm == TypeDeviceGM.GMV2Grand || TypeGm == TypeDeviceGM.GMV3Grand)
                        CounLine = 30;

                    // The entry count comes from the command: eAddRM8 gives 8, eAddRM4 gives 4,
                    // and anything else reaching here (eAddRM16) gives 16.
                    for (int i = 0; i < (state == TypeCommandRM.eAddRM8 ? 8 : (state == TypeCommandRM.eAddRM4 ? 4 : 16)); i++)
                    {
                        // Each new relay starts as not used, with index 1, low level, and zero
                        // delay and value.
                        ParameterRelay aPar = new ParameterRelay(TypeGm);
                        aPar.Relay = TypeRelayDevice.m_Not_used;
                        aPar.nIndex = 1;
                        aPar.bUpLevel = false;
                        aPar.uDelay = 0;
                        aPar.uValue = 0;
                        for (int j = 0; j < CounLine; j++)
                            aPar.CheckZone[j] = 1;
                        PointerInfoRelay.add(aPar);
                    }
                }
                //Удалить
                else if (state == TypeCommandRM.eDeleteRm)
                {
                    // Uses the same size rules as the add branch. A description whose count is not
                    // 7, 11 or 19 is left unchanged.
                    if (PointerInfoRelay.Count() == 7)
                        PointerInfoRelay.delete(3, 4);
                    else if (PointerInfoRelay.Count() == 11)
                        PointerInfoRelay.delete(3, 8);
                    else if (PointerInfoRelay.Count() == 19)
                        PointerInfoRelay.delete(3, 16);
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
     
        /// <summary>
        /// Инициализация типов входного реле(9) для GrandMag-2
        /// </summary>
        /// <param name="nNumber"></param>
        /// <param name="GM"></param>
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMV2 GM)
        {
            try
            {
                // Init is passed the GrandMag-2 line type. An invalid nNumber is logged and the
                // call does nothing further.
                this.InfoRelay[nNumber].Init(GM);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// Инициализация типов входного реле(9) для PU
        /// </summary>
        /// <param name="nNumber"></param>
        /// <param name="PU"></param>
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMPU PU)
        {
            try
            {
                // Same as above with the PU line type.
                this.InfoRelay[nNumber].Init(PU);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// Инициализация типов входного реле(9) для GrandMag
        /// </summary>
        /// <param name="nNumber"></param>
        /// <param name="MAG"></param>
        /// <param name="Type"></param>
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMMAG MAG, TypeMAGLine Type)
        {
            try
            {
                CInfoAboutRelay PointerInfoRelay = this.InfoRelay[nNumber];
                // Init runs first with the line device type, then SetTypeLine records the line
                // kind.
                PointerInfoRelay.Init(MAG);
                PointerInfoRelay.SetTypeLine(Type);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Получить указатель на описание входного реле (9) 
        /// </summary>
        /// <param name="nNumber"></param>
        /// <returns></returns>
        public CInfoAboutRelay GetTypeRelayForDevice(int nNumber)
        {
            CInfoAboutRelay ptr = null;
            try
            {
                // If the lookup throws, the error is logged and null is returned, so callers must
                // check for null.
                ptr = this.InfoRelay[nNumber];
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return ptr;
        }

        /// <summary>
        ///  Инициализация типов Ключа(10) для GrandMag-2
        /// </summary>
        /// <param name="nNumber"></param>
        /// <param name="GM"></param>
        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMV2 GM)
        {
            try
            {
                // Initialises the key description for a GrandMag-2 line. Errors are logged.
                this.InfoKey[nNumber].Init(GM);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// Инициализация типов Ключа(10) для PU
        /// </summary>
        /// <param name="nNumber"></param>
        /// <param name="PU"></param>
        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMPU PU)
        {
            try
            {
                // Initialises the key description for a PU line. Errors are logged.
                this.InfoKey[nNumber].Init(PU);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// Инициализация типов Ключа(10) для GrandMag
        /// </summary>
        /// <param name="nNumber"></param>
        /// <param name="MAG"></param>
        /// <param name="Type"></param>
        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMMAG MAG, TypeMAGLine Type)
        {
            try
            {
                CInfoAboutKey PointerInfoKey = this.InfoKey[nNumber];
                // Same order as the relay version: Init with the device type first, then
                // SetTypeLine.
                PointerInfoKey.Init(MAG);
                PointerInfoKey.SetTypeLine(Type);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Получить указатель на описание ключа (10) 
        /// </summary>
        /// <param name="nNumber"></param>
        /// <returns></returns>
        public CInfoAboutKey GetTypeKeyForDevice(int nNumber)
        {
            CInfoAboutKey ptr = null;
            try
            {
                // A failed lookup is logged and leaves ptr null.
                ptr = this.InfoKey[nNumber];
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return ptr;
        }


        /// <summary>
        /// Получить код типа модуля PU, который необходимо отправлять пользователю
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetCodeTypeDeviceInputLinePU(int index)
        {
            // GetTypeDeviceInputLinePU is called again for each comparison. Nothing here catches
            // an exception from it.
            if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eKeyBoard)
                return 7;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eRelay)
                return 9;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eKey)
                return 10;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eGSMModule)
                return 13;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPU)
                return 14;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIP)
                return 1;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM)
                return 1;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM8)
                return 1;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                return 1;
            else if (this.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eCALAN)
                return 15;
            else
                return 0xff;
        }
        /// <summary>
        /// Получить код типа входной\выходной линии GrandMag, который необходимо отправлять пользователю
        /// </summary>
        /// <param name="index"></param>
        /// <param name="Line"></param>
        /// <returns></returns>
        public int GetCodeTypeDeviceLineMAG(int index, TypeMAGLine Line)
        {
            // The Line argument chooses the lookup: output lines use GetTypeDeviceInputOutLineMAG,
            // external lines use GetTypeDeviceInputInLineMAG.
            if (Line == TypeMAGLine.eOutLine)
            {
                if (this.GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eKeyBoardGM)
                    return 6;
                else if (this.GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eKeyBoardPU)
                    return 7;
                else if (this.GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eNotConnect || this.GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eKeyBoard)
                    return 8;
                else if (this.GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eRelay)
                    return 9;
                else if (this.GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eKey)
                    return 10;
                else if (this.GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eGSMModule)
                    return 13;
                else if (this.GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eCALAN)
                    return 15;
            }
            else if (Line == TypeMAGLine.eExternalLine)
            {
                // Both eBUPURIP and ePU on an external line send code 1.
                if (this.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eGrandMag)
                    return 0;
                else if (this.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPURIP)
                    return 1;
                else if (this.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eRelay)
                    return 9;
                else if (this.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eKey)
                    return 10;
                else if (this.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPU)
                    return 14;
                else if (this.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eCALAN)
                    return 15;
                else if (this.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.ePU)
                    return 1;
            }
            // Reached for any unmatched device type, and for any Line value other than eOutLine or
            // eExternalLine.
            return 0xff;
        }
        /// <summary>
        /// Получит структуру строки состояния прибора
        /// </summary>
        /// <returns></returns>
        public DescriptionTypDevice GetDescription()
        {
            // Hands back the DescriptionDevice field itself.
            return DescriptionDevice;
        }
  
        /// <summary>
        /// Добавить состояние ШС
        /// </summary>
        /// <param name="sh">Объект классса InfoShPost</param>
        public void SetAddSh(InfoShPost sh)
        {
            // Zones are added in order, so a zone's position in m_aStateSh is the index used by
            // SetTypSh, SetIndSh and GetIndSh.
            this.m_aStateSh.Add(sh);
        }
     
      
        /// <summary>
        /// Задать тип ШС 
        /// </summary>
        /// <param name="nIndex">Индекс шлейфа</param>
        /// <param name="Typ">Тип ШС</param>
        public void SetTypSh(int nIndex, TypeZone125 Typ)
        {
            // nIndex is zero-based here, unlike SetIndSensor.
            Monitor.Enter(Indlocker);
            this.m_aStateSh[nIndex].m_TypSh = Typ;
            Monitor.Exit(Indlocker);
        }

        /// <summary>
        /// Сбросить состояние ШС 
        /// </summary>
        /// <param name="typ">тип устройства</param>
        public void ResetStateSh(TypeDeviceGM typ)
        {
            // The typ argument is not used. Every zone gets default indication and normal state,
            // and its sensor list becomes readable through GetIndSh again. The collected sensor
            // IDs are not cleared.
            Monitor.Enter(Indlocker);
            for (int i = 0; i < this.m_aStateSh.Count; i++)
            {
                this.m_aStateSh[i].m_bGetNummerSensor = true;
                this.m_aStateSh[i].m_eIndPost = IndPost.eIND_Def;
                this.m_aStateSh[i].m_StateSh = StateSh.eNormal;
            }
            Monitor.Exit(Indlocker);
        }

        /// <summary>
        /// Задать номер извещателя, который выдал тревогу
        /// </summary>
        /// <param name="nIndex"></param>
        /// <param name="nIdSensor"></param>
        public void SetIndSensor(int nIndex, int nIdSensor)
        {
            Monitor.Enter(Indlocker);
            // nIndex is one-based: zone 1 is element 0. A sensor ID is stored only once (value 0),
            // and a repeat ID changes nothing.
            if (!this.m_aStateSh[nIndex-1].m_nNummerSensor.ContainsKey(nIdSensor))
            {
                this.m_aStateSh[nIndex - 1].m_nNummerSensor.Add(nIdSensor, 0);
                // Storing a new sensor hides the sensor list from GetIndSh until SetIndSh or
                // ResetStateSh sets the flag back to true.
                this.m_aStateSh[nIndex - 1].m_bGetNummerSensor = false;
            }
            Monitor.Exit(Indlocker);
        }

        /// <summary>
        /// Задать состояния ШС
        /// </summary>
        /// <param name="nIndex">Индекс шлейфа</param>
        /// <param name="ind">Индикация шлейфа</param>
        /// <param name="sh">Состояние шлейфа</param>
        public void SetIndSh(int nIndex, IndPost ind, StateSh sh)
        {
            Monitor.Enter(Indlocker);
            this.m_aStateSh[nIndex].m_eIndPost = ind;
            this.m_aStateSh[nIndex].m_StateSh = sh;
            // A new zone state makes the collected sensor list readable again.
            this.m_aStateSh[nIndex].m_bGetNummerSensor = true;
            Monitor.Exit(Indlocker);
        }
        /// <summary>
        /// Полусить состояния ШС
        /// </summary>
        /// <param name="nIndex">Индекс шлейфа</param>
        /// <param name="ind">Индикация шлейфа</param>
        /// <param name="sh">Тип шлейфа</param>
        /// <param name="aNummerSensor">Номера сработавших извещателей</param>
        public void GetIndSh(int nIndex, ref IndPost ind, ref TypeZone125 sh, ref Dictionary<int, int> aNummerSensor)
        {
            Monitor.Enter(Indlocker);
            ind = this.m_aStateSh[nIndex].m_eIndPost;
            sh = this.m_aStateSh[nIndex].m_TypSh;
            // When the flag is false, aNummerSensor keeps whatever the caller passed in. When
            // true, the caller receives the same Dictionary object the zone keeps, not a copy, so
            // later changes to it are visible through that reference.
            if (this.m_aStateSh[nIndex].m_bGetNummerSensor)
                aNummerSensor = this.m_aStateSh[nIndex].m_nNummerSensor;
            Monitor.Exit(Indlocker);
        }
        /// <summary>
        /// Получить состояние последнего события
        /// </summary>
        /// <param name="TextStateSh"></param>
        public void SetTextStateSh(ref InfoStateDevice TextStateSh)
        {
            // Despite the Set in its name, this writes the stored last-event state out to the
            // caller through the ref parameter.
            TextStateSh = this.m_TextStateSh;
        }
        /// <summary>
        /// Получить список кнопок ШС и реле, которые были нажаты
        /// </summary>
        /// <param name="aList"></param>
        public void GetClickButton(ref List<bool> aList)
        {
            // The caller receives the field's own List object, so changes made through it change
            // this instance's list.
            aList = this.m_bClickButton;
        }
        /// <summary>
        /// Получить список кнопок ШС КНОПКА ДОСТУП, которые были нажаты
        /// </summary>
        /// <param name="aList"></param>
        public void GetClickButtonZugrif(ref List<bool> aList)
        {
            // Hands out the stored list itself, as GetClickButton does.
            aList = this.m_bClickButtonZugrif;
        }
        /// <summary>
        /// Получить список кнопок ШС и реле
        /// </summary>
        /// <param name="aList"></param>
        public void GetAnzahlClickButton(ref List<int> aList)
        {
            // Also hands out the stored List object rather than a copy.
            aList = this.m_nAnzahlButton;
        }
        /// <summary>
        /// Задать тип внутреннего устройства для GrandMag
        /// </summary>
        /// <param name="devTyp"></param>
        public void SetTypUnterDev(TypeDeviceGM devTyp)
        {
            Monitor.Enter(IndlockerMag);
            // The write is taken under IndlockerMag, so it cannot interleave with GetTypUnterDev.
            this.m_eUnterTypDev = devTyp;
            Monitor.Exit(IndlockerMag);
        }
        /// <summary>
        /// Получить тип внутреннего устройства для GrandMag
        /// </summary>
        /// <returns></returns>
        public TypeDeviceGM GetTypUnterDev()
        {
            Monitor.Enter(IndlockerMag);
            // The value is read under the lock into a local, then returned after the lock is
            // released.
            TypeDeviceGM devTyp = this.m_eUnterTypDev;
            Monitor.Exit(IndlockerMag);
            return devTyp;
        }
    }
}
