/*
 * Fills the device-configuration grids and the matching ReadData state with default values for
 * each TypeDeviceGM family. It also shows a device clock that arrives as a byte array, writes the
 * PC clock into an outgoing byte array, and reads or writes key strings in one of two arrays
 * chosen by State.offsetForSaveKey. DefaultDevice picks a branch by device type, and every branch
 * addresses the grids in ListDataGrid by fixed position. Those positions differ per branch, so the
 * caller must pass the list built for that device. infoCountData carries visible counts between
 * steps: the Grand branch writes slot 0 first and then reads slots 0, 1, 4, 5 and 6 to show or
 * hide rows and columns. DefaultDevice, the time methods and SetDateTime hand exceptions to
 * CError.WriteErrorFile instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

namespace Base
{
    internal partial class Data
    {
        /// <summary>
        /// Присвоить параметрам устройства значения по умолчанию
        /// </summary>
        public void DefaultDevice(ref ReadData infoData, ref List<DataGridView> ListDataGrid, ref List<int> infoCountData, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            // Each TypeDeviceGM branch fills its own set of grids at fixed list positions, and a
            // Typ matched by no branch changes nothing. The whole body is one try block, so a
            // short list, a grid with too few rows or columns, or a short infoCountData throws
            // partway through; the writes made before the failure stay in place.
            try
            {
                // The Grand branch works through grids 0 to 11, and grid 13 only when it is
                // present. infoCountData[0] is set in the first region and drives the visibility
                // of the 30 ШС rows or columns in most later grids, so it must be written before
                // those loops run.
                if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand)
                {
                    // These counters are shared by all the Grand regions, and each region restarts
                    // them in its own loops. In several regions COUNT_ROW selects a block of rows
                    // instead of being a row index.
                    Int32 COUNT_ROW = 0;
                    Int32 COUNT_COLUMNS = 0;
                    DataGridView DataGridData = ListDataGrid[0];

                    #region Инициализация таблицы датчиков для второй вкладки по умолчанию

                    // The outer loop runs once, so only row 0 is filled. Column 0 gets "0" for
                    // GMV3Grand and "30" for GMV2Grand, column 1 gets the "Не используется" label
                    // and column 2 gets "0". The column 0 value matches the count written to
                    // infoCountData[0] just below.
                    for (COUNT_ROW = 0; COUNT_ROW < 1; COUNT_ROW++)
                    {
                        for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 3; COUNT_COLUMNS++)
                        {
                            if (COUNT_COLUMNS == 0)
                            {
                                if (Typ == TypeDeviceGM.GMV3Grand)
                                    DataGridData.Rows[0].Cells[COUNT_COLUMNS].Value = "0";
                                else
                                    DataGridData.Rows[0].Cells[COUNT_COLUMNS].Value = "30";
                            }
                            else if (COUNT_COLUMNS > 1)
                                DataGridData.Rows[0].Cells[COUNT_COLUMNS].Value = "0";
                            else
                                DataGridData.Rows[0].Cells[COUNT_COLUMNS].Value = "Не используется";
                        }
                    }
                    // infoCountData[0] is the number of ШС entries shown, because every visibility
                    // loop below tests i < infoCountData[0]. A value of 30 (GMV2Grand) shows all
                    // 30 rows or columns, and 0 (GMV3Grand) hides them all.
                    if (Typ == TypeDeviceGM.GMV3Grand)
                        infoCountData[0] = 0;
                    else
                        infoCountData[0] = 30;
                    // Later regions of this branch read four of these counts. Slot 1 (3) shows
                    // relay columns 0 to 2 in grid 4, slot 4 (4) shows key columns 0 to 3 in grid
                    // 5, slot 5 (1) shows only column 0 of grid 9, and slot 6 (0) hides every
                    // column of grid 7. Slots 2 and 3 are written but not read in this branch.
                    infoCountData[1] = 3;
                    infoCountData[2] = 3;
                    infoCountData[3] = 0;
                    infoCountData[4] = 4;
                    infoCountData[5] = 1;
                    infoCountData[6] = 0;

                    #endregion

                    #region Инициализация таблицы входных линий левой лентой по умолчанию

                    // Grid 1 lists 32 input lines. Row 0 is labelled and typed as the keyboard,
                    // and rows 1 to 31 as not used. The inner loop runs once per row, so
                    // COUNT_COLUMNS stays 0.
                    DataGridData = ListDataGrid[1];
                    for (COUNT_ROW = 0; COUNT_ROW < 32; COUNT_ROW++)
                    {
                        for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 1; COUNT_COLUMNS++)
                        {
                            // Every pass re-initialises the relay and key setup of index 0 with
                            // eNotUsed, whatever row is being filled. Index 0 gets its final
                            // eBUPURIP setup only after the loop.
                            infoData.InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eNotUsed);
                            infoData.InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eNotUsed);
                            if (COUNT_ROW == 0)
                            {
                                DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = "Блок клавиатуры";
                                infoData.SetTypeDeviceInputLine(COUNT_ROW, TypeDeviceInputLineGMV2.eKeyBoard);
                            }
                            else
                            {
                                DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = "Не используется";
                                infoData.SetTypeDeviceInputLine(COUNT_ROW, TypeDeviceInputLineGMV2.eNotUsed);
                            }
                        }
                    }

                    infoData.SetTypeDeviceInputLine(32, TypeDeviceInputLineGMV2.eBUPURIP);
                    infoData.InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIP);
                    infoData.InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIP);
                    #endregion

                    #region Инициализация таблицы выходных линий левой лентой по умолчанию

                    // In grid 2 each of the 30 columns is one ШС, and COUNT_ROW picks a block of
                    // rows. Value 0 sets the header colour and type m_Protective, clears rows 1 to
                    // 4 and checks row 1. Values 1 to 10 clear rows 5 to 14, and 11 writes "ВНУТ"
                    // to row 15. Value 12 clears rows 16 to 18, checks row 16 and sets beep type
                    // m_In. Values 13 to 15 write 0 to rows 19 to 21, so the grid needs at least
                    // 22 rows.
                    DataGridData = ListDataGrid[2];
                    for (COUNT_ROW = 0; COUNT_ROW < 16; COUNT_ROW++)
                    {
                        for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 30; COUNT_COLUMNS++)
                        {
                            if (COUNT_ROW == 0)
                            {
                                DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Style.BackColor = infoData.GetColorSH(0);
                                infoData.SetTypeSH(COUNT_COLUMNS, TypeShDevice.m_Protective);
                                for (Int32 JJ = 1; JJ < 5; JJ++)
                                    DataGridData.Rows[JJ].Cells[COUNT_COLUMNS].Value = false;
                                DataGridData.Rows[1].Cells[COUNT_COLUMNS].Value = true;
                            }
                            else if (COUNT_ROW > 0 && COUNT_ROW < 11)
                                DataGridData.Rows[4 + COUNT_ROW].Cells[COUNT_COLUMNS].Value = false;
                            else if (COUNT_ROW == 11)
                                DataGridData.Rows[4 + COUNT_ROW].Cells[COUNT_COLUMNS].Value = "ВНУТ";
                            else if (COUNT_ROW == 12)
                            {
                                for (Int32 JJ = 12; JJ < 15; JJ++)
                                    DataGridData.Rows[4 + JJ].Cells[COUNT_COLUMNS].Value = false;
                                DataGridData.Rows[16].Cells[COUNT_COLUMNS].Value = true;
                                infoData.SetTypeBeep(COUNT_COLUMNS, TypeBreakBeep.m_In);
                            }
                            else
                                DataGridData.Rows[6 + COUNT_ROW].Cells[COUNT_COLUMNS].Value = 0;
                        }
                    }
                    // The first infoCountData[0] ШС columns are shown and the rest hidden. With a
                    // count of 30 all columns show, and with 0 none do.
                    for (Int32 i = 0; i < 30; i++)
                    {
                        if (i < infoCountData[0])
                            DataGridData.Columns[i].Visible = true;
                        else
                            DataGridData.Columns[i].Visible = false;
                    }
                    // Row 0 gets GetTypeSHTextReduction for each column only after the loop above
                    // has assigned every column its ШС type.
                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 30; COUNT_COLUMNS++)
                        DataGridData.Rows[0].Cells[COUNT_COLUMNS].Value = GetTypeSHTextReduction(COUNT_COLUMNS);
                    #endregion

                    #region Инициализация таблицы принадлежности ШС с группам по умолчанию

                    // Grid 3 is a 30 by 4 grid of check cells, one row per ШС, and every cell is
                    // cleared to false.
                    DataGridData = ListDataGrid[3];
                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 4; COUNT_COLUMNS++)
                        for (COUNT_ROW = 0; COUNT_ROW < 30; COUNT_ROW++)
                            DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = false;

                    for (Int32 i = 0; i < 30; i++)
                    {
                        if (i < infoCountData[0])
                            DataGridData.Rows[i].Visible = true;
                        else
                            DataGridData.Rows[i].Visible = false;
                    }

                    // Each row header joins "ШС", the one-based number, a space and GetTypeSHText.
                    // Row 0, for example, reads "ШС1 " followed by that text.
                    for (Int32 i = 0; i < 30; i++)
                        DataGridData.Rows[i].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                    #endregion

                    #region Инициализация таблицы выходных линий правой лентой по умолчанию

                    // Grid 4 has one column per relay (35), and COUNT_ROW again selects a block.
                    // Value 0 clears rows 1 to 7 and checks one role row, 1 clears row 8, and 2
                    // and 3 write "0" to rows 9 and 10. Values 4 to 33 clear rows 11 to 40, so the
                    // grid needs at least 41 rows.
                    DataGridData = ListDataGrid[4];
                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 35; COUNT_COLUMNS++)
                    {
                        for (COUNT_ROW = 0; COUNT_ROW < 34; COUNT_ROW++)
                        {
                            if (COUNT_ROW == 0)
                            {
                                for (Int32 i = 1; i < 8; i++)
                                    DataGridData.Rows[i].Cells[COUNT_COLUMNS].Value = false;
                                // Relays 0, 1 and 2 get m_Protective, m_Firefighter and m_Fault,
                                // with rows 2, 4 and 7 checked. Every other relay gets m_Not_used
                                // with row 1 checked.
                                if (COUNT_COLUMNS == 0)
                                {
                                    infoData.SetTypeRelay(COUNT_COLUMNS, TypeRelayDevice.m_Protective);
                                    DataGridData.Rows[2].Cells[COUNT_COLUMNS].Value = true;
                                }
                                else if (COUNT_COLUMNS == 1)
                                {
                                    infoData.SetTypeRelay(COUNT_COLUMNS, TypeRelayDevice.m_Firefighter);
                                    DataGridData.Rows[4].Cells[COUNT_COLUMNS].Value = true;
                                }
                                else if (COUNT_COLUMNS == 2)
                                {
                                    infoData.SetTypeRelay(COUNT_COLUMNS, TypeRelayDevice.m_Fault);
                                    DataGridData.Rows[7].Cells[COUNT_COLUMNS].Value = true;
                                }
                                else
                                {
                                    infoData.SetTypeRelay(COUNT_COLUMNS, TypeRelayDevice.m_Not_used);
                                    DataGridData.Rows[1].Cells[COUNT_COLUMNS].Value = true;
                                }
                            }
                            else if (COUNT_ROW == 1)
                                DataGridData.Rows[COUNT_ROW + 7].Cells[COUNT_COLUMNS].Value = false;
                            else if (COUNT_ROW > 1 && COUNT_ROW < 4)
                                DataGridData.Rows[COUNT_ROW + 7].Cells[COUNT_COLUMNS].Value = "0";
                            else
                                DataGridData.Rows[COUNT_ROW + 7].Cells[COUNT_COLUMNS].Value = false;
                        }
                    }

                    // With infoCountData[1] at 3, only relay columns 0, 1 and 2 show, which are
                    // the three relays given a role above.
                    for (Int32 i = 0; i < 35; i++)
                    {
                        if (i < infoCountData[1])
                            DataGridData.Columns[i].Visible = true;
                        else
                            DataGridData.Columns[i].Visible = false;
                    }
                    // The 30 ШС rows of grid 4 begin at State.usOffsetForShReleayGM. Row offset +
                    // i is shown when i < infoCountData[0].
                    for (Int32 i = 0; i < 30; i++)
                    {
                        if (i < infoCountData[0])
                            DataGridData.Rows[State.usOffsetForShReleayGM + i].Visible = true;
                        else
                            DataGridData.Rows[State.usOffsetForShReleayGM + i].Visible = false;
                    }


                    for (Int32 i = 0; i < 30; i++)
                        DataGridData.Rows[i + State.usOffsetForShReleayGM].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);


                    // Row 0 gets the short relay type text for each column, after every relay type
                    // has been set above.
                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 35; COUNT_COLUMNS++)
                        DataGridData.Rows[0].Cells[COUNT_COLUMNS].Value = GetTypeRelayTextReduction(COUNT_COLUMNS);
                    #endregion

                    #region Инициализация таблицы выходных ключей левой лентой по умолчанию

                    // Grid 5 has one column per key (36). COUNT_ROW 0 clears rows 1 to 12, checks
                    // row 1 and sets the key to m_Not_used. COUNT_ROW 1 to 31 clears rows 13 to
                    // 43. The ШС rows handled next run from 14 to 43.
                    DataGridData = ListDataGrid[5];
                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 36; COUNT_COLUMNS++)
                    {
                        for (COUNT_ROW = 0; COUNT_ROW < 32; COUNT_ROW++)
                        {
                            if (COUNT_ROW == 0)
                            {
                                for (Int32 i = 1; i < 13; i++)
                                    DataGridData.Rows[i].Cells[COUNT_COLUMNS].Value = false;
                                infoData.SetTypeKey(COUNT_COLUMNS, TypeKeyDevice.m_Not_used);
                                DataGridData.Rows[1].Cells[COUNT_COLUMNS].Value = true;
                            }
                            else if (COUNT_ROW > 0)
                                DataGridData.Rows[COUNT_ROW + 12].Cells[COUNT_COLUMNS].Value = false;
                        }
                    }
                    // With infoCountData[4] at 4, key columns 0 to 3 show.
                    for (Int32 i = 0; i < 36; i++)
                    {
                        if (i < infoCountData[4])
                            DataGridData.Columns[i].Visible = true;
                        else
                            DataGridData.Columns[i].Visible = false;
                    }
                    // The ШС rows of grid 5 start at the fixed row 14, so ШС number i + 1 sits at
                    // row 14 + i. ШС30, for example, is row 43.
                    for (Int32 i = 0; i < 30; i++)
                    {
                        if (i < infoCountData[0])
                            DataGridData.Rows[14 + i].Visible = true;
                        else
                            DataGridData.Rows[14 + i].Visible = false;
                    }
                    for (Int32 i = 0; i < 30; i++)
                        DataGridData.Rows[i + 14].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);

                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 36; COUNT_COLUMNS++)
                        DataGridData.Rows[0].Cells[COUNT_COLUMNS].Value = GetTypeKeyTextReduction(COUNT_COLUMNS);
                    #endregion

                    #region Инициализация таблицы управляемых и погашеных зон по умолчанию

                    #region Инициализация таблицы управляемых зон по умолчанию

                    // Grid 6 has one column per ШС over 8 rows, and every cell is emptied to null.
                    // Its columns follow infoCountData[0].
                    DataGridData = ListDataGrid[6];
                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 30; COUNT_COLUMNS++)
                        for (COUNT_ROW = 0; COUNT_ROW < 8; COUNT_ROW++)
                            DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = null;

                    for (Int32 i = 0; i < 30; i++)
                    {
                        if (i < infoCountData[0])
                            DataGridData.Columns[i].Visible = true;
                        else
                            DataGridData.Columns[i].Visible = false;
                    }

                    #endregion

                    #region Инициализация таблицы погашеных зон по умолчанию

                    // Grid 7 has 38 rows. Rows 0 to 7 are emptied to null, and rows 8 to 37, one
                    // per ШС, are cleared to false.
                    DataGridData = ListDataGrid[7];
                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 30; COUNT_COLUMNS++)
                        for (COUNT_ROW = 0; COUNT_ROW < 38; COUNT_ROW++)
                            if (COUNT_ROW < 8)
                                DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = null;
                            else
                                DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = false;

                    for (Int32 i = 0; i < 30; i++)
                    {
                        if (i < infoCountData[0])
                            DataGridData.Rows[8 + i].Visible = true;
                        else
                            DataGridData.Rows[8 + i].Visible = false;
                    }
                    // The loop runs i from 1 to 30 and tests column i - 1, so it covers columns 0
                    // to 29. With infoCountData[6] at 0, every column is hidden by default.
                    for (Int32 i = 1; i < 31; i++)
                    {
                        if (i - 1 < infoCountData[6])
                            DataGridData.Columns[i - 1].Visible = true;
                        else
                            DataGridData.Columns[i - 1].Visible = false;
                    }
                    for (Int32 i = 0; i < 30; i++)
                        DataGridData.Rows[i + 8].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                    #endregion

                    #endregion

                    #region Инициализация таблицы интервалов передачи тестового сообщения по умолчанию 

                    // Both cells get strings built by appending "00" to a number, giving "2600"
                    // and "7800".
                    DataGridData = ListDataGrid[8];
                    DataGridData.Rows[0].Cells[0].Value = Convert.ToString(26) + "00";
                    DataGridData.Rows[0].Cells[1].Value = Convert.ToString(78) + "00";
                    #endregion

                    #region Инициализация таблицы, запрета взятия на охрану по умолчанию

                    // Grid 9 has 30 ШС rows. Only its first 5 columns are cleared here, but the
                    // visibility loop below touches 31 columns, so the grid needs at least 31.
                    DataGridData = ListDataGrid[9];
                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < 5; COUNT_COLUMNS++)
                        for (COUNT_ROW = 0; COUNT_ROW < 30; COUNT_ROW++)
                            DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = false;

                    for (Int32 i = 0; i < 30; i++)
                    {
                        if (i < infoCountData[0])
                            DataGridData.Rows[i].Visible = true;
                        else
                            DataGridData.Rows[i].Visible = false;
                    }

                    // With infoCountData[5] at 1, only column 0 shows.
                    for (Int32 i = 0; i < 31; i++)
                    {
                        if (i < infoCountData[5])
                            DataGridData.Columns[i].Visible = true;
                        else
                            DataGridData.Columns[i].Visible = false;
                    }

                    // Column 0, the only visible column, is checked for every ШС row, after the
                    // clearing loop above had set it to false.
                    for (Int32 i = 0; i < 30; i++)
                    {
                        DataGridData.Rows[i].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                        DataGridData.Rows[i].Cells[0].Value = true;
                    }
                    #endregion

                    #region Инициализация линий через передачи команд по интерфейсу

                    // The bounds come from the grid's own RowCount and ColumnCount, so grid 10 can
                    // have any size. Row 0 becomes null, rows 1 to 3 get the last entry of
                    // NameKanalDeviceAutamaticCall, and later rows become false.
                    DataGridData = ListDataGrid[10];

                    for (COUNT_COLUMNS = 0; COUNT_COLUMNS < DataGridData.ColumnCount; COUNT_COLUMNS++)
                        for (COUNT_ROW = 0; COUNT_ROW < DataGridData.RowCount; COUNT_ROW++)
                            if (COUNT_ROW == 0)
                                DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = null;
                            else if (COUNT_ROW > 0 && COUNT_ROW < 4)
                                DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = DescriptionTypDevice.NameKanalDeviceAutamaticCall[DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1];
                            else
                                DataGridData.Rows[COUNT_ROW].Cells[COUNT_COLUMNS].Value = false;

                    DataGridData = ListDataGrid[11];

                    // Rows up to 1 + State.m_nOffsetIndexDeviseGSMV3 stay empty. The next row is
                    // labelled "Магистр", and the rows after it are numbered from 1. Numbers below
                    // 10 get a leading zero. For example, with an offset of 0, row 3 gets "01",
                    // row 11 gets "09" and row 12 gets "10".
                    for (COUNT_ROW = 0; COUNT_ROW < DataGridData.RowCount; COUNT_ROW++)
                        if (COUNT_ROW > 1 + State.m_nOffsetIndexDeviseGSMV3)
                        {
                            String Description = "Магистр";
                            if (COUNT_ROW > 2 + State.m_nOffsetIndexDeviseGSMV3)
                            {
                                Description = (COUNT_ROW - 2 - State.m_nOffsetIndexDeviseGSMV3).ToString();
                                if (COUNT_ROW - 2 - State.m_nOffsetIndexDeviseGSMV3 < 10)
                                    Description = "0" + (COUNT_ROW - 2 - State.m_nOffsetIndexDeviseGSMV3).ToString();
                            }
                            DataGridData.Rows[COUNT_ROW].Cells[0].Value = Description;
                        }
                        else
                            DataGridData.Rows[COUNT_ROW].Cells[0].Value = String.Empty;

                    // Grid 13 is optional: its column 0 is blanked only when the list holds more
                    // than 13 grids. Grid 12 is not touched by this method.
                    if (ListDataGrid.Count > 13)
                    {
                        DataGridData = ListDataGrid[13];
                        for (COUNT_ROW = 0; COUNT_ROW < DataGridData.RowCount; COUNT_ROW++)
                            DataGridData.Rows[COUNT_ROW].Cells[0].Value = String.Empty;
                    }
                    #endregion
                }
                else if (Typ == TypeDeviceGM.GM125)
                {
                    // The GM125 branch resets the per-index zone and sensor objects fetched
                    // through GetChecksZoneSensor and clears grids 0, 1, 5 and 6. It leaves
                    // infoCountData unchanged, and a null grid 0 returns before anything is
                    // written.
                    Int32 RowIndex = 0;
                    DataGridView DataGridDataGM125 = ListDataGrid[0];
                    if (DataGridDataGM125 == null)
                        return;
                    Boolean canUsed = false;
                    // State is reset on objects 0 to 28. The canUsed flag that GetChecksZoneSensor
                    // returns is ignored in every call in this branch.
                    for (RowIndex = 0; RowIndex < 29; RowIndex++)
                        infoData.GetChecksZoneSensor(RowIndex, out canUsed).ResetStateDevice();
                    // All 30 input lines are first set to not used, and then row 0 is overwritten
                    // as the keyboard. Reversing these two steps would lose the keyboard entry.
                    for (RowIndex = 0; RowIndex < 30; RowIndex++)
                    {
                        infoData.SetTypeDeviceInputLine125(RowIndex, TypeDeviceInputLineGM125.eNotUse);
                        DataGridDataGM125.Rows[RowIndex].Cells[0].Value = "Не используется";
                    }
                    DataGridDataGM125.Rows[0].Cells[0].Value = "Клавиатура";
                    infoData.SetTypeDeviceInputLine125(0, TypeDeviceInputLineGM125.eKeyBoard);

                    DescriptionTypDevice DscrTpDvs;
                    // Only the object at index 0 has its 30 zone types set to eNotUse.
                    ChecksZoneAndSensor ChkZnSr = infoData.GetChecksZoneSensor(0, out canUsed);
                    for (Int32 iji = 0; iji < 30; iji++)
                        ChkZnSr.SetTypeZone(iji, TypeZoneSecurityOrFireGM125.eNotUse);
                    DscrTpDvs = new DescriptionTypDevice();
                    DataGridDataGM125 = ListDataGrid[1];
                    // For objects 0 to 28, each of 125 sensors is set to eNotUse. Grid 1 gets
                    // NameSensor[6] at the row of the sensor and the column of the object, so that
                    // grid needs at least 125 rows and 29 columns.
                    for (RowIndex = 0; RowIndex < 29; RowIndex++)
                    {
                        ChecksZoneAndSensor ChkZnSr1 = infoData.GetChecksZoneSensor(RowIndex, out canUsed);
                        for (Int32 iji = 0; iji < 125; iji++)
                        {
                            ChkZnSr1.SetCheckSenser(iji, TypeSensorGM125.eNotUse);
                            DataGridDataGM125.Rows[iji].Cells[RowIndex].Value = DscrTpDvs.NameSensor[6];
                        }
                    }
                    for (RowIndex = 0; RowIndex < 29; RowIndex++)
                    {
                        ChecksZoneAndSensor ChkZnSr1 = infoData.GetChecksZoneSensor(RowIndex, out canUsed);
                        for (Int32 iji = 0; iji < 30; iji++)
                            ChkZnSr1.SetCheckZone(iji, 0, false);
                    }
                    // Every sensor-in-zone link is cleared: 29 objects × 30 zones × 125 sensors
                    // gives 108,750 SetSensorInZone calls.
                    for (RowIndex = 0; RowIndex < 29; RowIndex++)
                    {
                        ChecksZoneAndSensor ChkZnSr1 = infoData.GetChecksZoneSensor(RowIndex, out canUsed);
                        for (Int32 iji = 0; iji < 30; iji++)
                            for (Int32 ji = 0; ji < 125; ji++)
                                ChkZnSr1.SetSensorInZone(iji, ji, 0);
                    }

                    // 90 relays are set to m_Not_used. In grid 5 their 30 ШС rows, 8 to 37, are
                    // cleared across all 90 columns.
                    for (RowIndex = 0; RowIndex < 90; RowIndex++)
                    {
                        infoData.SetTypeRelay(RowIndex, TypeRelayDevice.m_Not_used);
                    }
                    DataGridDataGM125 = ListDataGrid[5];
                    for (Int32 iji = 0; iji < 30; iji++)
                        for (RowIndex = 0; RowIndex < 90; RowIndex++)
                            DataGridDataGM125.Rows[8 + iji].Cells[RowIndex].Value = false;

                    // 120 keys are set to m_Not_used, and grid 6 rows 10 to 39 are cleared across
                    // all 120 columns.
                    for (RowIndex = 0; RowIndex < 120; RowIndex++)
                    {
                        infoData.SetTypeKey(RowIndex, TypeKeyDevice.m_Not_used);
                    }

                    DataGridDataGM125 = ListDataGrid[6];
                    for (Int32 iji = 0; iji < 30; iji++)
                        for (RowIndex = 0; RowIndex < 120; RowIndex++)
                            DataGridDataGM125.Rows[10 + iji].Cells[RowIndex].Value = false;

                }

                else if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                {
                    // The PU branch sets infoCountData slots 1 to 6, leaves slot 0 as it was, and
                    // writes "0" to grid 0 row 0. A null grid 0 returns before any count changes.
                    Int32 ji = 0;
                    DescriptionTypDevice DscrTpDvs = new DescriptionTypDevice();
                    DataGridView DataGridData = ListDataGrid[0];
                    if (DataGridData == null)
                        return;
                    infoCountData[1] = 3;
                    infoCountData[2] = 3;
                    infoCountData[3] = 0;
                    infoCountData[4] = 4;
                    infoCountData[5] = 0;
                    infoCountData[6] = 0;
                    DataGridData.Rows[0].Cells[0].Value = "0";
                    // TypeDVA starts as eBUPURIP and is switched to eBUPU only by the check on
                    // index 1 below. The relay defaults further down depend on the value it ends
                    // with.
                    TypeDeviceInputLineGMPU TypeDVA = TypeDeviceInputLineGMPU.eBUPURIP;
                    DataGridData = ListDataGrid[1];
                    // Index 0 becomes the keyboard with NameTypeDevicePU[0], and index 1 takes the
                    // device type held in TypeDVA. Indexes 2 to 31 are not used and are labelled
                    // with the last NameTypeDevicePU entry.
                    for (ji = 0; ji < 32; ji++)
                    {
                        if (ji == 0)
                        {
                            infoData.SetTypeDeviceInputLinePU(ji, TypeDeviceInputLineGMPU.eKeyBoard);
                            DataGridData.Rows[ji].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[0];
                        }
                        else if (ji == 1)
                        {
                            // The check that follows reads the type line 1 already had before
                            // these defaults; the line gets TypeDVA after it.
                            infoData.InitTypeKeyForDevice(ji, TypeDeviceInputLineGMPU.eNotUse);
                            infoData.InitTypeRelayForDevice(ji, TypeDeviceInputLineGMPU.eNotUse);
                            DataGridData.Rows[ji].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[1];
                            if (infoData.GetTypeDeviceInputLinePU(ji) == TypeDeviceInputLineGMPU.eBUPU)
                            {
                                TypeDVA = TypeDeviceInputLineGMPU.eBUPU;
                                DataGridData.Rows[ji].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[2];
                                // When index 1 was already eBUPU, slot 2 drops to 1 and slot 1
                                // becomes slot 2 plus slot 3, that is 1 + 0 = 1. This replaces the
                                // 3 and 3 written above.
                                infoCountData[2] = 1;
                                infoCountData[1] = infoCountData[2] + infoCountData[3];
                            }
                            // Setting the type and re-initialising the key and relay setup after
                            // the check replaces the eNotUse setup made just above with the chosen
                            // TypeDVA.
                            infoData.SetTypeDeviceInputLinePU(ji, TypeDVA);
                            infoData.InitTypeKeyForDevice(ji, TypeDVA);
                            infoData.InitTypeRelayForDevice(ji, TypeDVA);
                        }
                        else
                        {
                            infoData.SetTypeDeviceInputLinePU(ji, TypeDeviceInputLineGMPU.eNotUse);
                            infoData.InitTypeKeyForDevice(ji, TypeDeviceInputLineGMPU.eNotUse);
                            infoData.InitTypeRelayForDevice(ji, TypeDeviceInputLineGMPU.eNotUse);
                            DataGridData.Rows[ji].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[DescriptionTypDevice.NameTypeDevicePU.Length - 1];
                        }
                    }
                    // Grid 2 rows 0 to 7 get NameRelayModule[3], and the next loop empties grid 3
                    // rows 0 to 7.
                    DataGridData = ListDataGrid[2];
                    for (ji = 0; ji < 8; ji++)
                        DataGridData.Rows[ji].Cells[0].Value = DescriptionTypDevice.NameRelayModule[3];

                    DataGridData = ListDataGrid[3];
                    for (ji = 0; ji < 8; ji++)
                        DataGridData.Rows[ji].Cells[0].Value = null;

                    // Grid 4 has one column per relay (35). Relay 0 is always m_Fire. Relays 1 and
                    // 2 get m_Starting and m_Fault only while TypeDVA is still eBUPURIP; otherwise
                    // they fall through to m_Not_used with the rest.
                    DataGridData = ListDataGrid[4];
                    for (ji = 0; ji < 35; ji++)
                    {
                        if (ji == 0)
                            infoData.SetTypeRelay(ji, TypeRelayDevice.m_Fire);
                        else if ((TypeDVA == TypeDeviceInputLineGMPU.eBUPURIP) && (ji == 1))
                            infoData.SetTypeRelay(ji, TypeRelayDevice.m_Starting);
                        else if ((TypeDVA == TypeDeviceInputLineGMPU.eBUPURIP) && (ji == 2))
                            infoData.SetTypeRelay(ji, TypeRelayDevice.m_Fault);
                        else
                            infoData.SetTypeRelay(ji, TypeRelayDevice.m_Not_used);

                        // Each relay column clears row 7, writes 0 to rows 8 and 9, and clears the
                        // 8 rows starting at State.usOffsetForShReleayPU.
                        DataGridData.Rows[7].Cells[ji].Value = false;

                        for (Int32 j = 0; j < 2; j++)
                            DataGridData.Rows[8 + j].Cells[ji].Value = 0;

                        for (Int32 j = 0; j < 8; j++)
                            DataGridData.Rows[State.usOffsetForShReleayPU + j].Cells[ji].Value = false;
                    }

                    // All 36 keys are set to m_Not_used. In grid 5 each key column clears row 16
                    // and the 8 rows starting at State.usOffsetForShKeyPU.
                    DataGridData = ListDataGrid[5];
                    for (ji = 0; ji < 36; ji++)
                    {
                        infoData.SetTypeKey(ji, TypeKeyDevice.m_Not_used);
                        DataGridData.Rows[16].Cells[ji].Value = false;
                        for (int j = 0; j < 8; j++)
                            DataGridData.Rows[State.usOffsetForShKeyPU + j].Cells[ji].Value = false;
                    }

                    // Grid 7 gets the same layout as grid 10 of the Grand branch and is sized by
                    // its own counts. Grid 6 is not touched in this branch.
                    DataGridData = ListDataGrid[7];
                    for (Int32 j = 0; j < DataGridData.ColumnCount; j++)
                        for (ji = 0; ji < DataGridData.RowCount; ji++)
                            if (ji == 0)
                                DataGridData.Rows[ji].Cells[j].Value = null;
                            else if (ji > 0 && ji < 4)
                                DataGridData.Rows[ji].Cells[j].Value = DescriptionTypDevice.NameKanalDeviceAutamaticCall[DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1];
                            else
                                DataGridData.Rows[ji].Cells[j].Value = false;

                    // Rows 0 and 1 are blanked, row 2 is "Магистр ПУ", and later rows are numbered
                    // from 1 with a leading zero below 10. Row 3 gives "01", row 11 gives "09" and
                    // row 12 gives "10". The test ji < 12 is the same as ji - 2 < 10.
                    DataGridData = ListDataGrid[8];
                    for (ji = 0; ji < DataGridData.RowCount; ji++)
                        if (ji > 1)
                        {
                            String Description = "Магистр ПУ";
                            if (ji > 2)
                            {
                                Description = (ji - 2).ToString();
                                if (ji < 12)
                                    Description = "0" + (ji - 2).ToString();
                            }
                            DataGridData.Rows[ji].Cells[0].Value = Description;
                        }
                        else
                            DataGridData.Rows[ji].Cells[0].Value = String.Empty;
                    // Only GMV3_PU uses grids 9 and 10: every cell of grid 9 is set to false and
                    // column 0 of grid 10 is blanked.
                    if (Typ == TypeDeviceGM.GMV3_PU)
                    {
                        DataGridData = ListDataGrid[9];
                        for (Int32 j = 0; j < DataGridData.ColumnCount; j++)
                            for (ji = 0; ji < DataGridData.RowCount; ji++)
                                DataGridData.Rows[ji].Cells[j].Value = false;
                        DataGridData = ListDataGrid[10];
                        for (ji = 0; ji < DataGridData.RowCount; ji++)
                            DataGridData.Rows[ji].Cells[0].Value = "";
                    }

                }

                else if (Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                {
                    // The Mag branch writes infoCountData slots 1 to 8, so that list needs at
                    // least nine entries. Slot 0 is left as it was.
                    Int32 ji = 0;
                    DescriptionTypDevice DscrTpDvs = new DescriptionTypDevice();
                    DataGridView DataGridData = ListDataGrid[0];
                    if (DataGridData == null)
                        return;

                    infoCountData[1] = 3;
                    infoCountData[2] = 3;
                    infoCountData[3] = 0;
                    infoCountData[4] = 4;
                    infoCountData[5] = 0;
                    infoCountData[6] = 0;
                    infoCountData[7] = 0;
                    infoCountData[8] = 0;
                    // Grid 0 holds 32 out-lines, all typed eNotUse. Row 0 is named with
                    // NameTypeDeviceMAG[11] for GMV3Mag or NameTypeDeviceMAG[0] for GMV2Mag, and
                    // the other rows with the last entry.
                    for (ji = 0; ji < 32; ji++)
                    {
                        infoData.SetTypeDeviceInputOutLineMAG(ji, TypeDeviceInputLineGMMAG.eNotUse);
                        if (ji == 0)
                        {
                            DataGridData.Rows[ji].Cells[0].Value = DscrTpDvs.NameTypeDeviceMAG[(Typ == TypeDeviceGM.GMV3Mag) ? 11 : 0];
                        }
                        else
                        {
                            DataGridData.Rows[ji].Cells[0].Value = DscrTpDvs.NameTypeDeviceMAG[DscrTpDvs.NameTypeDeviceMAG.Length - 1];
                        }
                    }
                    // Grid 1 holds 30 in-lines, all typed eNotUse and named with the last
                    // NameTypeDeviceMAG entry.
                    DataGridData = ListDataGrid[1];
                    for (ji = 0; ji < 30; ji++)
                    {
                        infoData.SetTypeDeviceInputInLineMAG(ji, TypeDeviceInputLineGMMAG.eNotUse);
                        DataGridData.Rows[ji].Cells[0].Value = DscrTpDvs.NameTypeDeviceMAG[DscrTpDvs.NameTypeDeviceMAG.Length - 1];
                    }

                    for (ji = 0; ji < 62; ji++)
                    {
                        if (ji > 31)
                        {
                            infoData.InitTypeRelayForDevice(ji, infoData.GetTypeDeviceInputInLineMAG(ji - 32), TypeMAGLine.eUndefined);
                            infoData.InitTypeKeyForDevice(ji, infoData.GetTypeDeviceInputInLineMAG(ji - 32), TypeMAGLine.eUndefined);
                        }
                        else
                        {
                            infoData.InitTypeRelayForDevice(ji, infoData.GetTypeDeviceInputOutLineMAG(ji), TypeMAGLine.eUndefined);
                            infoData.InitTypeKeyForDevice(ji, infoData.GetTypeDeviceInputOutLineMAG(ji), TypeMAGLine.eUndefined);
                        }
                    }

                    infoData.SetTypeDeviceInputOutLineMAG(0, TypeDeviceInputLineGMMAG.eMag);
                    infoData.InitTypeRelayForDevice(0, TypeDeviceInputLineGMMAG.eMag, TypeMAGLine.eOutLine);
                    infoData.InitTypeKeyForDevice(0, TypeDeviceInputLineGMMAG.eMag, TypeMAGLine.eOutLine);

                    // Grid 2 has one column per ШС over 8 rows. Row 1 is checked with beep type
                    // m_In, row 5 is checked with BLK type m_Fire, and the other rows are cleared.
                    DataGridData = ListDataGrid[2];
                    for (ji = 0; ji < 8; ji++)
                        for (Int32 j = 0; j < 30; j++)
                            if (ji == 1 || ji == 5)
                            {
                                if (ji == 1)
                                {
                                    infoData.SetTypeBeep(j, TypeBreakBeep.m_In);
                                    DataGridData.Rows[ji].Cells[j].Value = true;
                                }
                                else if (ji == 5)
                                {
                                    infoData.SetTypeBLK(j, TypeBLK.m_Fire);
                                    DataGridData.Rows[ji].Cells[j].Value = true;
                                }
                            }
                            else
                                DataGridData.Rows[ji].Cells[j].Value = false;

                    // Relays 0, 1 and 2 get m_Protective, m_Firefighter and m_Fault, and relays 3
                    // to 34 get m_Not_used, matching the Grand defaults.
                    DataGridData = ListDataGrid[3];
                    for (ji = 0; ji < 35; ji++)
                    {
                        if (ji == 0)
                            infoData.SetTypeRelay(ji, TypeRelayDevice.m_Protective);
                        else if (ji == 1)
                            infoData.SetTypeRelay(ji, TypeRelayDevice.m_Firefighter);
                        else if (ji == 2)
                            infoData.SetTypeRelay(ji, TypeRelayDevice.m_Fault);
                        else
                            infoData.SetTypeRelay(ji, TypeRelayDevice.m_Not_used);
                    }

                    // All 36 keys are set to m_Not_used.
                    DataGridData = ListDataGrid[4];
                    for (ji = 0; ji < 36; ji++)
                        infoData.SetTypeKey(ji, TypeKeyDevice.m_Not_used);

                    // Grid 5, 30 columns by 8 rows, is emptied to null.
                    DataGridData = ListDataGrid[5];
                    for (Int32 j = 0; j < 30; j++)
                        for (ji = 0; ji < 8; ji++)
                            DataGridData.Rows[ji].Cells[j].Value = null;

                    // Only GMV3Mag uses grids 10 and 11. The first four columns of grid 10 are
                    // cleared for every row, and column 0 of grid 11 is blanked.
                    if (Typ == TypeDeviceGM.GMV3Mag)
                    {
                        DataGridData = ListDataGrid[10];
                        for (Int32 j = 0; j < 4; j++)
                            for (ji = 0; ji < DataGridData.RowCount; ji++)
                                DataGridData.Rows[ji].Cells[j].Value = false;

                        DataGridData = ListDataGrid[11];
                        for (ji = 0; ji < DataGridData.RowCount; ji++)
                            DataGridData.Rows[ji].Cells[0].Value = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is handed to CError.WriteErrorFile and not rethrown, so the caller
                // cannot tell a partial reset from a full one.
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <param name="ListDataGrid">Список таблиц</param>
        public void FindGroupManaged(List<DataGridView> ListDataGrid, List<Int32> infoCountData)
        {
            for (Int32 i = 0; i < infoCountData[0]; i++)
                for (byte j = 0; j < 8; j++)
                {
                }
        }

        /// <summary>
        /// Режим чтения и отображение времени 
        /// </summary>
        /// <param name="DataForChange"> Структура, где записывается расшифрованный принятый сигнал </param>
        /// <param name="byArray"> Принятый по приемнику сигнала </param>
        public void GetTime(StatusStrip DataForChange, Byte[] byArray)
        {
            // When called from a thread other than the strip's UI thread, the method re-enters
            // itself there through Invoke, which waits for that call to finish. Only the UI-thread
            // pass decodes and writes.
            if (DataForChange.InvokeRequired)
            {
                OnGetTime method = new OnGetTime(GetTime);
                DataForChange.Invoke(method, new object[] { DataForChange, byArray });
            }
            else
            {
                try
                {
                    Boolean erro = false;
                    // HiLowToNumber turns the bytes into a count of seconds. If it flags an error,
                    // the strip is left as it was.
                    Int32 Pos = HiLowToNumber(byArray, TypString.eChoseTimeDevice, ref erro);
                    if (erro == true)
                        return;
                    DateTime LocalDate = DateTime.Now;
                    // Pos seconds are added to the parsed 1970 base. Pos 3661, for example, lands
                    // 1 h 1 min 1 s after it, so TimeOfDay prints "01:01:01". Day and Month are
                    // padded to two digits, and the "00" format on the four-digit year still
                    // prints all four digits.
                    DateTime TimeYear1970 = DateTime.Parse("01-01-1970 0:0:0");
                    DataForChange.Items[3].Text = TimeYear1970.AddSeconds(Pos).Day.ToString("00") + "." +
                        TimeYear1970.AddSeconds(Pos).Month.ToString("00") + "." +
                        TimeYear1970.AddSeconds(Pos).Year.ToString("00") + "  " +
                        TimeYear1970.AddSeconds(Pos).TimeOfDay.ToString();
                    // sub is the PC clock minus the device time in whole seconds, rounded by
                    // Convert.ToInt32. A gap of 5 seconds or more in either direction shows item
                    // 4: a device 3 s behind leaves it hidden, and one 6 s ahead shows it.
                    int sub = Convert.ToInt32((LocalDate - TimeYear1970.AddSeconds(Pos)).TotalSeconds);
                    if (Math.Abs(sub) >= 5)
                    {
                        DataForChange.Items[4].Visible = true;
                    }
                    else
                    {
                        DataForChange.Items[4].Visible = false;
                    }
                }
                catch (Exception xErr)
                {
                    CError.WriteErrorFile(xErr, true);
                }
            }
        }

        /// <summary>
        /// Режим чтения и отображение времени 
        /// </summary>
        /// <param name="DataForChange"> Структура, где записывается расшифрованный принятый сигнал </param>
        /// <param name="byArray"> Принятый по приемнику сигнала </param>
        public void GetTime(Label DataForChange, Byte[] byArray)
        {
            // This Label overload uses the same threading and decoding as the StatusStrip
            // overload. It only writes the text and has no clock-difference check.
            if (DataForChange.InvokeRequired)
            {
                OnGetTimelabel method = new OnGetTimelabel(GetTime);
                DataForChange.Invoke(method, new object[] { DataForChange, byArray });
            }
            else
            {
                try
                {
                    Boolean erro = false;
                    Int32 Pos = HiLowToNumber(byArray, TypString.eChoseTimeDevice, ref erro);
                    if (erro == true)
                        return;
                    DateTime LocalDate = DateTime.Now;
                    DateTime TimeYear1970 = DateTime.Parse("01-01-1970 0:0:0");
                    DataForChange.Text = TimeYear1970.AddSeconds(Pos).Day.ToString("00") + "." +
                        TimeYear1970.AddSeconds(Pos).Month.ToString("00") + "." +
                        TimeYear1970.AddSeconds(Pos).Year.ToString("00") + "  " +
                        TimeYear1970.AddSeconds(Pos).TimeOfDay.ToString();
                }
                catch (Exception xErr)
                {
                    CError.WriteErrorFile(xErr, true);
                }
            }
        }

        /// <summary>
        /// Режим чтения и отображение времени 
        /// </summary>
        /// <param name="DataForChange"> Структура, где записывается расшифрованный принятый сигнал </param>
        /// <param name="byArray"> Принятый по приемнику сигнала </param>
        public void GetTimeTool(ToolStrip DataForChange, Byte[] byArray, TypeDeviceGM Typ)
        {
            if (DataForChange.InvokeRequired)
            {
                OnGetTimeTool method = new OnGetTimeTool(GetTimeTool);
                // Typ is passed along so that the UI-thread pass picks the same status item.
                DataForChange.Invoke(method, new object[] { DataForChange, byArray, Typ });
            }
            else
            {
                try
                {
                    DateTime LocalDate = DateTime.Now;
                    // Indexitems is the tool strip item that flags a clock gap: 12 by default, and
                    // 10 for the PU and Mag types.
                    int Indexitems = 12;
                    if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                    {
                        Indexitems = 10;
                    }
                    else if (Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                    {
                        Indexitems = 10;
                    }
                    DateTime TimeYear1970 = DateTime.Parse("01-01-1970 0:0:0");
                    Boolean erro = false;
                    Int32 Pos = HiLowToNumber(byArray, TypString.eChoseTimeDevice, ref erro);
                    if (erro == true)
                        return;
                    DataForChange.Items[3].Text = TimeYear1970.AddSeconds(Pos).Day.ToString("00") + "." +
                        TimeYear1970.AddSeconds(Pos).Month.ToString("00") + "." +
                        TimeYear1970.AddSeconds(Pos).Year.ToString("00") + "  " +
                        TimeYear1970.AddSeconds(Pos).TimeOfDay.ToString();
                    // This applies the same 5-second rule as the StatusStrip overload, but to item
                    // Indexitems.
                    int sub = Convert.ToInt32((LocalDate - TimeYear1970.AddSeconds(Pos)).TotalSeconds);
                    if (Math.Abs(sub) >= 5)
                    {
                        DataForChange.Items[Indexitems].Visible = true;
                    }
                    else
                    {
                        DataForChange.Items[Indexitems].Visible = false;
                    }
                }
                catch (Exception xErr)
                {
                    CError.WriteErrorFile(xErr, true);
                }
            }
        }

        /// <summary>
        /// Установка времеми и даты
        /// </summary>
        public void SetDateTime(ref Byte[] byArray)
        {
            // The PC clock is written as seconds since the parsed 1970 base into byArray, starting
            // at index 6. NumberToHiLow supplies the bytes, and byArray must hold at least 6 plus
            // that many bytes. Otherwise the copy throws after writing only part of them, and the
            // catch logs the failure.
            try
            {
                DateTime LocalDate = DateTime.Now;
                // DateTime.Now is local time and the subtraction ignores DateTimeKind, so the
                // count reflects the local wall clock and is not converted to UTC.
                DateTime TimeYear1970 = DateTime.Parse("01-01-1970 0:0:0");
                Byte[] Time = new Byte[4];
                // Convert.ToInt32 rounds the fractional seconds to the nearest whole number and
                // throws when the count exceeds Int32.MaxValue.
                Int32 NumberForTime = Convert.ToInt32((LocalDate - TimeYear1970).TotalSeconds);
                Time = NumberToHiLow(NumberForTime);
                for (Int32 i = 0; i < Time.Length; i++)
                    byArray[i + 6] = Time[i];
            }
            catch (Exception xErr)
            {
                CError.WriteErrorFile(xErr, true);
            }
        }

        public string GetKeyTM(int i, int j)
        {
            // A State.offsetForSaveKey of 0 reads ArrayKeyTm, and any other value reads
            // ArrayPortKeyTm.
            if (State.offsetForSaveKey == 0)
            {
                return ArrayKeyTm[i, j];
            }
            else
            {
                return ArrayPortKeyTm[i, j];
            }
        }

        public void SetKeyTM(int i, int j, string str)
        {
            // Writes follow a narrower rule than reads: 0 writes ArrayKeyTm and 33 writes
            // ArrayPortKeyTm. Any other offset stores nothing, although GetKeyTM would read
            // ArrayPortKeyTm for it.
            if (State.offsetForSaveKey == 0)
            {
                ArrayKeyTm[i, j] = str;
            }
            else
            {
                if (State.offsetForSaveKey == 33)
                {
                    ArrayPortKeyTm[i, j] = str;
                }
            }
        }
    }
}
