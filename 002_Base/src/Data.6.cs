/*
 * Decodes raw controller frames (byte arrays) into WinForms DataGridView contents: parameter bits,
 * alert-system settings, channel texts, group states and event-log rows. Most decoders read fixed
 * byte offsets and turn a byte into an eight-character bit string with showings. They then write
 * one bool per bit into a column picked from byte 6, with a row layout that depends on the
 * TypeDeviceGM value. SetDataGrid, SetRows, AddRow, AddRowPu and AddRowMAG can be called from any
 * thread: when InvokeRequired is set they call themselves again through Control.Invoke with their
 * own delegate. Most methods catch every exception and pass it to CError.WriteErrorFile, so a
 * malformed frame leaves the grid partly updated instead of failing the caller. GetStateBEEPAndBLK
 * and GetGodeBEEPAndBLK convert between a parameter byte and the BEEP/BLK enum pair.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Base
{
    partial class Data
    {
        /// <summary>
        /// Получение параметров с контроллера
        /// </summary>
        /// <param name="byArray"></param>
        /// <param name="DataGrid"></param>
        /// <param name="infoCountData"></param>
        private void SetParameterSMSInDataGrid(byte[] byArray, DataGridView DataGrid = null, List<int> infoCountData = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            // DataGrid must be supplied even though its default is null. Any exception, such as a
            // null grid, a frame too short for the bytes read or a column outside the grid, is
            // caught below and logged. Rows written before the failure keep their new values.
            try
            {
                // Byte 6 picks the grid column by subtracting 208, so byte 6 = 210 writes column
                // 2. A byte below 208 gives a negative column and ends in the catch.
                int nLinet = byArray[6] - 208;                         // Шлейф или ключ.
                // showings returns bit 7 first, so strT[7 - i] below is bit i of byte 7.
                string strT = showings(byArray[7]);                    // 7й байт - тип устройства.
                // V3 devices read one more content bit (i runs up to 7). The two branches below
                // make the same choice for GMV3Mag and GMV3_PU, so all three V3 types get 8 and
                // the rest get 7.
                int nShowins = (Typ == TypeDeviceGM.GMV3Grand) ? 8 : 7;
                if (Typ == TypeDeviceGM.GMV3Mag)
                {
                    nShowins = (Typ == TypeDeviceGM.GMV3Mag) ? 8 : 7;
                }
                else if (Typ == TypeDeviceGM.GMV3_PU)
                {
                    nShowins = Typ == TypeDeviceGM.GMV3_PU ? 8 : 7;
                }
                // Содержание в устройстве...
                for (int i = 1; i < nShowins; i++)
                {
                    // Bit 0 of byte 7 is never read. Bits 1 up to nShowins-1 go to rows from 13
                    // for PU devices and rows from 35 for the others; for example, bit 3 lands in
                    // row 15 or row 37.
                    if(Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                    {
                        DataGrid.Rows[12 + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[7 - i].ToString()));
                    }
                    else
                    {
                         DataGrid.Rows[34 + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[7 - i].ToString()));
                    }
                    
                }
                // V3 devices add one more flag. strT[0] is bit 7 of byte 19, and it goes to the
                // row just after the byte 7 bits: row 42, or row 20 for GMV3_PU.
                if (Typ == TypeDeviceGM.GMV3Grand || Typ == TypeDeviceGM.GMV3Mag || Typ == TypeDeviceGM.GMV3_PU)
                {
                    strT = showings(byArray[19]);
                    if(Typ != TypeDeviceGM.GMV3_PU)
                        DataGrid.Rows[34 + nShowins].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[0].ToString()));
                    else
                        DataGrid.Rows[12 + nShowins].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[0].ToString()));
                }
                // Description.
                strT = showings(byArray[8]);
                // Byte 8 holds three two-bit fields read from the low end. i = 3 takes bits 1..0
                // into row 1, i = 2 takes bits 3..2 into row 2, and i = 1 takes bits 5..4 into row
                // 3; bits 7..6 are not read.
                for (int i = 3; i > 0; i--)
                {
                    string strTemp = strT.Substring(i * 2, 2);
                    // Field values map to name indices 1 -> 1, 2 -> 0, 3 -> 2, and 0 maps to the
                    // last entry of NameKanalDeviceAutamaticCall. Example: byte 8 = 0x06
                    // (00000110) puts index 0 in row 1, index 1 in row 2 and the last entry in row
                    // 3.
                    int indexCount = DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1;
                    if (Convert.ToInt32(strTemp, 2) == 1)
                    {
                        indexCount = 1;
                    }
                    else if (Convert.ToInt32(strTemp, 2) == 2)
                    {
                        indexCount = 0;
                    }
                    else if (Convert.ToInt32(strTemp, 2) == 3)
                    {
                        indexCount = 2;
                    }
                    DataGrid.Rows[4 - i].Cells[nLinet].Value = DescriptionTypDevice.NameKanalDeviceAutamaticCall[indexCount];
                }

                // Byte 11 bits 0..7 fill rows 5..12 for every device type. For PU devices this
                // byte is the whole first block.
                int BaseLine = 5; //PU
                // Разрешен вывод на исполнительных устройств
                strT = showings(byArray[11]);
                for (int i = 0; i < 8; i++)
                    DataGrid.Rows[BaseLine + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[7 - i].ToString()));

                // For PU devices the row 4 flag comes from comparing
                // State.lSaveOldStateAdrressRecord with the number of set bits in byte 11. For
                // example, byte 11 = 0x0F has four set bits, so the flag is true when that state
                // value is at most 4.
                bool isValueKeyActivate = false;
                if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                {
                    int nCount = 0;
                    for (int i = 0; i < 8; i++)
                        if (strT[7 - i].ToString() == "1")
                            nCount++;
                    isValueKeyActivate = (int)State.lSaveOldStateAdrressRecord <= nCount ? true : false;
                }

                // Grand and Mag devices carry three more bytes: bytes 12, 13 and 14 fill rows
                // 13..20, 21..28 and 29..34. The test against 35 stops byte 14 after bit 5, so its
                // bits 6 and 7 are not shown.
                if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand || Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                {
                    strT = showings(byArray[12]);
                    for (int i = 8; i < 16; i++)
                        DataGrid.Rows[BaseLine + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[15 - i].ToString()));
                    strT = showings(byArray[13]);
                    for (int i = 16; i < 24; i++)
                        DataGrid.Rows[BaseLine + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[23 - i].ToString()));
                    strT = showings(byArray[14]);
                    for (int i = 24; i < 32; i++)
                        if (35> BaseLine + i)
                            DataGrid.Rows[BaseLine + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[31 - i].ToString()));
                }
                // Row 4 is set true when bytes 11..14 add up to at least 828, or, for Grand and
                // Mag, to at least infoCountData[0] when that list is given. Otherwise row 4 is
                // not written here and keeps its previous value. Example: 255 + 255 + 255 + 63 =
                // 828 sets it.
                int nTime = 0;
                for (int i = 0; i < 4; i++)
                    nTime += byArray[11 + i];
                if (nTime >= 828)
                    DataGrid.Rows[4].Cells[nLinet].Value = true;
                else
                    if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand || Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                        if (infoCountData != null && nTime >= infoCountData[0])
                            DataGrid.Rows[4].Cells[nLinet].Value = true;
                // For PU devices this assignment replaces the sum test, so their row 4 always
                // shows the set-bit comparison.
                if(Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                    DataGrid.Rows[4].Cells[nLinet].Value = isValueKeyActivate;
                // Mag devices have only the first block, so decoding ends here for them.
                if (Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                    return;
                //Meg
                int BaseLineMeg = 0;
                // Only GMV3Grand and GMV3_PU shift the second block by
                // State.m_nOffsetCountSettingGSMV3. The block starts at row 42 plus that offset
                // for Grand and row 20 plus it for PU.
                if (Typ == TypeDeviceGM.GMV3Grand || Typ == TypeDeviceGM.GMV3_PU)
                    BaseLineMeg = State.m_nOffsetCountSettingGSMV3;
                BaseLine = 42 + BaseLineMeg;
                if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                {
                    isValueKeyActivate = false;
                    BaseLine = 20 + BaseLineMeg;
                }
                // Byte 15 fills BaseLine..BaseLine+7, mirroring byte 11 in the first block. For PU
                // devices its set-bit count decides the second key flag the same way.
                strT = showings(byArray[15]);
                for (int i = 0; i < 8; i++)
                    DataGrid.Rows[BaseLine + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[7 - i].ToString()));

                if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                {
                    int nCount = 0;
                    for (int i = 0; i < 8; i++)
                        if (strT[7 - i].ToString() == "1")
                            nCount++;
                    isValueKeyActivate = (int)State.lSaveOldStateAdrressRecord <= nCount ? true : false;
                }

                // Bytes 16, 17 and 18 fill the next 24 rows. For byte 18 each row is written only
                // while the grid has that many rows, so a shorter grid drops the upper bits
                // instead of throwing.
                if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand || Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                {
                    strT = showings(byArray[16]);
                    for (int i = 8; i < 16; i++)
                        DataGrid.Rows[BaseLine + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[15 - i].ToString()));
                    strT = showings(byArray[17]);
                    for (int i = 16; i < 24; i++)
                        DataGrid.Rows[BaseLine + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[23 - i].ToString()));
                    strT = showings(byArray[18]);
                    for (int i = 24; i < 32; i++)
                        if (DataGrid.RowCount > BaseLine + i)
                            DataGrid.Rows[BaseLine + i].Cells[nLinet].Value = Convert.ToBoolean(Convert.ToInt32(strT[31 - i].ToString()));
                }

                // The second block's threshold, and for Grand its fallback on infoCountData, set
                // row 41+offset.
                nTime = 0;
                for (int i = 0; i < 4; i++)
                    nTime += byArray[15 + i];
                if (nTime >= 828)
                    DataGrid.Rows[41+ BaseLineMeg].Cells[nLinet].Value = true;
                else
                    if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand)
                    if (infoCountData != null && nTime >= infoCountData[0])
                        DataGrid.Rows[41 + BaseLineMeg].Cells[nLinet].Value = true;
                // PU devices put the second count-based flag in row 19 plus the offset, the row
                // just above their second block.
                if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                    DataGrid.Rows[19 + BaseLineMeg].Cells[nLinet].Value = isValueKeyActivate;
            }
            catch (Exception ex)
            {
                // The error is only logged, so the caller gets no sign that decoding stopped part
                // way.
                CError.WriteErrorFile(ex);
            }
        }

        /// <summary>
        /// Получение параметров системы оповещения
        /// </summary>
        /// <param name="byArray"></param>
        private void SetExeParameterSMSInDataGrid(byte[] byArray, DataGridView DataGrid = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            // DataGrid must be supplied. Column 0 gets three values: row 0 the text from bytes
            // 9..10, row 1 a number built from bytes 8 and 7, and row 2, for V3 devices only, byte
            // 11. Any exception is logged.
            try
            {
                string strBinaryArray = null;
                string strBinArr = null;
                // Byte 8 is the high part, unpadded. Byte 7 is the low part, padded to 8 bits, so
                // the two together form a 16-bit binary number. If byte 7 is 0 it contributes
                // eight zeros.
                if (byArray[8] != 0)
                    strBinaryArray += Convert.ToString(byArray[8], 2);
                if (byArray[7] == 0)
                    strBinaryArray += "00000000";
                else
                {
                    // Adds one '0' for each leading digit byte 7 lacks. For byte 7 >= 128 the loop
                    // does not run and strBinArr stays null, which the check below handles.
                    for (int i = 0; i < 8 - Convert.ToString(byArray[7], 2).Length; i++)
                        strBinArr += "0";
                    if (strBinArr == null)
                        strBinaryArray += Convert.ToString(byArray[7], 2);
                    else
                        strBinaryArray += strBinArr + Convert.ToString(byArray[7], 2);
                }
                strBinArr = null;

                // Both bytes zero give "0" directly; the other branch relies on the 16-bit string
                // built above.
                if (byArray[8] == 0 && byArray[7] == 0)
                    strBinaryArray = "0";
                else
                {
                    // The number is written in decimal and a '0' is appended, which multiplies it
                    // by ten. Byte 8 = 1 and byte 7 = 44 give binary 100101100 = 300, then "3000".
                    // The largest case, 65535, becomes 655350 and still fits an int.
                    strBinArr = Convert.ToInt32(strBinaryArray, 2).ToString() + "0";
                    strBinaryArray = strBinArr;
                }
                // The decimal string is parsed back to an int for the cell.
                DataGrid.Rows[1].Cells[0].Value = Convert.ToInt32(strBinaryArray);
                // With eGTS, GetStrMessage takes bytes 9 and 10 as text; the default Typ means the
                // text is not trimmed.
                DataGrid.Rows[0].Cells[0].Value = GetStrMessage(byArray, TypeKanalGSM.eGTS);
                // V3 devices show byte 11 as a plain number. The binary string round trip yields
                // the byte value itself, e.g. 0x1E gives 30.
                if (Typ == TypeDeviceGM.GMV3Grand || Typ == TypeDeviceGM.GMV3Mag || Typ == TypeDeviceGM.GMV3_PU)
                {
                    strBinaryArray = Convert.ToString(byArray[11], 2);
                    DataGrid.Rows[2].Cells[0].Value = Convert.ToInt32(strBinaryArray, 2);
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex);
            }
        }

        /// <summary>
        /// Получение описаний для SMS каналов
        /// </summary>
        /// <param name="byArray"></param>
        private void SetDeccriptionSMSInDataGrid(byte[] byArray, DataGridView DataGrid = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            try
            {
                // Byte 6 minus 215 picks the row, and V3 devices move it up by two. Example: byte
                // 6 = 220 writes row 5, or row 3 for a V3 device. A row below zero or past the end
                // throws and is logged.
                int number = byArray[6] - 215;
                int nPlus = 0;
                if(Typ == TypeDeviceGM.GMV3_PU)
                {
                    nPlus = -2;
                }
                else if (Typ == TypeDeviceGM.GMV3Grand || Typ == TypeDeviceGM.GMV3Mag)
                {
                    nPlus = -2;
                }
                // The text is the twelve bytes from index 7 (see GetStrMessage), trimmed only for
                // GMV3Grand.
                DataGrid.Rows[number+ nPlus].Cells[0].Value = GetStrMessage(byArray, TypeKanalGSM.eNotUse, Typ);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex);
            }
        }

        /// <summary>
        /// Получение параметров групп устройств
        /// </summary>
        /// <param name="byArray"></param>
        /// <param name="dataGridView"></param>
        private void SetGroupDeviceInDataGrid(byte[] byArray, DataGridView dataGridView, TypeDeviceGM Type)
        {
            // The column is byte 6 minus 32. It is computed before the try, so a null or too-short
            // frame throws to the caller here, while later errors are logged.
            int ArrayByteNUmber = byArray[6] - 32;
            try
            {
                string str = null;
                #region Замыкание
                // Byte 11 bits 0..7 go to rows 0..7, with bit i in row i.
                str = showings(byArray[11]);
                for(int i = 0; i < 8; i++)
                {
                    dataGridView.Rows[0 + i].Cells[ArrayByteNUmber].Value = Convert.ToBoolean(Convert.ToInt32(str[7 - i].ToString()));
                }
                #endregion

                // GMV3_PU devices show only this first byte.
                if (Type == TypeDeviceGM.GMV3_PU)
                    return;

                #region Неисправность
                // Bytes 12 and 13 fill rows 8..15 and 16..23, bit 0 first in each.
                str = showings(byArray[12]);
                for (int i = 8; i < 16; i++)
                {
                    dataGridView.Rows[0 + i].Cells[ArrayByteNUmber].Value = Convert.ToBoolean(Convert.ToInt32(str[15 - i].ToString()));
                }
                #endregion
                #region Status_PO
                str = showings(byArray[13]);
                for (int i = 16; i < 24; i++)
                {
                    dataGridView.Rows[0 + i].Cells[ArrayByteNUmber].Value = Convert.ToBoolean(Convert.ToInt32(str[23 - i].ToString()));
                }
                #endregion
                #region Status_LT
                // Byte 14 fills rows 24..31 only as far as the grid has rows.
                str = showings(byArray[14]);
                for (int i = 24; i < 32; i++)
                    if (dataGridView.RowCount > 0 + i)
                        dataGridView.Rows[0 + i].Cells[ArrayByteNUmber].Value = Convert.ToBoolean(Convert.ToInt32(str[31 - i].ToString()));
                #endregion
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex);
            }
        }
        /// <summary>
        /// Получить стркоу из массива
        /// </summary>
        /// <param name="mass">Массив</param>
        /// <param name="Gsm">Номер устройства</param>
        /// <returns></returns>
        private string GetStrMessage(byte[] mass, TypeKanalGSM Gsm = TypeKanalGSM.eNotUse, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            string Massage = null;
            string str = null;
            // Reads Windows-1251 text from a fixed window of the frame. GMApc takes 11 bytes from
            // index 7, eGTS takes 2 bytes from index 9, and every other case takes 12 bytes from
            // index 7, so the frame must reach index 18.
            if(Typ == TypeDeviceGM.GMApc)
                str = System.Text.Encoding.GetEncoding(1251).GetString(mass, 7, 11);
            else if (Gsm == TypeKanalGSM.eGTS)  // Если нужно получить стркоу с GTS-ом
                str = System.Text.Encoding.GetEncoding(1251).GetString(mass, 9, 2);
            else
                str = System.Text.Encoding.GetEncoding(1251).GetString(mass, 7, 12);
            // Each NUL becomes a space so a zero-padded field keeps its width. For example, two
            // letters followed by ten zero bytes give the two letters plus ten spaces.
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i].ToString() == "\0")
                    Massage += " ";
                else
                    Massage += str[i].ToString();

            }
            // Only GMV3Grand trims; other types keep the padding spaces.
            if (Typ == TypeDeviceGM.GMV3Grand)
                Massage = Massage.Trim();
            return Massage;
        }
        /// <summary>
        /// Установка значений в сетку
        /// </summary>
        /// <param name="View">Сетка</param>
        /// <param name="str">Записываемые символы</param>
        /// <param name="byArray">Масив параметров </param>
        /// <param name="TypeTactic">Тактика заполнения</param>
        internal delegate void OnTextDataGrid(System.Windows.Forms.DataGridView View, string str, byte[] byArray, TypeTacticDataGrid TypeTactic, bool bAction, int nOffset = 0);
        private void SetDataGrid(System.Windows.Forms.DataGridView View, string str, byte[] byArray, TypeTacticDataGrid TypeTactic, bool bAction, int nOffset = 0)
        {
            // Off the UI thread, Invoke runs this same method on the grid's thread with the same
            // arguments and waits for it. No exception is caught here, so failures reach the
            // caller.
            if (View.InvokeRequired)
            {
                OnTextDataGrid eventDg = new OnTextDataGrid(SetDataGrid);
                View.Invoke(eventDg, new object[] { View, str, byArray, TypeTactic, bAction, nOffset });
            }
            else
            {
                // Only the eHeder and eAddBool tactics change the grid; any other value returns
                // without effect.
                if (TypeTactic == TypeTacticDataGrid.eHeder)
                {
                    // The row is nOffset minus byte 6. It is shown only while its index is below
                    // infoCountDataSave[0], and its header takes str. Example: nOffset = 40 and
                    // byte 6 = 35 give row 5, which is visible when infoCountDataSave[0] > 5.
                    if(nOffset - byArray[6]< infoCountDataSave[0])
                        View.Rows[(nOffset - byArray[6])].Visible = true;
                    else
                        View.Rows[(nOffset - byArray[6])].Visible = false;
                    View.Rows[(nOffset - byArray[6])].HeaderCell.Value = str;
                    return;
                }
                if (TypeTactic == TypeTacticDataGrid.eAddBool)
                {
                    // bAction sets the read-only state of row 3 in column byte 6 minus 46; e.g.
                    // byte 6 = 50 locks or unlocks column 4.
                    View.Rows[3].Cells[byArray[6] - 46].ReadOnly = bAction;
                    return;
                }
            }
        }
        /// <summary>
        /// Установка видимости строк
        /// </summary>
        /// <param name="DataForChange">Сетка для изменений</param>
        /// <param name="DataGride">для какой сетки</param>
        /// <param name="SetPoint">Установливаемая точка</param>
        internal delegate void OnSetVisibleRows(System.Windows.Forms.DataGridView DataForChange, NumberDataGride DataGride, int SetPoint);
        private void SetRows(System.Windows.Forms.DataGridView DataForChange, NumberDataGride DataGride, int SetPoint)
        {
            // Off the UI thread this re-invokes itself with the same arguments and waits for it to
            // finish.
            if (DataForChange.InvokeRequired)
            {
                OnSetVisibleRows eventSetRows = new OnSetVisibleRows(SetRows);
                DataForChange.Invoke(eventSetRows, new object[] { DataForChange, DataGride, SetPoint });
            }
            else
            {
                try
                {
                    // Shows the first SetPoint of 30 items and hides the rest. The item is a
                    // column for the SH type grids and a row (shifted by the Grand relay or key
                    // zone offset, or 8) for the others. The grid must have that many rows or columns. Otherwise the
                    // exception is logged and the remaining items keep their old state.
                    for (int i = 0; i < 30; i++)
                    {
                        bool bVisible = false;
                        if (i < SetPoint)
                            bVisible = true;
                        // The keyboard grid toggles rows 0..29 directly and skips the other grid
                        // checks.
                        if (DataGride == NumberDataGride.eChoseKeyBoard)
                        {
                            DataForChange.Rows[i].Visible = (bool)bVisible;
                            continue;
                        }
                        if (DataGride == NumberDataGride.eChoseTypeSHVerOld || DataGride == NumberDataGride.eChoseTypeSHVer)
                            DataForChange.Columns[i].Visible = (bool)bVisible;
                        else if (DataGride == NumberDataGride.eChoseGroup)
                            DataForChange.Rows[i].Visible = (bool)bVisible;
                        else if (DataGride == NumberDataGride.eChoseRelay)
                        {
                            // Relay and key rows start at offsets kept in State, so the visible
                            // window moves with those offsets.
                            DataForChange.Rows[State.usOffsetForShReleayGM + i].Visible = (bool)bVisible;
                        }
                        else if (DataGride == NumberDataGride.eChoseKey)
                            DataForChange.Rows[State.usOffsetForShKeyGM + i].Visible = (bool)bVisible;
                        else if (DataGride == NumberDataGride.eChosePortAccess)
                            DataForChange.Rows[8 + i].Visible = (bool)bVisible;
                    }
                    // The old SH layout also hides rows 13..15 after its columns are set, whatever
                    // SetPoint is.
                    if(DataGride == NumberDataGride.eChoseTypeSHVerOld)
                    {
                        for (int i = 13; i < 16; i++)
                            DataForChange.Rows[i].Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    // Items handled before the failure keep their new visibility.
                    CError.WriteErrorFile(ex);
                }
            }
        }

        /// <summary>
        /// Перевод Байта в битовую строку
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        private string showings(byte Index)
        {
            string sBox = null;
            string masiv = null;
            // Convert.ToString(value, 2) has no leading zeros. The loop puts one '0' in sBox for
            // each missing digit and copies the digits into masiv, then the two are joined. So 5
            // gives "101" and then "00000101", while 200 stays "11001000". Every caller indexes
            // this result as exactly eight characters, bit 7 first.
            string str = Convert.ToString(Index, 2);
            if (str.Length == 0)
                return sBox = "00000000";
            for (int i = 0; i < 8; i++)
            {
                if (i < str.Length)
                    masiv += str[i].ToString();
                else
                    sBox += "0";
            }
            if (str.Length < 8)
                sBox += masiv;
            else
                sBox = masiv;
            return sBox;
        }

        /// <summary>
        /// Установка состояния BEEP и BLK через байт параметров
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="Beep"></param> 
        /// <param name="BLK"></param> 
        private void GetStateBEEPAndBLK(byte Index, ref TypeBreakBeep Beep, ref TypeBLK BLK)
        {
            string sBox = null;
            string masiv = null;
            // The padding works as in showings: eight characters, bit 7 first.
            string str = Convert.ToString(Index, 2);
            if (str.Length == 0)
            {
                Beep = TypeBreakBeep.m_In;
                BLK = TypeBLK.m_Fire;
            }
            for (int i = 0; i < 8; i++)
            {
                if (i < str.Length)
                    masiv += str[i].ToString();
                else
                    sBox += "0";
            }
            if (str.Length < 8)
                sBox += masiv;
            else
                sBox = masiv;
            // Bits 1..0 choose Beep: 1 gives m_No, 2 gives m_Yes, and 0 or 3 leave m_In. Example:
            // 0x06 = 00000110 has "10" here, so Beep is m_Yes.
            int num = Convert.ToInt32(sBox[6].ToString() + sBox[7].ToString(), 2);
            Beep = TypeBreakBeep.m_In;
            if (num == 1)
                Beep = TypeBreakBeep.m_No;
            else if (num == 2)
                Beep = TypeBreakBeep.m_Yes;
            // Bits 3..2 choose BLK the same way, with m_Fire for 0 or 3. For 0x06 these bits are
            // "01", so BLK is m_No.
            num = Convert.ToInt32(sBox[4].ToString() + sBox[5].ToString(), 2);
            BLK = TypeBLK.m_Fire;
            if (num == 1)
                BLK = TypeBLK.m_No;
            else if (num == 2)
                BLK = TypeBLK.m_Yes;
        }

        /// <summary>
        /// Получить байт из состояний BEEP и BLK
        /// </summary>
        /// <param name="nIndex"></param>
        public int GetGodeBEEPAndBLK(int nIndex)
        {
            int nBLK = 0;
            int nBeep = 0;
            // Builds the opposite direction of GetStateBEEPAndBLK for entry nIndex. GetTypeBLK and
            // GetTypeBeep supply the states, and m_No maps to 1, m_Yes to 2 and anything else to
            // 0.
            TypeBLK eGetBlk = GetTypeBLK(nIndex);
            if (eGetBlk == TypeBLK.m_No)
                nBLK = 1;
            else if (eGetBlk == TypeBLK.m_Yes)
                nBLK = 2;
            TypeBreakBeep eGetBeep = GetTypeBeep(nIndex);
            if (eGetBeep == TypeBreakBeep.m_No)
                nBeep = 1;
            else if (eGetBeep == TypeBreakBeep.m_Yes)
                nBeep = 2;
            // Both fallback states give 0 at once.
            if (eGetBlk == TypeBLK.m_Fire && eGetBeep == TypeBreakBeep.m_In)
                return 0;
            string strBLK = Convert.ToString(nBLK, 2);
            string strBeep = Convert.ToString(nBeep, 2);
            if (strBLK.Length == 1)
                strBLK = "0" + strBLK;
            if (strBeep.Length == 1)
                strBeep = "0" + strBeep;
            // The eight-digit string "0000" + BLK bits + Beep bits is parsed in base 10. The
            // returned int's decimal digits therefore spell the bit pattern: BLK m_No with Beep
            // m_Yes gives "00000110", returned as 110, not 6.
            return Convert.ToInt32("0000" + strBLK + strBeep, 10);
        }

        /// <summary>
        /// Корректировка индекса пришедшего с байт массива (Расширение кол-во выдаваемых событий)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int CorectIndex(byte index)
        {
            // Folds the byte into four classes: 0 and 1 pass through, 2..254 become 2, and 255
            // becomes 3; e.g. 7 gives 2.
            if (index > 1 && index < 255)
                index = 2;
            else if (index == 255)
                index = 3;
            return index;
        }

        /// <summary>
        /// Список заполняется сообщениями с приборов
        /// </summary>
        /// <param name="DataForChange"></param>
        /// <param name="byArray"></param>
        /// <param name="bType"></param>
        internal delegate void OnAddRowDataGrid(System.Windows.Forms.DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow = 0, TypeDeviceGM eTypDev = TypeDeviceGM.Unidentified);
        private void AddRow(System.Windows.Forms.DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow = 0, TypeDeviceGM eTypDev = TypeDeviceGM.Unidentified)
        {
            // From another thread this calls itself on the UI thread with the same arguments and
            // returns once that call is done.
            if (DataForChange.InvokeRequired)
            {
                OnAddRowDataGrid eventDg = new OnAddRowDataGrid(AddRow);
                DataForChange.Invoke(eventDg, new object[] { DataForChange, byArray, bType, nIndexRow, eTypDev });
            }
            else
            {
                try
                {
                    // HiLowToNumber reads the time as seconds after 1970-01-01 00:00, and it is
                    // added with no time-zone conversion.
                    DateTime dataStart = Convert.ToDateTime("01-01-1970 0:0:0");
                    bool bFlag = false;
                    int Time = HiLowToNumber(byArray, TypString.eChoseAdress, ref bFlag);
                    DateTime data = dataStart.AddSeconds(Time);
                    DataGridViewRow row = new DataGridViewRow();
                    // Builds six cells: the date as dd.MM.yyyy, the time of day, a zone label, the
                    // event text, the state name and byte 6.
                    for (int j = 0; j < 6; j++)
                    {
                        DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                        
                        if (j == 0)
                            cell.Value = data.Day.ToString("00") + "." + data.Month.ToString("00") + "." + data.Year.ToString("00");
                        else if (j == 1)
                            cell.Value = data.TimeOfDay;
                        else if (j == 2 && byArray[8] != 0)
                        {
                            // Byte 8 is the zone number. Type code 13 labels it "Ключ", any other
                            // code labels it "Шлейф", and byte 8 = 0 leaves the cell empty.
                            if (byArray[7] != 13)
                                cell.Value = "Шлейф" + byArray[8].ToString();
                            else
                                cell.Value = "Ключ" + byArray[8].ToString();
                        }
                        else if (j == 2 && byArray[8] == 0)
                            cell.Value = string.Empty;
                        else if (j == 3)
                        {
                            if (byArray[8] != 0)
                            {
                                // Type codes up to 45 take a zero-padded or space-separated
                                // number. Above 45, byte 9 adds a suffix: 1..8 gives "(Kn)",
                                // 81..88 gives "(T" plus its second digit, the telephone number,
                                // and 0 gives "(KC)".
                                if (byArray[7] <= 45)
                                    if (byArray[8] < 10)
                                        cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8].ToString();
                                    else
                                        cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + " " + byArray[8].ToString();
                                else if (byArray[7] > 45)
                                {
                                    // Above 45 the zone number always gets a leading zero, so zone
                                    // 12 shows as "012".
                                    cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8].ToString();
                                    if (byArray[9] >= 1 && byArray[9] <= 8)
                                        cell.Value = cell.Value?.ToString() + "(K" + byArray[9].ToString() + ")";
                                    else if (byArray[9] >= 81 && byArray[9] <= 88)
                                    {
                                        string checkLine = byArray[9].ToString();
                                        if (!String.IsNullOrEmpty(checkLine) && checkLine.Length > 0)
                                            cell.Value = cell.Value?.ToString() + "(T" + checkLine[1].ToString() + ")";
                                        else
                                            cell.Value = cell.Value?.ToString() + "(T)";
                                    }
                                    else if (byArray[9] == 0)
                                        cell.Value = cell.Value?.ToString() + "(KC)";
                                }
                            }
                            else
                                cell.Value = DescriptionDevice.NameStateApc[byArray[7]];
                        }
                        else if (j == 4)
                            cell.Value = DescriptionDevice.NameState[byArray[7]];
                        else if (j == 5)
                            cell.Value = byArray[6];
                        row.Cells.Add(cell);
                    }
                    // With bType the row is appended, and whenever the row count becomes even the
                    // row before the new one is shaded, so rows 0, 2, 4 and so on turn grey.
                    // Otherwise the row goes to the top and is shaded when the row below it is
                    // not, keeping the alternation from the top. That branch needs a second row to
                    // exist, or the exception is logged after the insert.
                    if (bType)
                    {
                        DataForChange.Rows.Add(row);
                        if (DataForChange.RowCount % 2 == 0)
                            for (int i = 0; i < 6; i++)
                                DataForChange.Rows[DataForChange.RowCount - 2].Cells[i].Style.BackColor = System.Drawing.Color.FromArgb(223, 223, 223);
                    }
                    else
                    {
                        DataForChange.Rows.Insert(0, row);
                        if (DataForChange.Rows[1].Cells[0].Style.BackColor != System.Drawing.Color.FromArgb(223, 223, 223))
                        {
                            for (int i = 0; i < 6; i++)
                                DataForChange.Rows[0].Cells[i].Style.BackColor = System.Drawing.Color.FromArgb(223, 223, 223);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A type code beyond the text tables or a short frame ends here without a row
                    // being appended.
                    CError.WriteErrorFile(ex);
                }
            }
        }

        /// <summary>
        /// Список заполняется сообщениями с приборов (ПУ)
        /// </summary>
        /// <param name="DataForChange"></param>
        /// <param name="byArray"></param>
        /// <param name="bType"></param>
        private void AddRowPu(System.Windows.Forms.DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow = 0, TypeDeviceGM eTypDev = TypeDeviceGM.Unidentified)
        {
            if (DataForChange.InvokeRequired)
            {
                OnAddRowDataGrid eventDg = new OnAddRowDataGrid(AddRowPu);
                DataForChange.Invoke(eventDg, new object[] { DataForChange, byArray, bType, nIndexRow, eTypDev });
            }
            else
            {
                try
                {
                    DateTime dataStart = Convert.ToDateTime("01-01-1970 0:0:0");
                    bool bFlag = false;
                    int Time = HiLowToNumber(byArray, TypString.eChoseAdress, ref bFlag);
                    DateTime data = dataStart.AddSeconds(Time);
                    DataGridViewRow row = new DataGridViewRow();
                    // One cell per grid column: date, time, event text, byte 6 and state name in
                    // columns 0..4. Any further columns get empty cells.
                    for (int j = 0; j < DataForChange.ColumnCount; j++)
                    {
                        DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                        if (j == 0)
                            cell.Value = data.Day.ToString("00") + "." + data.Month.ToString("00") + "." + data.Year.ToString("00");
                        else if (j == 1)
                            cell.Value = data.TimeOfDay;
                        else if (j == 2)
                        {
                            if (byArray[8] != 0)
                            {
                                if (byArray[7] <= 45)
                                    if (byArray[8] < 10)
                                        cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8].ToString();
                                    else
                                        cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + " " + byArray[8].ToString();
                                else if (byArray[7] > 45)
                                {
                                    // Type code 255 gives empty event text here and an empty state
                                    // name in column 4.
                                    if (byArray[7] == 255)
                                        cell.Value = "";
                                    else
                                    {
                                        cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8].ToString();
                                        if (byArray[9] >= 1 && byArray[9] <= 8)
                                            cell.Value = cell.Value?.ToString() + "(K" + byArray[9].ToString() + ")";
                                        else if (byArray[9] >= 81 && byArray[9] <= 88)
                                        {
                                            string checkLine = byArray[9].ToString();
                                            if (!String.IsNullOrEmpty(checkLine) && checkLine.Length > 0)
                                                cell.Value = cell.Value?.ToString() + "(T" + checkLine[1].ToString() + ")";
                                            else
                                                cell.Value = cell.Value?.ToString() + "(T)";
                                        }
                                        else if (byArray[9] == 0)
                                            cell.Value = cell.Value?.ToString() + "(KC)";
                                    }
                                }
                            }
                            else
                                cell.Value = DescriptionDevice.NameStateApc[byArray[7]];
                        }
                        else if (j == 4)
                        {
                            if (byArray[7] == 255)
                                cell.Value = "";
                            else
                                cell.Value = DescriptionDevice.NameState[byArray[7]];
                        }
                        else if (j == 3)
                        {
                            // Byte 6 = 32 is shown as 0; any other value is shown as it is.
                            cell.Value = byArray[6] == 32 ? 0: byArray[6];
                        }
                        row.Cells.Add(cell);
                    }
                    // Uses the same striping as AddRow, applied across every grid column.
                    if (bType)
                    {
                        DataForChange.Rows.Add(row);
                        if (DataForChange.RowCount % 2 == 0)
                            for (int i = 0; i < DataForChange.ColumnCount; i++)
                                DataForChange.Rows[DataForChange.RowCount - 2].Cells[i].Style.BackColor = System.Drawing.Color.FromArgb(223, 223, 223);
                    }
                    else
                    {
                        DataForChange.Rows.Insert(0, row);
                        if (DataForChange.Rows[1].Cells[0].Style.BackColor != System.Drawing.Color.FromArgb(223, 223, 223))
                        {
                            for (int i = 0; i < DataForChange.ColumnCount; i++)
                                DataForChange.Rows[0].Cells[i].Style.BackColor = System.Drawing.Color.FromArgb(223, 223, 223);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CError.WriteErrorFile(ex);
                }
            }
        }

        /// <summary>
        /// Список заполняется сообщениями с приборов
        /// </summary>
        /// <param name="DataForChange"></param>
        /// <param name="byArray"></param>
        /// <param name="bType"></param>
        private void AddRowMAG(System.Windows.Forms.DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow, TypeDeviceGM eTypDev = TypeDeviceGM.Unidentified)
        {
            if (DataForChange.InvokeRequired)
            {
                OnAddRowDataGrid eventDg = new OnAddRowDataGrid(AddRowMAG);
                DataForChange.Invoke(eventDg, new object[] { DataForChange, byArray, bType, nIndexRow, eTypDev });
            }
            else
            {
                try
                {
                    DateTime dataStart = Convert.ToDateTime("01-01-1970 0:0:0");
                    bool bFlag = false;
                    int Time = HiLowToNumber(byArray, TypString.eChoseAdress, ref bFlag);
                    DateTime data = dataStart.AddSeconds(Time);
                    DataGridViewRow row = new DataGridViewRow();
                    // Checks the type code against the event-text table before building the row.
                    // The message box and the throw lead to the catch, which logs the error, so no
                    // row is added.
                    if(byArray[7] >= DescriptionDevice.NameStateApc.Length)
                    {
                        string strErr = "Error- Индекс за пределами. Номер: " + byArray[7].ToString();
                        MessageBox.Show(strErr, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        throw new Exception(strErr);
                    }
                    // Seven cells: nIndexRow, the date, the time, the event text, the state name,
                    // byte 6 and byte 8 (left empty when byte 8 is 0).
                    for (int j = 0; j < 7; j++)
                    {
                        DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                        if (j == 0)
                            cell.Value = nIndexRow;
                        else if (j == 1)
                            cell.Value = data.Day.ToString("00") + "." + data.Month.ToString("00") + "." + data.Year.ToString("00");
                        else if (j == 2)
                            cell.Value = data.TimeOfDay;
                        else if (j == 3)
                        {
                            if (byArray[8] != 0)
                            {
                                if (byArray[7] <= 45)
                                {
                                    // For codes up to 45, a byte 6 above zero is added after a
                                    // space as a two-digit group number, and 0 instead adds the
                                    // suffix "МГ". Example: byte 6 = 3 and byte 8 = 5 give text +
                                    // " 03" + "05"; byte 6 = 0 gives text + " " + "05" + "МГ".
                                    string strGK = " ";
                                    string strMg = string.Empty;
                                    if (byArray[6] > 0)
                                        strGK += byArray[6] > 9 ? byArray[6].ToString() : "0" + byArray[6].ToString();
                                    else
                                        strMg = "МГ";
                                    if (byArray[8] < 10)
                                        cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + strGK + "0" + byArray[8].ToString() + strMg;
                                    else
                                        cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + strGK + byArray[8].ToString() + strMg;
                                }
                                else if (byArray[7] > 45)
                                {
                                    cell.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8].ToString();
                                    if (byArray[9] >= 1 && byArray[9] <= 8)
                                        cell.Value = cell.Value?.ToString() + "(K" + byArray[9].ToString() + ")";
                                    else if (byArray[9] >= 81 && byArray[9] <= 88)
                                    {
                                        string checkLine = byArray[9].ToString();
                                        if (!String.IsNullOrEmpty(checkLine) && checkLine.Length > 0)
                                            cell.Value = cell.Value?.ToString() + "(T" + checkLine[1].ToString() + ")";
                                        else
                                            cell.Value = cell.Value?.ToString() + "(T)";
                                    }
                                    else if (byArray[9] == 0)
                                        cell.Value = cell.Value?.ToString() + "(KC)";
                                }
                            }
                            else
                                cell.Value = DescriptionDevice.NameStateApc[byArray[7]];
                        }
                        else if (j == 4)
                            cell.Value = DescriptionDevice.NameState[byArray[7]];
                        else if (j == 5)
                            cell.Value = byArray[6];
                        else if (j == 6 && byArray[8] != 0)
                            cell.Value = byArray[8];
                        row.Cells.Add(cell);
                    }
                    // Uses the same alternating shading as AddRow, over seven columns.
                    if (bType)
                    {
                        DataForChange.Rows.Add(row);
                        if (DataForChange.RowCount % 2 == 0)
                            for (int i = 0; i < 7; i++)
                                DataForChange.Rows[DataForChange.RowCount - 2].Cells[i].Style.BackColor = System.Drawing.Color.FromArgb(223, 223, 223);
                    }
                    else
                    {
                        DataForChange.Rows.Insert(0, row);
                        if (DataForChange.Rows[1].Cells[0].Style.BackColor != System.Drawing.Color.FromArgb(223, 223, 223))
                        {
                            for (int i = 0; i < 7; i++)
                                DataForChange.Rows[0].Cells[i].Style.BackColor = System.Drawing.Color.FromArgb(223, 223, 223);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CError.WriteErrorFile(ex);
                }
            }
        }

    }
}
