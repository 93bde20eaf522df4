/*
 * Decodes byte frames read from the device into grid columns and, for key settings, into a
 * parallel model of per-device key entries. Byte 6 of each frame picks the grid column: minus 42
 * for keys, minus 200 for phone numbers, and as is for loop tactics. Byte 7 selects the chosen
 * type, and later bytes carry flags and zone digits that become checkbox rows. The key method
 * keeps a cursor in State across calls and resets it only on column 0, so frames are expected in
 * sequence from that column. Every method catches its exceptions and logs them through CError
 * instead of throwing, so cells already written before a failure stay as they are.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Base
{
    /// <summary>
    /// Класс работы с данными с приборов
    /// </summary>
    partial class Data
    {
        /// <summary>
        /// Устанавливает данные о Ключах в таблице грида
        /// </summary>
        /// <param name="byArray">Массив данных считаных с ППКОП</param>
        /// <param name="dataGridView">Таблица грида куда записываются данные</param>
        private void SetTactisKeyInDataGrid(byte[] byArray, DataGridView dataGridView, TypeDeviceGM Type = TypeDeviceGM.GMV2Grand)
        {
            // Any exception below is logged at the end of the method and not rethrown. Grid cells
            // and model fields set before the failing line keep their new values.
            try
            {
                // cTmp holds the key list of the device the cursor points at, and cParam holds the
                // single entry this frame fills. Both stay null for types outside the PU, Mag and
                // Grand families, so for those types only the grid is updated.
                CInfoAboutKey cTmp = null;
                ParameterKey cParam = null;

                // Byte 6 carries the grid column shifted by 42. For example, 42 gives column 0 and
                // 45 gives column 3.
                int nIndexData = byArray[6] - 42;

                // The three family branches walk a cursor kept in State:
                // nSaveOldStateIndexDevice125 picks a device and nSaveOldStateIndexSensor125 picks
                // an entry in that device's key list. Each frame consumes one entry, and the
                // counter increment at the end of the try moves the cursor to the next entry.
                if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU)
                {
                    // Column 0 starts a new pass. For PU the walk begins at device 1, while Mag
                    // and Grand begin at device 0.
                    if (nIndexData == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 1;
                        State.nSaveOldStateIndexSensor125 = 0;
                        cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        // 32 is the exclusive bound on device indices for PU, and Grand uses the
                        // same bound. Once the cursor reaches it, no list is fetched and cParam
                        // stays null.
                        if (State.nSaveOldStateIndexDevice125 < 32)
                        {
                            cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                        }
                        else { cTmp = null; }
                        // Count() - 1 < sensor index means the previous call used the last entry
                        // of this device. For example, with a three-entry list the index is 3
                        // after three frames, so the cursor moves on to the next device.
                        if (cTmp != null && cTmp.Count() - 1 < State.nSaveOldStateIndexSensor125)
                        {
                            bool breakOut;
                            // The loop advances one device at a time and resets the entry index to
                            // 0. It repeats while the fetched list is null or empty, so devices
                            // without keys are skipped. It stops either on a non-empty list or at
                            // the bound.
                            do
                            {
                                breakOut = false;
                                State.nSaveOldStateIndexDevice125++;
                                State.nSaveOldStateIndexSensor125 = 0;
                                if (State.nSaveOldStateIndexDevice125 < 32)
                                {
                                    cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                                    if (cTmp == null || cTmp.Count() == 0)
                                    {
                                        breakOut = true;
                                    }
                                }
                                else
                                {
                                    // Reaching the bound ends the walk with no list. The frame
                                    // still updates the grid, but no model entry is changed.
                                    cTmp = null;
                                    breakOut = false;
                                }
                            }
                            while (breakOut);
                        }
                    }
                    // The entry at the current index is the one this frame describes. With no list
                    // left, cParam is null and every later model write is skipped by its null
                    // check.
                    if (cTmp != null && cTmp.Count() > 0) { cParam = cTmp.Get(State.nSaveOldStateIndexSensor125); }
                    else { cParam = null; }
                }
                else if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                {
                    // Mag walks the same way as PU, except that a pass starts at device 0 and the
                    // device bound is 62.
                    if (nIndexData == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 0;
                        State.nSaveOldStateIndexSensor125 = 0;
                        cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        // The 62 bound applies both here and inside the advancing loop. A Mag pass
                        // can therefore cover up to 62 devices, against 32 for PU and Grand.
                        if (State.nSaveOldStateIndexDevice125 < 62)
                        {
                            cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                        }
                        else { cTmp = null; }
                        if (cTmp != null && cTmp.Count() - 1 < State.nSaveOldStateIndexSensor125)
                        {
                            bool breakOut;
                            do
                            {
                                breakOut = false;
                                State.nSaveOldStateIndexDevice125++;
                                State.nSaveOldStateIndexSensor125 = 0;
                                if (State.nSaveOldStateIndexDevice125 < 62)
                                {
                                    cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                                    if (cTmp == null || cTmp.Count() == 0)
                                    {
                                        breakOut = true;
                                    }
                                }
                                else
                                {
                                    cTmp = null;
                                    breakOut = false;
                                }
                            }
                            while (breakOut);
                        }
                    }
                    if (cTmp != null && cTmp.Count() > 0) { cParam = cTmp.Get(State.nSaveOldStateIndexSensor125); }
                    else { cParam = null; }
                }
                else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
                {
                    // Grand walks the same way as PU, with the device bound 32, except that a pass
                    // starts at device 0.
                    if (nIndexData == 0)
                {
                    State.nSaveOldStateIndexDevice125 = 0;
                    State.nSaveOldStateIndexSensor125 = 0;
                        cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                }
                else
                {
                        if (State.nSaveOldStateIndexDevice125 < 32)
                    {
                            cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else { cTmp = null; }
                        if (cTmp != null && cTmp.Count() - 1 < State.nSaveOldStateIndexSensor125)
                    {
                        bool breakOut;
                        do
                        {
                            breakOut = false;
                            State.nSaveOldStateIndexDevice125++;
                            State.nSaveOldStateIndexSensor125 = 0;
                                if (State.nSaveOldStateIndexDevice125 < 32)
                            {
                                    cTmp = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                                    if (cTmp == null || cTmp.Count() == 0)
                                {
                                    breakOut = true;
                                }
                            }
                            else
                            {
                                    cTmp = null;
                                breakOut = false;
                            }
                        }
                        while (breakOut);
                    }
                }
                    if (cTmp != null && cTmp.Count() > 0) { cParam = cTmp.Get(State.nSaveOldStateIndexSensor125); }
                    else { cParam = null; }
                }
                {
                    // The type rows in this column are cleared before one is ticked: rows 1 to 10
                    // for Grand and rows 1 to 15 for every other type. For a PU frame in column 3,
                    // rows 1 to 15 of column 3 become false.
                    int nUpDown = ((Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand) ? 10 : 15);
                    for (int i = 0; i < nUpDown; i++)
                    {
                        dataGridView.Rows[i + 1].Cells[nIndexData].Value = false;
                    }
                }

                // Byte 7 is the key type code. Each matching block calls SetTypeKey for the
                // column, ticks one row and stores the type and that row in cParam. The row a code
                // lands on depends on the device family. Codes 0 to 9 and 12 to 18 are tested. For
                // any other code, no SetTypeKey call is made and the type rows stay cleared.
                if (byArray[7] == 0)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Not_used);
                    dataGridView.Rows[1].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            // nIndex records the grid row the type is shown on, so the model entry
                            // and the grid agree. Code 0 uses row 1 for every family.
                            cParam.Key = TypeKeyDevice.m_Not_used; cParam.nIndex = 1;
                        }
                    }
                }
                // Code 1 also uses one row, row 2, for every family.
                if (byArray[7] == 1)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_LightAlarm);
                    dataGridView.Rows[2].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_LightAlarm; cParam.nIndex = 2;
                        }
                    }
                }
                if (byArray[7] == 2)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Siren_5m);
                    int nIndexRow = 3;
                    // Code 2 uses row 3 except on Mag, where it moves to row 4.
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 4; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Siren_5m; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 3)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Siren_Const);
                    int nIndexRow = -1;
                    // Code 3 uses row 4 on Grand, row 2 on PU and row 3 on Mag. On Mag, codes 2
                    // and 3 therefore sit in the reverse order of Grand.
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand) { nIndexRow = 4; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 2; }
                    else if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 3; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Siren_Const; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 4)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Exit_var1);
                    int nIndexRow = -1;
                    // Exit variants go to rows 5 and 6 on Grand and Mag, but to rows 13 and 14 on
                    // PU. The PU layout places them after its other types.
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    { nIndexRow = 5; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 13; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Exit_var1; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 5)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Exit_var2);
                    int nIndexRow = -1;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    { nIndexRow = 6; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 14; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Exit_var2; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 6)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Voice_Messaging);
                    int nIndexRow = -1;
                    // Voice codes 6 and 7 use rows 7 and 8 on Grand and Mag, and rows 4 and 5 on
                    // PU.
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    { nIndexRow = 7; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 4; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Voice_Messaging; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 7)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Voice_Messaging_5m);
                    int nIndexRow = -1;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    { nIndexRow = 8; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 5; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Voice_Messaging_5m; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 8)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Fire);
                    int nIndexRow = -1;
                    // Code 8 uses row 11 on Mag, row 7 on PU and row 10 on Grand.
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 11; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 7; }
                    else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand) { nIndexRow = 10; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Fire; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 12)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Technological);
                    int nIndexRow = -1;
                    // Code 12 has a row only for Grand and Mag (row 9), and the model entry is
                    // updated only for those families.
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    { nIndexRow = 9; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Technological; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 9)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Fault);
                    int nIndexRow = -1;
                    // Code 9 uses row 12 on Grand, row 16 on Mag and row 15 on PU, each beyond the
                    // cleared range for that family except on PU.
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand) { nIndexRow = 12; }
                    else if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 16; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 15; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Fault; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 13)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Attention);
                    int nIndexRow = -1;
                    // Code 13 uses row 10 on Mag, row 6 on PU and row 11 on Grand.
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 10; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 6; }
                    else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand) { nIndexRow = 11; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                        || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Attention; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 14)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Start);
                    int nIndexRow = -1;
                    // Codes 14 to 17 have rows only for Mag (rows 12 to 15) and PU (rows 8 to 11),
                    // and only those families update the model entry.
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 12; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 8; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Start; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 15)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_Starting);
                    int nIndexRow = -1;
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 13; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 9; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_Starting; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 16)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_AutomationOff);
                    int nIndexRow = -1;
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 14; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 10; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_AutomationOff; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 17)
                {
                    SetTypeKey(nIndexData, TypeKeyDevice.m_GoAway);
                    int nIndexRow = -1;
                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nIndexRow = 15; }
                    else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nIndexRow = 11; }
                    dataGridView.Rows[nIndexRow].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_GoAway; cParam.nIndex = nIndexRow;
                        }
                    }
                }
                if (byArray[7] == 18)
                {
                    // Code 18 always ticks row 12, but only PU copies it into the model entry.
                    SetTypeKey(nIndexData, TypeKeyDevice.m_NoCome);
                    dataGridView.Rows[12].Cells[nIndexData].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU)
                    {
                        if (cParam != null)
                        {
                            cParam.Key = TypeKeyDevice.m_NoCome; cParam.nIndex = 12;
                        }
                    }
                }

                // A nonzero byte 10 ticks one flag row placed before the zone rows. For PU this is
                // usOffsetForShKeyPU - 1, and Mag has no such row.
                if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU)
                {
                    dataGridView.Rows[State.usOffsetForShKeyPU - 1].Cells[nIndexData].Value = ((byArray[10] == 0x00) ? false : true);
                }
                else if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { }
                else
                {
                    // GMV3Grand places the flag just before its zone rows at usOffsetForShKeyGM -
                    // 1. GMV2Grand and any type outside the three families use the fixed row 11.
                    if (Type == TypeDeviceGM.GMV3Grand)
                    {
                        dataGridView.Rows[State.usOffsetForShKeyGM - 1].Cells[nIndexData].Value = ((byArray[10] == 0x00) ? false : true);
                    }
                    else
                    {
                        dataGridView.Rows[11].Cells[nIndexData].Value = ((byArray[10] == 0x00) ? false : true);
                    }
                }
                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                    || Type == TypeDeviceGM.GMV3_PU)
                {
                    // The same flag is copied into bUpLevel only for Grand and PU. Mag entries
                    // keep their previous value.
                    if (cParam != null) { cParam.bUpLevel = ((byArray[10] == 0x00) ? false : true); }
                }

                // nTmpOffset is the first zone row. The value 12 applies only to types outside the
                // three families, which each take their offset from State.
                int nTmpOffset = 12;
                if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU) { nTmpOffset = State.usOffsetForShKeyPU; }
                if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag) { nTmpOffset = State.usOffsetForShKeyMAG; }
                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand) { nTmpOffset = State.usOffsetForShKeyGM; }

                // showings turns byte 11 into a string whose characters are each parsed as an
                // integer and then as a boolean, so each must be a digit character. The string is
                // read from index 7 down: i = 0 reads str[7] into row nTmpOffset, and i = 7 reads
                // str[0] into row nTmpOffset + 7.
                string str = showings(byArray[11]);
                for (int i = 0; i < 8; i++)
                {
                    dataGridView.Rows[nTmpOffset + i].Cells[nIndexData].Value = System.Convert.ToBoolean(System.Convert.ToInt32(str[(7 - i)].ToString()));
                    if (cParam != null)
                    {
                        if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        {
                            // For PU and Mag, a byte 11 of zero makes the model store 1 for all
                            // eight zones, whatever the parsed character. Otherwise the model
                            // stores the parsed digit, so the grid and the model differ only in
                            // the zero-byte case.
                            cParam.CheckZone[i] = (byArray[11] == 0x00 ? 1 : Convert.ToInt32(str[(7 - i)].ToString()));
                        }
                        else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
                        {
                            // Grand takes the opposite default: a zero byte gives 0 in every model
                            // zone.
                            cParam.CheckZone[i] = (byArray[11] == 0x00 ? 0 : Convert.ToInt32(str[(7 - i)].ToString()));
                        }
                    }
                }
                // Only Grand and Mag have zones beyond 8. Bytes 12, 13 and 14 fill zones 9..16,
                // 17..24 and 25..32 in the same last-character-first order, and the zero test for
                // the model looks at each zone's own byte.
                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                {
                    // Byte 12 drives zones 9 to 16. Character 15 - i maps i = 8 to str[7] and i =
                    // 15 to str[0].
                    str = showings(byArray[12]);
                    for (int i = 8; i < 16; i++)
                    {
                        dataGridView.Rows[nTmpOffset + i].Cells[nIndexData].Value = System.Convert.ToBoolean(System.Convert.ToInt32(str[(15 - i)].ToString()));
                        if (cParam != null)
                        {
                            if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                    {
                                cParam.CheckZone[i] = (byArray[12] == 0x00 ? 1 : Convert.ToInt32(str[(15 - i)].ToString()));
                            }
                            else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
                            {
                                cParam.CheckZone[i] = (byArray[12] == 0x00 ? 0 : Convert.ToInt32(str[(15 - i)].ToString()));
                            }
                        }
                    }

                    // Byte 13 drives zones 17 to 24 with index 23 - i. For example, i = 16 reads
                    // str[7].
                    str = showings(byArray[13]);
                    for (int i = 16; i < 24; i++)
                    {
                        dataGridView.Rows[nTmpOffset + i].Cells[nIndexData].Value = System.Convert.ToBoolean(System.Convert.ToInt32(str[(23 - i)].ToString()));
                        if (cParam != null)
                        {
                            if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        {
                                cParam.CheckZone[i] = (byArray[13] == 0x00 ? 1 : Convert.ToInt32(str[(23 - i)].ToString()));
                            }
                            else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
                            {
                                cParam.CheckZone[i] = (byArray[13] == 0x00 ? 0 : Convert.ToInt32(str[(23 - i)].ToString()));
                            }
                        }
                    }

                    str = showings(byArray[14]);
                    // n is the number of grid rows from nTmpOffset to the end of the grid, and
                    // zones 25 to 32 are written only while such a row exists. With RowCount 50
                    // and nTmpOffset 20, n is 30, so i = 24 to 29 are written and i = 30 and 31
                    // are skipped for both the grid and the model.
                    int n = dataGridView.RowCount - nTmpOffset;
                    for (int i = 24; i < 32; i++)
                    {
                        if (n > i)
                    {
                            dataGridView.Rows[nTmpOffset + i].Cells[nIndexData].Value = System.Convert.ToBoolean(System.Convert.ToInt32(str[(31 - i)].ToString()));
                            if (cParam != null)
                        {
                                if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                            {
                                    cParam.CheckZone[i] = (byArray[14] == 0x00 ? 1 : Convert.ToInt32(str[(31 - i)].ToString()));
                            }
                                else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
                            {
                                    cParam.CheckZone[i] = (byArray[14] == 0x00 ? 0 : Convert.ToInt32(str[(31 - i)].ToString()));
                            }
                        }
                    }
                    }
                }

                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2_PU
                    || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                {
                    // Advancing the entry index makes the next frame for a nonzero column take the
                    // next entry, or trigger the device advance above. Because this is the last
                    // statement in the try, a frame that throws earlier leaves the cursor where it
                    // was.
                    State.nSaveOldStateIndexSensor125++;
                }
            }
            catch (Exception e)
            {
                // The error is logged and the method returns normally, so the caller cannot tell a
                // failed frame from a successful one.
                CError.WriteErrorFile(e, true);
            }
        }

        /// <summary>
        /// Устанавливает данные о тактиках в таблице грида
        /// </summary>
        /// <param name="byArray">Массив данных считаных с ППКОП</param>
        /// <param name="dataGridView">Таблица грида куда записываются данные</param>
        /// <param name="ListDataGrid">Список таблиц грида куда необходимо записать данные для устройства из ППКОП</param>
        private void SetTactisInDataGrid(byte[] byArray, DataGridView dataGridView, List<DataGridView> ListDataGrid = null)
        {
            // Any exception is logged in the catch, and cells already set keep their values.
            try
            {
                // Byte 6 is used directly as the column here, with no offset. Rows 1 to 4 hold the
                // four tactic kinds and are cleared so that only one ends up ticked.
                for (int l = 1; l < 5; l++)
                {
                    dataGridView.Rows[l].Cells[byArray[6]].Value = false;
                }
                // The kind comes from DescriptionDevice.NameTactik at the index CorectIndex
                // computes from byte 7. Any name other than fire ("Пожарный"), technological
                // ("Технологический") or not used ("Не используется") is treated as protective.
                // NameTactik is looked up again for each comparison.
                if (DescriptionDevice.NameTactik[CorectIndex(byArray[7])] != "Пожарный" && DescriptionDevice.NameTactik[CorectIndex(byArray[7])] != "Технологический" && DescriptionDevice.NameTactik[CorectIndex(byArray[7])] != "Не используется")
                {
                    dataGridView.Rows[1].Cells[byArray[6]].Value = true;
                    // Row 0 is the column header cell, and its colour follows the kind:
                    // GetColorSH(0) for protective, 1 for fire, 2 for technological and 3 for not
                    // used.
                    dataGridView.Rows[0].Cells[byArray[6]].Style.BackColor = GetColorSH(0);
                    SetTypeSH((byte)(byArray[6]), TypeShDevice.m_Protective);

                    // Byte 9 becomes a digit string spread over rows 5 to 12. The row is 4 + i and
                    // the character is 8 - i, so i = 1 puts str[7] in row 5 and i = 8 puts str[0]
                    // in row 12.
                    string str = showings(byArray[9]);
                    for (int i = 1; i < 9; i++)
                    {
                        dataGridView.Rows[4 + i].Cells[byArray[6]].Value = System.Convert.ToBoolean(System.Convert.ToInt32(str[(8 - i)].ToString()));
                    }

                    // Bytes 10, 11 and 12 go as numbers into rows 19, 20 and 21. Byte 12 is
                    // multiplied by 10 first, so a value of 3 is shown as 30.
                    for (int i = 10; i < 13; i++)
                    {
                        if (i == 12) { dataGridView.Rows[i + 9].Cells[byArray[6]].Value = byArray[i] * 10; }
                        else { dataGridView.Rows[i + 9].Cells[byArray[6]].Value = byArray[i]; }
                    }
                }
                else if (DescriptionDevice.NameTactik[CorectIndex(byArray[7])] == "Пожарный")
                {
                    dataGridView.Rows[2].Cells[byArray[6]].Value = true;
                    dataGridView.Rows[0].Cells[byArray[6]].Style.BackColor = GetColorSH(1);
                    SetTypeSH((byte)(byArray[6]), TypeShDevice.m_Firefighter);
                    string str = showings(byArray[9]);
                    // A fire tactic reads only two characters of the byte 9 string: str[1] goes to
                    // row 11 and str[7] goes to row 13.
                    dataGridView.Rows[11].Cells[byArray[6]].Value = System.Convert.ToBoolean(System.Convert.ToInt32(str[1].ToString()));
                    dataGridView.Rows[13].Cells[byArray[6]].Value = System.Convert.ToBoolean(System.Convert.ToInt32(str[7].ToString()));
                }
                else if (DescriptionDevice.NameTactik[CorectIndex(byArray[7])] == "Технологический")
                {
                    dataGridView.Rows[3].Cells[byArray[6]].Value = true;
                    dataGridView.Rows[0].Cells[byArray[6]].Style.BackColor = GetColorSH(2);
                    SetTypeSH((byte)(byArray[6]), TypeShDevice.m_Technological);
                    string str = showings(byArray[9]);
                    // A technological tactic reads only str[7] of the byte 9 string, into row 14.
                    dataGridView.Rows[14].Cells[byArray[6]].Value = System.Convert.ToBoolean(System.Convert.ToInt32(str[7].ToString()));
                }
                else
                {
                    // This branch is reached only when the name is "Не используется", because
                    // every other unmatched name took the protective branch.
                    SetTypeSH((byte)(byArray[6]), TypeShDevice.m_Not_used);
                    dataGridView.Rows[0].Cells[byArray[6]].Style.BackColor = GetColorSH(3);
                    dataGridView.Rows[4].Cells[byArray[6]].Value = true;
                }
                // Rows 16 to 18 hold the three beep choices and are cleared before one is ticked,
                // whatever the tactic kind.
                for (int k = 16; k < 19; k++)
                {
                    dataGridView.Rows[k].Cells[byArray[6]].Value = false;
                }

                // Byte 14 indexes NameOutBeep directly, without CorectIndex. "ВНУТ" (internal)
                // ticks row 16, "НЕТ" (no) ticks row 17, and any other name counts as m_Yes on row
                // 18.
                if (DescriptionDevice.NameOutBeep[byArray[14]] == "ВНУТ")
                {
                    SetTypeBeep((byte)(byArray[6]), TypeBreakBeep.m_In);
                    dataGridView.Rows[16].Cells[byArray[6]].Value = true;
                }
                else if (DescriptionDevice.NameOutBeep[byArray[14]] == "НЕТ")
                {
                    SetTypeBeep((byte)(byArray[6]), TypeBreakBeep.m_No);
                    dataGridView.Rows[17].Cells[byArray[6]].Value = true;
                }
                else
                {
                    SetTypeBeep((byte)(byArray[6]), TypeBreakBeep.m_Yes);
                    dataGridView.Rows[18].Cells[byArray[6]].Value = true;
                }
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so the header colour and rows set before
                // the failure remain.
                CError.WriteErrorFile(e, true);
            }
        }


        /// <summary>
        /// Записывает номер телефона в таблицу грида
        /// </summary>
        private void SetNumberTelefon(byte[] byArray, DataGridView dataGridView, TypeDeviceGM Type = TypeDeviceGM.GMV2Grand)
        {
            // GetNumberTelefon returns null when all eleven positions are blank, so such a frame
            // returns here and leaves the cell untouched. A partly blank number is kept, and only
            // its outer spaces are trimmed.
            string strTmpValue = GetNumberTelefon(byArray, Type);
            if (String.IsNullOrEmpty(strTmpValue)) { return; }
            strTmpValue = strTmpValue.Trim();
            // Byte 6 carries the column shifted by 200, so 201 gives column 1. The number always
            // lives in row 0.
            int nIndex = byArray[6] - 200;
            try
            {
                // The grid's active editing control is reused when it is a TelefontEdit, and a
                // fresh one is made otherwise. Either way, the number is formatted by that control
                // type.
                TelefonEditControl.TelefontEdit nUpDown = dataGridView.EditingControl as TelefonEditControl.TelefontEdit;
                if (nUpDown == null) { nUpDown = new TelefonEditControl.TelefontEdit(); }
                // An existing Telefon object in the cell is kept, and only its Number is replaced.
                // A new object is created only when the cell holds no Telefon.
                TelefonEditControl.Telefon mTelefon = dataGridView.Rows[0].Cells[nIndex].Value as TelefonEditControl.Telefon;
                if (mTelefon == null) { mTelefon = new TelefonEditControl.Telefon(strTmpValue); }
                else { mTelefon.Number = strTmpValue; }
                // Sending the number through SetupControls and reading it back with GetUpdateText
                // stores the text in the form the control produces, not the trimmed raw bytes.
                nUpDown.SetupControls(mTelefon);
                mTelefon.Number = nUpDown.GetUpdateText();
                dataGridView.Rows[0].Cells[nIndex].Value = mTelefon;
                // UpdateCellValue takes the column first and then the row, so this refreshes row 0
                // of column nIndex after the value is assigned.
                dataGridView.UpdateCellValue(nIndex, 0);
            }
            catch (Exception e)
            {
                // A failure here is logged. The cell may already hold the new Telefon if the error
                // came after the assignment.
                CError.WriteErrorFile(e, true);
            }
        }
        /// <summary>
        /// Eleven bytes are read as characters, starting at offset 7, or at offset 9 for GMApc. '/'
        /// and NUL become spaces, and null is returned only when all eleven were such. For example,
        /// "12345//////" becomes "12345" followed by six spaces, which the caller trims.
        /// </summary>
        private string GetNumberTelefon(byte[] mass, TypeDeviceGM Type)
        {
            string strText = null;// всего 11 цифр
            string str = null;
            int n = 0;
            int nIndex = 7;
            // GMApc frames carry the number two bytes later than the other types.
            if (Type == TypeDeviceGM.GMApc) { nIndex = 9; }
            try
            {
                for (int i = 0; i < 11; i++)
                {
                    // Convert.ToChar on a byte gives the character with the same code, so each
                    // byte maps to exactly one character of the result.
                    str = System.Convert.ToChar(mass[nIndex + i]).ToString();
                    // Both '/' and NUL count as empty positions, and n totals them to detect an
                    // all-blank number.
                    if (str == "/" || str == "\0")
                    {
                        n++;
                        // strText starts as null. String concatenation treats null as empty, so
                        // the first += gives a one-character string.
                        strText += " ";
                    }
                    else
                    {
                        strText += str;
                    }
                }
            }
            catch (Exception e)
            {
                // A frame shorter than the offset plus eleven throws here. The error is logged and
                // whatever was gathered so far is returned, which is null if the very first read
                // failed.
                CError.WriteErrorFile(e, true);
            }
            // Eleven blanks mean no number at all. Any other mix of characters and spaces is
            // returned in full.
            if (n == 11) { return null; }
            return strText;
        }
    }
}
