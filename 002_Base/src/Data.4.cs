/*
 * Decodes one relay record from a byte packet into one column of a relay settings grid and, where
 * a stored relay entry matches, into that entry as well. The relay number in the packet picks the
 * grid column. The function code, upper-level flag, delay, value and zone bytes fill rows whose
 * positions depend on the panel type: PU, Mag or Grand. A cursor kept in State across calls links
 * the packet to a stored entry: relay 0 restarts it, and every later call takes the next entry,
 * skipping devices that have no relays. Records are therefore expected in sequence with relay 0
 * first, and any exception is logged and swallowed.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Xml.Serialization;
using Base;

namespace Base
{
    internal partial class Data
    {
        /// <summary>
        /// Byte 6 holds the relay number offset by 78, byte 7 the function code, bytes 8 and 9 the
        /// delay and value, and byte 10 the upper-level flag. Bytes 11 to 14 hold zone groups, and
        /// PU panels read only byte 11. Grand and Mag packets need at least 15 bytes and PU packets
        /// at least 12. Type defaults to GMV2Grand, and only the five named panel values ever get a
        /// stored relay entry.
        /// </summary>
        private void SetTactisRelayInDataGrid(byte[] byArray, DataGridView dataGridView, TypeDeviceGM Type = TypeDeviceGM.GMV2Grand)
        {
            // Every step runs inside this try. An exception part way through leaves the grid cells
            // and entry fields written so far, and it skips the cursor increment at the end.
            try
            {

                CInfoAboutRelay aInfoRelay = null;
                ParameterRelay pRelay = null;
                // For example, byte 6 = 81 gives column 3, and 78 gives column 0, which also
                // restarts the cursor. A byte below 78 gives a negative column, so the first grid
                // write throws and lands in the catch.
                int nNumberRelay = byArray[6] - 78;

                // PU panels walk devices 1 to 31. Device 0 is never visited on this branch.
                if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU)
                {
                    if (nNumberRelay == 0)
                    {
                        // Relay 0 starts a new pass over the device list. It takes the first
                        // device's entry 0 without checking whether that device is empty; an empty
                        // device just yields no entry for this record.
                        State.nSaveOldStateIndexDevice125 = 1;
                        State.nSaveOldStateIndexSensor125 = 0;
                        aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        // An index of 32 or more means the walk has passed the last device, so no
                        // entry is matched. If the current device yields null, the cursor stays on
                        // that device.
                        if (State.nSaveOldStateIndexDevice125 < 32)
                            aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            aInfoRelay = null;

                        // The device is used up once the sensor cursor passes its last entry. For
                        // example, a device with 2 entries serves sensor indexes 0 and 1, and on
                        // the third call 1 < 2, so the walk moves on.
                        if (aInfoRelay != null && aInfoRelay.Count() - 1 < State.nSaveOldStateIndexSensor125)
                            do
                            {
                                bool bNull = false;
                                // The walk steps to the next device with entry 0 and keeps
                                // stepping while that device gives null or no entries. It stops at
                                // the first device with entries, or at index 32 with aInfoRelay
                                // null.
                                State.nSaveOldStateIndexDevice125++;
                                State.nSaveOldStateIndexSensor125 = 0;
                                if (State.nSaveOldStateIndexDevice125 < 32)
                                {
                                    aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                                    if (aInfoRelay == null || aInfoRelay.Count() == 0)
                                        bNull = true;
                                }
                                else
                                {
                                    aInfoRelay = null;
                                    bNull = false;
                                }
                                if (!bNull)
                                    break;
                            } while (true);
                    }

                    // With a null pRelay the grid is still filled, but no stored entry changes for
                    // this record.
                    if (aInfoRelay != null && aInfoRelay.Count() > 0)
                        pRelay = aInfoRelay.Get(State.nSaveOldStateIndexSensor125);
                    else
                        pRelay = null;
                }
                else if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                {
                    // Mag uses the same walk starting at device 0, with devices up to 61.
                    if (nNumberRelay == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 0;
                        State.nSaveOldStateIndexSensor125 = 0;
                        aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        // For Mag, 62 marks the end of the device list.
                        if (State.nSaveOldStateIndexDevice125 < 62)
                            aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            aInfoRelay = null;

                        if (aInfoRelay != null && aInfoRelay.Count() - 1 < State.nSaveOldStateIndexSensor125)
                            do
                            {
                                bool bNull = false;
                                State.nSaveOldStateIndexDevice125++;
                                State.nSaveOldStateIndexSensor125 = 0;
                                if (State.nSaveOldStateIndexDevice125 < 62)
                                {
                                    aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                                    if (aInfoRelay == null || aInfoRelay.Count() == 0)
                                        bNull = true;
                                }
                                else
                                {
                                    aInfoRelay = null;
                                    bNull = false;
                                }
                                if (!bNull)
                                    break;
                            } while (true);
                    }

                    if (aInfoRelay != null && aInfoRelay.Count() > 0)
                        pRelay = aInfoRelay.Get(State.nSaveOldStateIndexSensor125);
                    else
                        pRelay = null;
                }
                else if (Type == TypeDeviceGM.GMV2Grand)
                {
                    // Grand also starts at device 0 and stops at 32, like PU's limit.
                    if (nNumberRelay == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 0;
                        State.nSaveOldStateIndexSensor125 = 0;
                        aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        if (State.nSaveOldStateIndexDevice125 < 32)
                            aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            aInfoRelay = null;

                        if (aInfoRelay != null && aInfoRelay.Count() - 1 < State.nSaveOldStateIndexSensor125)
                            do
                            {
                                bool bNull = false;
                                State.nSaveOldStateIndexDevice125++;
                                State.nSaveOldStateIndexSensor125 = 0;
                                if (State.nSaveOldStateIndexDevice125 < 32)
                                {
                                    aInfoRelay = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                                    if (aInfoRelay == null || aInfoRelay.Count() == 0)
                                        bNull = true;
                                }
                                else
                                {
                                    aInfoRelay = null;
                                    bNull = false;
                                }
                                if (!bNull)
                                    break;
                            } while (true);
                    }

                    if (aInfoRelay != null && aInfoRelay.Count() > 0)
                        pRelay = aInfoRelay.Get(State.nSaveOldStateIndexSensor125);
                    else
                        pRelay = null;
                }



                //для всех видов очищаем эту колонку таблицы
                if (Type == TypeDeviceGM.GMV2Grand)
                {
                    // Every function checkbox in this column is cleared first, so that exactly one
                    // function row ends up checked. Grand uses grid rows 1 to 8, Mag rows 1 to 9,
                    // PU rows 1 to 6.
                    for (int index = 0; index < 8; index++)
                        dataGridView.Rows[index + 1].Cells[nNumberRelay].Value = false;
                }
                else
                {
                    // Mag clears rows 1 to 9. Every other type not handled above clears rows 1 to
                    // 6.
                    for (int index = 0; index < ((Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) ? 9 : 6); index++)
                        dataGridView.Rows[index + 1].Cells[nNumberRelay].Value = false;
                }

                //не используется
                if (byArray[7] == 0)
                {
                    // Code 0 checks row 1. The entry records the same row in nIndex, so nIndex
                    // always mirrors the checked grid row.
                    SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Not_used);
                    dataGridView.Rows[1].Cells[nNumberRelay].Value = true;


                    // This condition lists the same five types as the walk. For any other type
                    // pRelay is already null.
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Not_used;
                            pRelay.nIndex = 1;
                        }
                    }
                }

                //пожар
                if (byArray[7] == 8)
                {
                    // Code 8 maps to Firefighter in row 4 on Grand, and to Fire in row 3 on PU and
                    // row 4 on Mag. Any other type gets no call for this code.
                    if (Type == TypeDeviceGM.GMV2Grand)
                    {
                        SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Firefighter);
                        dataGridView.Rows[4].Cells[nNumberRelay].Value = true;


                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Firefighter;
                            pRelay.nIndex = 4;
                        }
                    }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU)
                    {
                        SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Fire);
                        dataGridView.Rows[3].Cells[nNumberRelay].Value = true;


                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Fire;
                            pRelay.nIndex = 3;
                        }
                    }
                    else if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Fire);
                        dataGridView.Rows[4].Cells[nNumberRelay].Value = true;


                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Fire;
                            pRelay.nIndex = 4;
                        }
                    }
                }

                //неисправность
                if (byArray[7] == 9)
                {
                    // The fault row is 6 on PU, 9 on Mag and 7 on Grand. Each of these is the last
                    // function row for that panel.
                    SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Fault);
                    int nIndexFault = 6;
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        nIndexFault = 9;
                    else if (Type == TypeDeviceGM.GMV2Grand)
                        nIndexFault = 7;

                    dataGridView.Rows[nIndexFault].Cells[nNumberRelay].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Fault;
                            pRelay.nIndex = nIndexFault;
                        }
                    }
                }

                //охранный
                if (byArray[7] == 10)
                {
                    // Protective uses row 2 on every panel type.
                    SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Protective);
                    dataGridView.Rows[2].Cells[nNumberRelay].Value = true;


                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Protective;
                            pRelay.nIndex = 2;
                        }
                    }
                }

                //охранно тревожный
                if (byArray[7] == 11)
                {
                    // Row 3 is the same row that Fire uses on PU panels.
                    SetTypeRelay(nNumberRelay, TypeRelayDevice.m_ProtectiveAlarm);
                    dataGridView.Rows[3].Cells[nNumberRelay].Value = true;


                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_ProtectiveAlarm;
                            pRelay.nIndex = 3;
                        }
                    }
                }

                //технологический
                if (byArray[7] == 12)
                {
                    // Technological sits in row 5, or row 6 on Grand.
                    SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Technological);
                    int nIndeTechn = 5;
                    if (Type == TypeDeviceGM.GMV2Grand)
                        nIndeTechn = 6;

                    dataGridView.Rows[nIndeTechn].Cells[nNumberRelay].Value = true;
                    // PU panels are left out here, so on PU this code only sets the grid cell and
                    // SetTypeRelay, and the stored entry keeps its old function.
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag || Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Technological;
                            pRelay.nIndex = nIndeTechn;
                        }
                    }
                }

                //внимание
                if (byArray[7] == 13)
                {
                    SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Attention);
                    int nIndAttention = 2;
                    // Attention sits in row 2 on PU panels, row 6 on Mag and row 5 on Grand.
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        nIndAttention = 6;
                    else if (Type == TypeDeviceGM.GMV2Grand)
                        nIndAttention = 5;

                    dataGridView.Rows[nIndAttention].Cells[nNumberRelay].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Attention;
                            pRelay.nIndex = nIndAttention;
                        }
                    }
                }

                //пуск
                if (byArray[7] == 14)
                {
                    // Start uses row 4, or row 7 on Mag. On Grand, row 4 is also the Firefighter
                    // row.
                    SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Start);
                    int nIndStart = 4;
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        nIndStart = 7;

                    dataGridView.Rows[nIndStart].Cells[nNumberRelay].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Start;
                            pRelay.nIndex = nIndStart;
                        }
                    }
                }

                //запуск
                if (byArray[7] == 15)
                {
                    // Starting uses row 4, or row 8 on Mag. On PU and Grand it shares row 4 with
                    // Start.
                    SetTypeRelay(nNumberRelay, TypeRelayDevice.m_Starting);
                    int nIndStarting = 4;
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        nIndStarting = 8;

                    dataGridView.Rows[nIndStarting].Cells[nNumberRelay].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.Relay = TypeRelayDevice.m_Starting;
                            pRelay.nIndex = nIndStarting;
                        }
                    }
                }



                //верхний уровень
                if (Type != TypeDeviceGM.GMV2Mag && Type != TypeDeviceGM.GMV3Mag)
                {
                    int nIndUpLevel = 7;
                    if (Type == TypeDeviceGM.GMV2Grand)
                        nIndUpLevel = 8;

                    // Any non-zero value in byte 10 checks the upper-level box. On PU panels it
                    // goes in row 7, on Grand in row 8; Mag panels have no such row.
                    dataGridView.Rows[nIndUpLevel].Cells[nNumberRelay].Value =
                   (byArray[10] == 0) ? false : true;

                    // Mag panels never reach this block, so bUpLevel is written only for PU and
                    // Grand.
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        if (pRelay != null)
                        {
                            pRelay.bUpLevel = (byArray[10] == 0) ? false : true;
                        }
                    }
                }

                // Delay and value go into rows nIndex+1 and nIndex+2. For example, on Grand nIndex
                // is 8, so byte 8 lands in row 9 and byte 9 in row 10. On PU panels they land in
                // rows 8 and 9, on Mag in rows 10 and 11.
                int nIndex = 7;
                if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                    Type == TypeDeviceGM.GMV2Grand)
                    nIndex = (Type == TypeDeviceGM.GMV2Grand) ? 8 : 9;


                // Pass 1 copies byte 8 (delay) and pass 2 copies byte 9 (value). The raw byte goes
                // into the grid cell unchanged.
                for (int i = 1; i < 3; i++)
                {
                    dataGridView.Rows[nIndex + i].Cells[nNumberRelay].Value = byArray[7 + i];
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                        Type == TypeDeviceGM.GMV2Grand)
                    {
                        switch (i)
                        {
                            case 1: //задержка
                                if (pRelay != null)
                                {
                                    pRelay.uDelay = byArray[7 + i];
                                }
                                break;
                            case 2: //значение
                                if (pRelay != null)
                                {
                                    pRelay.uValue = byArray[7 + i];
                                }
                                break;
                        }
                    }
                }

                // n is the grid row of zone 0. On PU it is fixed at 10, the row right after the
                // value row 9; Mag and Grand take their offsets from State.
                int n = 10;
                if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                {
                    n = State.usOffsetForShReleayMAG;
                }
                if (Type == TypeDeviceGM.GMV2Grand)
                {
                    n = State.usOffsetForShReleayGM;
                }

                //shleif
                string ConvertNumber = showings(byArray[11]);
                // Zone i reads character 7 - i of the string from showings, so zone 0 comes from
                // the last character and zone 7 from the first. Each character goes through
                // Convert.ToInt32 and then Convert.ToBoolean, so only "0" clears the box.
                for (int i = 0; i < 8; i++)
                {
                    dataGridView.Rows[n + i].Cells[nNumberRelay].Value = Convert.ToBoolean(Convert.ToInt32(ConvertNumber[7 - i].ToString()));
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {

                        if (pRelay != null)
                        {
                            // When the whole byte is zero, PU and Mag store 1 for all eight zones
                            // of this group, whatever the grid shows. Otherwise each zone takes
                            // the digit of its character.
                            pRelay.CheckZone[i] = (byArray[11] == 0) ? 1 : Convert.ToInt32(ConvertNumber[7 - i].ToString());
                        }
                    }
                    else if (Type == TypeDeviceGM.GMV2Grand)
                    {

                        if (pRelay != null)
                        {
                            // On Grand a zero byte stores 0 for all eight zones instead.
                            pRelay.CheckZone[i] = (byArray[11] == 0) ? 0 : Convert.ToInt32(ConvertNumber[7 - i].ToString());
                        }
                    }
                }
                // Only Grand and Mag carry zones 8 to 31 in bytes 12 to 14. PU panels stop at zone
                // 7.
                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                {
                    ConvertNumber = showings(byArray[12]);
                    // Zone i here reads character 15 - i of byte 12's string. For example, zone 8
                    // comes from character 7 and zone 15 from character 0.
                    for (int i = 8; i < 16; i++)
                    {
                        dataGridView.Rows[n + i].Cells[nNumberRelay].Value = Convert.ToBoolean(Convert.ToInt32(ConvertNumber[15 - i].ToString()));
                        if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        {

                            if (pRelay != null)
                            {
                                pRelay.CheckZone[i] = (byArray[12] == 0) ? 1 : Convert.ToInt32(ConvertNumber[15 - i].ToString());
                            }
                        }
                        else if (Type == TypeDeviceGM.GMV2Grand)
                        {

                            if (pRelay != null)
                            {
                                pRelay.CheckZone[i] = (byArray[12] == 0) ? 0 : Convert.ToInt32(ConvertNumber[15 - i].ToString());
                            }
                        }
                    }
                    ConvertNumber = showings(byArray[13]);
                    for (int i = 16; i < 24; i++)
                    {
                        // Byte 13 covers zones 16 to 23 with the same reversed order, character 23
                        // - i.
                        dataGridView.Rows[n + i].Cells[nNumberRelay].Value = Convert.ToBoolean(Convert.ToInt32(ConvertNumber[23 - i].ToString()));
                        if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        {

                            if (pRelay != null)
                            {
                                pRelay.CheckZone[i] = (byArray[13] == 0) ? 1 : Convert.ToInt32(ConvertNumber[23 - i].ToString());
                            }
                        }
                        else if (Type == TypeDeviceGM.GMV2Grand)
                        {
                            if (pRelay != null)
                            {
                                pRelay.CheckZone[i] = (byArray[13] == 0) ? 0 : Convert.ToInt32(ConvertNumber[23 - i].ToString());
                            }
                        }
                    }

                    ConvertNumber = showings(byArray[14]);
                    // This is the number of zone rows the grid actually has. For example, with n =
                    // 20 and 48 rows it is 28, so zones 24 to 27 are filled and 28 to 31 are
                    // skipped, both in the grid and in CheckZone.
                    int MaxSensorIndex = dataGridView.RowCount - n;
                    for (int i = 24; i < 32; i++)
                    {
                        if (MaxSensorIndex > i)
                        {
                            dataGridView.Rows[n + i].Cells[nNumberRelay].Value =
                                Convert.ToBoolean(Convert.ToInt32(ConvertNumber[31 - i].ToString()));

                            if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                            {
                                if (pRelay != null)
                                {
                                    pRelay.CheckZone[i] = (byArray[14] == 0) ? 1 : Convert.ToInt32(ConvertNumber[31 - i].ToString());
                                }
                            }
                            else if (Type == TypeDeviceGM.GMV2Grand)
                            {

                                if (pRelay != null)
                                {
                                    pRelay.CheckZone[i] = (byArray[14] == 0) ? 0 : Convert.ToInt32(ConvertNumber[31 - i].ToString());
                                }
                            }
                        }
                    }

                }
                if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU ||
                    Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag ||
                    Type == TypeDeviceGM.GMV2Grand)
                {
                    // This moves the cursor to the next entry of the current device, ready for the
                    // next record. Because it runs last in the try, a record that throws does not
                    // use up an entry.
                    State.nSaveOldStateIndexSensor125++;
                }

            }
            catch (Exception Ex)
            {
                // The exception is only logged, so the caller is not told that the record was
                // applied in part.
                CError.WriteErrorFile(Ex, true);
            }
        }
    }
}
