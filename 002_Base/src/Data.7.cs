/*
 * Turns fixed-layout byte records into rows of a WinForms DataGridView, and stores per-index
 * device types for the Data class with lookups to and from their names and codes. AddRowPost reads
 * the record time from bytes 10 to 13 through HiLowToNumber. It then picks texts from the
 * DescriptionDevice tables by the state code in byte 7 and the device type, fills one cell per
 * grid column, and appends or inserts the row with alternating grey shading. HiLowToNumber and
 * NumberToHiLow convert between little-endian byte groups and Int32 by way of binary digit
 * strings. The remaining methods read and write the byArrayType fields by index, map enum values
 * to texts or codes, and pass indexes on to DescriptionDevice tables.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Base
{
    // Класс - содержащий большую половину информации о структуре данных
    partial class Data
    {
        // Function puts in Datagrid new rows
        private void AddRowPost(DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow = 0, TypeDeviceGM TypDev = TypeDeviceGM.Unidentified)
        {
            // Grid controls may only be changed on the thread that created them. From any other
            // thread the call is re-sent through Invoke, which runs AddRowPost again on the UI
            // thread with the same five arguments and waits until it finishes.
            if (DataForChange.InvokeRequired)
            {
                OnAddRowDataGrid d = new OnAddRowDataGrid(AddRowPost);
                DataForChange.Invoke(d, new object[] { DataForChange, byArray, bType, nIndexRow, TypDev });
            }
            else
            {
                try
                {
                    // The record time is a count of seconds since 1 January 1970, read from bytes
                    // 10 to 13 with the lowest byte first. No time zone shift is applied. Example:
                    // bytes 0x80,0x51,0x01,0x00 give 86400 seconds, which shows as the day after
                    // the epoch at 00:00:00.
                    DateTime dtEpoxa = DateTime.Parse("01-01-1970 0:0:0");
                    bool bErrorFormat = false;
                    // With eChoseAdress no length check is made, so a record shorter than 14 bytes
                    // throws here; the catch at the end logs it and no row is added.
                    int nTime = HiLowToNumber(byArray, TypString.eChoseAdress, ref bErrorFormat);
                    DateTime dtTime = dtEpoxa.AddSeconds(nTime);

                    DataGridViewRow MyDataRow = new DataGridViewRow();

                    // Byte 7 is the state code that indexes every name table below. It is bounded
                    // by NameState125Post for GM125 and by NameStateApc for every other type. The
                    // other tables read later must hold at least that many entries, or the
                    // indexing throws into the catch.
                    int nCount = (TypDev == TypeDeviceGM.GM125) ? DescriptionDevice.NameState125Post.Length : DescriptionDevice.NameStateApc.Length;
                    // An out-of-range code is shown to the user and then thrown, so the catch at
                    // the end logs it and the grid is left unchanged.
                    if (byArray[7] >= nCount)
                    {
                        string str = "Error- Индекс за пределами. Номер: " + byArray[7].ToString();
                        MessageBox.Show(str, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        throw new Exception(str);
                    }
                    // j runs from 1 to ColumnCount, so exactly one cell is made per grid column.
                    // Column j is filled by the case with the same number; any column past 10 gets
                    // an empty cell.
                    for (int i = DataForChange.ColumnCount + 1, j = 1; j < i; j++)
                    {
                        DataGridViewTextBoxCell celltext = new DataGridViewTextBoxCell();
                        if (j == 1)
                        {
                            // Year.ToString("00") keeps every digit of the year, so the text reads
                            // day.month.full year; day 5 of month 3 starts with 05.03.
                            celltext.Value = dtTime.Day.ToString("00") + "." + dtTime.Month.ToString("00") + "." + dtTime.Year.ToString("00");
                        }
                        else if (j == 2)
                        {
                            // The cell holds a TimeSpan rather than a string, so the grid shows
                            // hours, minutes and seconds in the TimeSpan's default text form.
                            celltext.Value = dtTime.TimeOfDay;
                        }
                        else if (j == 3)
                        {
                            // Column 3 builds the short state text. When byte 8 is zero only the
                            // plain short name is shown; otherwise the range of byte 7 decides
                            // which of bytes 6, 8 and 9 are appended. Ranges are tested in order,
                            // so code 64 takes the first branch, and codes no range covers (51 to
                            // 63, 65 to 67, 99 and up) get the plain name.
                            if (byArray[8] != 0)
                            {                                
                                // For GM125 and GMV3Grand, a non-zero byte 8 is added as two
                                // digits after a space, so byte 8 = 5 gives the name followed by "
                                // 05".
                                if (byArray[7] <= 45 || byArray[7] == 64)
                                {
                                    String strDop = " ";
                                    String strDopN = String.Empty;
                                    if (TypDev == TypeDeviceGM.GM125)
                                    {
                                        if (byArray[8] > 0)
                                            strDop += byArray[8] > 9 ? byArray[8].ToString() : "0" + byArray[8].ToString();
                                        if (TypDev == TypeDeviceGM.GM125)
                                            celltext.Value = DescriptionDevice.NameStateKurz125Post[byArray[7]] + strDop;
                                        else
                                            celltext.Value = DescriptionDevice.NameStateApc[byArray[7]] + strDop;
                                    }
                                    else if (TypDev == TypeDeviceGM.GMV3Grand)
                                    {
                                        if (byArray[8] > 0)
                                            strDop += byArray[8] > 9 ? byArray[8].ToString() : "0" + byArray[8].ToString();
                                        celltext.Value = DescriptionDevice.NameStateKurzGMPost[byArray[7]] + strDop;
                                    }
                                    else
                                    {
                                        // For every other device type, byte 6 is added as two
                                        // digits after the space, or the mark МГ goes at the end
                                        // when byte 6 is zero. Byte 8 follows as two digits, and
                                        // 32 shows as КЛ. Example: byte 6 = 3 and byte 8 = 7 give
                                        // name + " 0307"; byte 6 = 0 and byte 8 = 12 give name + "
                                        // 12МГ".
                                        if (byArray[6] > 0)
                                            strDop += byArray[6] > 9 ? byArray[6].ToString() : "0" + byArray[6].ToString();
                                        else
                                            strDopN = "МГ";
                                        if (TypDev == TypeDeviceGM.GM125)
                                        {
                                            if (byArray[8] < 10)
                                                celltext.Value = DescriptionDevice.NameStateKurz125Post[byArray[7]] + strDop + "0" + byArray[8].ToString() + strDopN;
                                            else
                                                celltext.Value = DescriptionDevice.NameStateKurz125Post[byArray[7]] + strDop + byArray[8].ToString() + strDopN;
                                        }
                                        else if (TypDev == TypeDeviceGM.GMV3Grand)
                                        {
                                            if (byArray[8] < 10)
                                                celltext.Value = DescriptionDevice.NameStateKurzGMPost[byArray[7]] + strDop + "0" + byArray[8].ToString() + strDopN;
                                            else
                                                celltext.Value = DescriptionDevice.NameStateKurzGMPost[byArray[7]] + strDop + byArray[8].ToString() + strDopN;
                                        }
                                        else if (byArray[8] < 10)
                                            celltext.Value = DescriptionDevice.NameStateApc[byArray[7]] + strDop + "0" + byArray[8].ToString() + strDopN;
                                        else if (byArray[8] == 32)
                                            celltext.Value = DescriptionDevice.NameStateApc[byArray[7]] + strDop + "КЛ " + strDopN;
                                        else
                                            celltext.Value = DescriptionDevice.NameStateApc[byArray[7]] + strDop + byArray[8].ToString() + strDopN;
                                    }
                                }
                                else if (byArray[7] >= 72 && byArray[7] < 83)
                                {
                                    // Codes 72 to 82 add byte 6 as two digits after the name and a
                                    // space, and do so only for GM125 and GMV3Grand; other types
                                    // leave the cell without a value. Byte 6 = 0 leaves the name
                                    // with a trailing space.
                                    if (TypDev == TypeDeviceGM.GM125)
                                    {
                                        String strDop = string.Empty;
                                        if (byArray[6] > 0)
                                            strDop += byArray[6] > 9 ? byArray[6].ToString() : "0" + byArray[6].ToString();
                                        celltext.Value = DescriptionDevice.NameStateKurz125Post[byArray[7]] + " " + strDop;
                                    }
                                    else if (TypDev == TypeDeviceGM.GMV3Grand)
                                    {
                                        String strDop = string.Empty;
                                        if (byArray[6] > 0)
                                            strDop += byArray[6] > 9 ? byArray[6].ToString() : "0" + byArray[6].ToString();
                                        celltext.Value = DescriptionDevice.NameStateKurzGMPost[byArray[7]] + " " + strDop;
                                    }
                                }
                                else if (byArray[7] > 45 && byArray[7] < 51)
                                {
                                    // Codes 46 to 50 put a literal 0 before byte 8, so byte 8 = 3
                                    // shows as 03. The source of control from byte 9 is appended
                                    // after that.
                                    if (TypDev == TypeDeviceGM.GM125)
                                        celltext.Value = DescriptionDevice.NameStateKurz125Post[byArray[7]] + "0" + byArray[8].ToString();
                                    else if (TypDev == TypeDeviceGM.GMV3Grand)
                                        celltext.Value = DescriptionDevice.NameStateKurzGMPost[byArray[7]] + "0" + byArray[8].ToString();
                                    else
                                        celltext.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8].ToString();

                                    // Byte 9 gives the source of control: 1..8 a key number,
                                    // 81..88 a telephone whose second digit is shown (85 gives
                                    // "T5"), 0 a separate mark.
                                    if (byArray[9] >= 1 && byArray[9] <= 8)
                                        celltext.Value = celltext.Value?.ToString() + "(K" + byArray[9].ToString() + ")";
                                    else if (byArray[9] >= 81 && byArray[9] <= 88)
                                    {
                                        string strDop = byArray[9].ToString();
                                        if (!String.IsNullOrEmpty(strDop) && strDop.Length > 0)
                                            celltext.Value = celltext.Value?.ToString() + "(T" + strDop[1].ToString() + ")";
                                        else
                                            celltext.Value = celltext.Value?.ToString() + "(T)";
                                    }
                                    else if (byArray[9] == 0)
                                        celltext.Value = celltext.Value?.ToString() + "(KC)";
                                }
                                else if (byArray[7] >= 83 && byArray[7] <= 98)
                                {
                                    // Codes 83 to 98 add byte 6 and then byte 9, each as two
                                    // digits; byte 6 is shown even when it is zero. The
                                    // NameStateApc name is read for every type before GM125
                                    // replaces it with its own name plus a space, so the code must
                                    // also be a valid NameStateApc index. GMV3Grand keeps the
                                    // NameStateApc name. Example for GM125: byte 6 = 2 and byte 9
                                    // = 15 give name + " 0215".
                                    string strDop1 = DescriptionDevice.NameStateApc[byArray[7]];
                                    if (TypDev == TypeDeviceGM.GM125)
                                        strDop1 = DescriptionDevice.NameStateKurz125Post[byArray[7]] + " ";
                                    String strDop2 = string.Empty;
                                    strDop2 += (byArray[6] > 9) ? byArray[6].ToString() : "0" + byArray[6].ToString();
                                    if (byArray[9] < 10)
                                        celltext.Value = strDop1 + strDop2 + "0" + byArray[9].ToString();
                                    else
                                        celltext.Value = strDop1 + strDop2 + byArray[9].ToString();
                                }
                                else if (byArray[7] >= 68 && byArray[7] < 72)
                                {                                   
                                    // Codes 68 to 71 are shown only for GM125, as the name with
                                    // byte 8 behind a 0; code 69 also gets КМ at the end. Other
                                    // types leave the cell without a value.
                                    if (TypDev == TypeDeviceGM.GM125)
                                    {
                                        celltext.Value = DescriptionDevice.NameStateKurz125Post[byArray[7]] + "0" + byArray[8].ToString();
                                        if (byArray[7] == 69)
                                            celltext.Value = celltext.Value?.ToString() + "КМ";
                                    }
                                }
                                else if (TypDev == TypeDeviceGM.GM125)
                                    celltext.Value = DescriptionDevice.NameStateKurz125Post[byArray[7]];
                                else if (TypDev == TypeDeviceGM.GMV3Grand)
                                    celltext.Value = DescriptionDevice.NameStateKurzGMPost[byArray[7]];
                                else
                                    celltext.Value = DescriptionDevice.NameStateApc[byArray[7]];
                            }
                            else if (TypDev == TypeDeviceGM.GM125)
                                celltext.Value = DescriptionDevice.NameStateKurz125Post[byArray[7]];
                            else if (TypDev == TypeDeviceGM.GMV3Grand)
                                celltext.Value = DescriptionDevice.NameStateKurzGMPost[byArray[7]];
                            else
                                celltext.Value = DescriptionDevice.NameStateApc[byArray[7]];
                        }
                        else if (j == 4)
                        {
                            // Column 4 builds the full state text. NameState is read first for
                            // every type and is kept for types other than GM125 and GMV3Grand, so
                            // byte 7 must be a valid NameState index as well.
                            string strDop3 = DescriptionDevice.NameState[byArray[7]];
                            if (TypDev == TypeDeviceGM.GM125)
                            {
                                strDop3 = DescriptionDevice.NameState125Post[byArray[7]];
                                // For GM125, codes 46 to 49 may get a key or telephone note from
                                // byte 9. Every other code may only get a note for byte 9 = 161,
                                // 162 or 163. The two sets exclude each other, so code 47 with
                                // byte 9 = 161 gets no note.
                                if (byArray[7] >= 46 && byArray[7] <= 49)
                                {
                                    if (byArray[9] >= 1 && byArray[9] <= 8)
                                        strDop3 += " (управление ключом ТМ)";
                                    else if (byArray[9] >= 81 && byArray[9] <= 88)
                                        strDop3 += " (управление телефоном)";                                   
                                }
                                else if (byArray[9] == 161)
                                    strDop3 += " (управление от Магистратора)";
                                else if (byArray[9] == 162)
                                    strDop3 += " (управление от СА-LAN)";
                                else if (byArray[9] == 163)
                                    strDop3 += " (управление от компьютера)";
                            }
                            else if (TypDev == TypeDeviceGM.GMV3Grand)
                            {                                
                                // GMV3Grand checks all five byte 9 sources whatever the code, and
                                // a byte 9 outside them leaves the plain name.
                                strDop3 = DescriptionDevice.NameStateGMPost[byArray[7]];
                                if (byArray[9] >= 1 && byArray[9] <= 8)
                                    strDop3 += " (управление ключом ТМ)";
                                else if (byArray[9] >= 81 && byArray[9] <= 88)
                                    strDop3 += " (управление телефоном)";
                                else if (byArray[9] == 161)
                                    strDop3 += " (управление от Магистратора)";
                                else if (byArray[9] == 162)
                                    strDop3 += " (управление от СА-LAN)";
                                else if (byArray[9] == 163)
                                    strDop3 += " (управление от компьютера)";
                            }
                            celltext.Value = strDop3;

                        }
                        else if (j == 5)
                        {
                            // Column 5 shows byte 8 as a number. It is left empty for 0 and for
                            // 32, the value that column 3 shows as КЛ for the other device types.
                            if (byArray[8] != 0 && byArray[8] != 32)
                                celltext.Value = (byte)byArray[8];
                        }
                        else if (j == 6)
                        {
                            // Columns 6 and 9 are filled only for GM125, and column 6 stays empty
                            // when byte 9 is zero.
                            if (TypDev == TypeDeviceGM.GM125 && byArray[9] != 0)
                                celltext.Value = (byte)byArray[9];
                        }
                        else if (j == 7)
                        {
                            // Column 7 shows byte 6 for every type, zero included. Column 8 always
                            // stays empty.
                            celltext.Value = (byte)byArray[6];
                        }
                        else if (j == 8)
                        {

                        }
                        else if (j == 9)
                        {
                            if (TypDev == TypeDeviceGM.GM125)
                                celltext.Value = (byte)byArray[6];
                        }
                        else if (j == 10)
                        {
                            // Column 10 repeats byte 9 only for codes 83 to 98, the same range
                            // whose column 3 text ends with byte 9, and only when byte 9 is not
                            // zero.
                            if (byArray[7] >= 83 && byArray[7] <= 98 && byArray[9] != 0)
                                celltext.Value = (byte)byArray[9];
                        }
                        // Cells are added in column order, so the finished row has exactly
                        // ColumnCount cells that line up with the grid's columns.
                        MyDataRow.Cells.Add(celltext);
                    }

                    // When bType is true the row is appended at the bottom. When it is false the
                    // row is inserted at the top, so the newest record appears first.
                    if (bType)
                    {
                        DataForChange.Rows.Add(MyDataRow);
                        // After an append, an even row count means the previous row is shaded,
                        // giving alternate grey rows starting with the first. The shaded row is
                        // three pixels lower, as on a top insert.
                        if (DataForChange.RowCount % 2 == 0)
                        {
                            DataForChange.Rows[DataForChange.RowCount - 2].Height -= 3;
                            for (int k = 0; k < DataForChange.ColumnCount; k++)
                            {
                                DataForChange.Rows[DataForChange.RowCount - 2].Cells[k].Style.BackColor = Color.FromArgb(223, 223, 223);
                            }
                        }
                    }
                    else
                    {
                        DataForChange.Rows.Insert(0, MyDataRow);
                        // On a top insert the row just pushed down to index 1 decides the shading:
                        // if it is not grey, the new top row is shaded, which keeps the colours
                        // alternating. If no row exists at index 1 the indexer throws and the
                        // catch logs it, with the new row already in place.
                        if (DataForChange.Rows[1].Cells[0].Style.BackColor != Color.FromArgb(223, 223, 223))
                        {
                            DataForChange.Rows[0].Height -= 3;
                            for (int k = 0; k < DataForChange.ColumnCount; k++)
                            {
                                DataForChange.Rows[0].Cells[k].Style.BackColor = Color.FromArgb(223, 223, 223);
                            }
                        }
                    }
                }
                catch (Exception MyExc)
                {                    
                    // Any failure while building or placing the row is only logged, including the
                    // out-of-range code thrown above. The method returns normally and nothing
                    // reaches the caller.
                    CError.WriteErrorFile(MyExc, true);
                }
            }
        }

        // Function converts Low-High bytes into Int32
        public int HiLowToNumber(byte[] number, TypString Typ, ref bool bErrorFormat)
        {
            string str1 = null;
            string str2 = null;
            string str3 = null;
            string str4 = null;

            int StartStr = 0;
            int EndStr = 0;

            // Typ picks the bytes that are read: eChoseAdress reads 10 to 13, eChoseEvent reads 14
            // and 15, and eChoseTimeDevice reads 6 to 9. Only eChoseTimeDevice checks the array
            // length; on a short array it sets bErrorFormat and returns 0. bErrorFormat is never
            // reset to false here, and the other two types throw IndexOutOfRangeException on a
            // short array.
            if (Typ == TypString.eChoseAdress)
            {
                StartStr = 10;
                EndStr = 14;
            }
            else if (Typ == TypString.eChoseEvent)
            {
                StartStr = 14;
                EndStr = 16;
            }
            else if (Typ == TypString.eChoseTimeDevice)
            {
                StartStr = 6;
                EndStr = 10;
                if (number.Length < EndStr)
                {
                    bErrorFormat = true;
                    return 0;
                }
            }

            // Each byte becomes an 8-character binary string. Convert.ToString gives digits
            // without leading zeros, the inner loop copies them into first and counts the missing
            // places into second as zeros, and second + first is the padded form. Example: 5 gives
            // "101", padded to "00000101".
            for (int i = StartStr; i < EndStr; i++)
            {
                string first = null;
                string second = null;
                string NumberBin = Convert.ToString(number[i], 2);
                for (int j = 0; j < 8; j++)
                {
                    if (j < NumberBin.Length)
                        first += NumberBin[j];
                    else
                        second += "0";
                }

                // Pieces are kept by their position from StartStr, so the first byte read always
                // lands in str1.
                if (i == StartStr)
                {
                    str1 = second + first;
                }
                else if (i == StartStr + 1)
                {
                    str2 = second + first;
                }
                else if (i == StartStr + 2)
                {
                    str3 = second + first;
                }
                else if (i == StartStr + 3)
                {
                    str4 = second + first;
                }
            }
            // Putting str4 first makes the first byte read the lowest. Example: bytes 0x10,0x27
            // read as eChoseEvent give "00100111" + "00010000", which is 10000. Unset pieces are
            // null and add nothing, so a two-byte read yields a 16-bit value. With four bytes the
            // 32 digits are read as two's complement, so a last byte of 0x80 or more gives a
            // negative number.
            return Convert.ToInt32(str4 + str3 + str2 + str1, 2);
        }

        // Function converts  Int32 and converts into Low-High bytes
        public byte[] NumberToHiLow(Int32 number)
        {
            byte[] mybyArray = new byte[4];
            // The binary text is cut from the right into 8-bit pieces, so the returned array is
            // little-endian: 10000 gives 0x10,0x27,0x00,0x00. Once the leftover piece is taken,
            // the positions above it are zero.
            string str = Convert.ToString(number, 2);
            // Four passes fill indices 0 to 3, lowest byte first. For a negative number
            // Convert.ToString gives all 32 two's complement digits, so -1 yields 0xFF in all four
            // bytes, which HiLowToNumber reads back as -1.
            for (int i = 1; i < 5; i++)
            {
                string str3 = null;
                if (str.Length > 8)
                {
                    // The rightmost 8 digits are the lowest byte still left. Removing them brings
                    // the next byte to the end of the string for the following pass.
                    str3 = str.Substring(str.Length - 8, 8);
                    string str2 = str.Remove(str.Length - 8, 8);
                    str = null;
                    str = str2;
                }
                else
                {
                    str3 = str;
                    str = "0";
                }
                mybyArray[i - 1] = (byte)Convert.ToInt32(str3, 2);
            }
            return mybyArray;
        }

        #region Описание/Получения в экземплярах классов доступа к типам устройств (ШС,Реле,Ключ,Оборудование объекта,Сирена,линия на МГ(2,МАГ,125)
        /// <summary>
        /// There is no range check here. An index outside byArrayTypeSh throws to the caller,
        /// whereas SetTypeRelay, SetTypeBeep and SetTypeBLK log the exception and leave their array
        /// unchanged.
        /// </summary>
        public void SetTypeSH(int index, TypeShDevice str)
        {
            byArrayTypeSh[index] = str;
        }

        public TypeShDevice GetTypeSH(int index)
        {
            return byArrayTypeSh[index];
        }

        /// <summary>
        /// Maps the stored line type to its numeric code: protective is 0, firefighter is 1 and
        /// technological is 0x0C. Any other type gives 0xFF, and so does an exception such as a bad
        /// index, which the catch logs.
        /// </summary>
        public int GetCodeTypeSH(int index)
        {
            try
            {
                if (GetTypeSH(index) == TypeShDevice.m_Protective)
                    return 0;
                else if (GetTypeSH(index) == TypeShDevice.m_Firefighter)
                    return (int)0x01;
                else if (GetTypeSH(index) == TypeShDevice.m_Technological)
                    return (int)0x0C;
            }
            catch (Exception MyExc)
            {
                CError.WriteErrorFile(MyExc, true);
            }
            return (int)0xFF;
        }
        /// <summary>
        /// A failed store, such as an index outside byArrayTypeRelay, is logged and the call
        /// returns without setting a value.
        /// </summary>
        public void SetTypeRelay(int index, TypeRelayDevice str)
        {
            try
            {
                byArrayTypeRelay[index] = str;
            }
            catch (Exception MyExc)
            {
                CError.WriteErrorFile(MyExc, true);
            }
        }

        public TypeRelayDevice GetTypeRelay(int index)
        {
            return byArrayTypeRelay[index];
        }

        /// <summary>
        /// Matches the exact, case-sensitive enum member name. A null or unknown text shows a
        /// message box and falls back to m_Not_used, so the result alone does not tell an unknown
        /// text from a real m_Not_used.
        /// </summary>
        public TypeRelayDevice GetTypeRelayFromText(string str)
        {
            if (str == "m_Protective")
                return TypeRelayDevice.m_Protective;
            else if (str == "m_ProtectiveAlarm")
                return TypeRelayDevice.m_ProtectiveAlarm;
            else if (str == "m_Firefighter")
                return TypeRelayDevice.m_Firefighter;
            else if (str == "m_Technological")
                return TypeRelayDevice.m_Technological;
            else if (str == "m_Fault")
                return TypeRelayDevice.m_Fault;
            else if (str == "m_Attention")
                return TypeRelayDevice.m_Attention;
            else if (str == "m_Fire")
                return TypeRelayDevice.m_Fire;
            else if (str == "m_Start")
                return TypeRelayDevice.m_Start;
            else if (str == "m_Starting")
                return TypeRelayDevice.m_Starting;
            else if (str == "m_Not_used")
                return TypeRelayDevice.m_Not_used;

            MessageBox.Show("Тип реле не определен", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return TypeRelayDevice.m_Not_used;
        }

        public void SetTypeKey(int index, TypeKeyDevice str)
        {
            byArrayTypeKey[index] = str;
        }
        public TypeKeyDevice GetTypeKey(int index)
        {
            return byArrayTypeKey[index];
        }

        /// <summary>
        /// Uses the same exact-name matching as GetTypeRelayFromText, over the key types. Unknown
        /// text is reported in a message box and read as m_Not_used.
        /// </summary>
        public TypeKeyDevice GetTypeKeyFromText(string str)
        {
            if (str == "m_LightAlarm")
                return TypeKeyDevice.m_LightAlarm;
            else if (str == "m_Siren_5m")
                return TypeKeyDevice.m_Siren_5m;
            else if (str == "m_Siren_Const")
                return TypeKeyDevice.m_Siren_Const;
            else if (str == "m_Exit_var1")
                return TypeKeyDevice.m_Exit_var1;
            else if (str == "m_Exit_var2")
                return TypeKeyDevice.m_Exit_var2;
            else if (str == "m_Voice_Messaging")
                return TypeKeyDevice.m_Voice_Messaging;
            else if (str == "m_Voice_Messaging_5m")
                return TypeKeyDevice.m_Voice_Messaging_5m;
            else if (str == "m_Fault")
                return TypeKeyDevice.m_Fault;
            else if (str == "m_Technological")
                return TypeKeyDevice.m_Technological;
            else if (str == "m_Attention")
                return TypeKeyDevice.m_Attention;
            else if (str == "m_Fire")
                return TypeKeyDevice.m_Fire;
            else if (str == "m_Start")
                return TypeKeyDevice.m_Start;
            else if (str == "m_Starting")
                return TypeKeyDevice.m_Starting;
            else if (str == "m_AutomationOff")
                return TypeKeyDevice.m_AutomationOff;
            else if (str == "m_GoAway")
                return TypeKeyDevice.m_GoAway;
            else if (str == "m_NoCome")
                return TypeKeyDevice.m_NoCome;
            else if (str == "m_Not_used")
                return TypeKeyDevice.m_Not_used;

            MessageBox.Show("Тип ключа не определен", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return TypeKeyDevice.m_Not_used;

        }

        public void SetTypeBeep(int index, TypeBreakBeep str)
        {
            try
            {
                byArrayTypeBeepy[index] = str;
            }
            catch (Exception MyExc)
            {
                CError.WriteErrorFile(MyExc, true);
            }
        }

        public TypeBreakBeep GetTypeBeep(int index)
        {
            return byArrayTypeBeepy[index];
        }

        public void SetTypeBLK(int index, TypeBLK str)
        {
            try
            {
                byArrayTypeBLK[index] = str;
            }
            catch (Exception MyExc)
            {
                CError.WriteErrorFile(MyExc, true);
            }
        }

        public TypeBLK GetTypeBLK(int index)
        {
            return byArrayTypeBLK[index];
        }

        /// <summary>
        /// The input line type arrays for the GMV2, GM125 and PU variants use plain index access
        /// with no range check or logging.
        /// </summary>
        public void SetTypeDeviceInputLine(int index, TypeDeviceInputLineGMV2 str)
        {
            byArrayTypeDeviceInputLine[index] = str;
        }

        public TypeDeviceInputLineGMV2 GetTypeDeviceInputLine(int index)
        {
            return byArrayTypeDeviceInputLine[index];
        }

        public void SetTypeDeviceInputLine125(int index, TypeDeviceInputLineGM125 str)
        {
            byArrayTypeDeviceInputLine125[index] = str;
        }

        public TypeDeviceInputLineGM125 GetTypeDeviceInputLine125(int index)
        {
            return byArrayTypeDeviceInputLine125[index];
        }

        public void SetTypeDeviceInputLinePU(int index, TypeDeviceInputLineGMPU str)
        {
            byArrayTypeDeviceInputLinePU[index] = str;
        }

        public TypeDeviceInputLineGMPU GetTypeDeviceInputLinePU(int index)
        {
            return byArrayTypeDeviceInputLinePU[index];
        }

        /// <summary>
        /// Maps each PU line type to a fixed position in NameTypeDeviceMAG. The four BUPURIP
        /// variants share entry 1, and any type not listed gets the last entry. Each test calls
        /// GetTypeDeviceInputLinePU again, reading the same array slot.
        /// </summary>
        public string GetTextTypeDeviceInputLinePU(int index)
        {
            if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPU)
                return DescriptionDevice.NameTypeDeviceMAG[2];
            else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIP ||
                GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM8 ||
                GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM16 ||
                GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM)
                return DescriptionDevice.NameTypeDeviceMAG[1];
            else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eGSMModule)
                return DescriptionDevice.NameTypeDeviceMAG[5];
            else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eKey)
                return DescriptionDevice.NameTypeDeviceMAG[3];
            else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eKeyBoard)
                return DescriptionDevice.NameTypeDeviceMAG[0];
            else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eRelay)
                return DescriptionDevice.NameTypeDeviceMAG[4];
            else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eCALAN)
                return DescriptionDevice.NameTypeDeviceMAG[7];
            else
                return DescriptionDevice.NameTypeDeviceMAG[DescriptionDevice.NameTypeDeviceMAG.Length - 1];
        }

        /// <summary>
        /// Outgoing and incoming MAG lines are kept in two separate arrays of the same enum.
        /// GetIndexNextDeviceForKeyMAG and GetTextTypeDeviceInputInLineMAG read only the incoming
        /// one.
        /// </summary>
        public void SetTypeDeviceInputOutLineMAG(int index, TypeDeviceInputLineGMMAG str)
        {
            byArrayTypeDeviceInputOutLineMAG[index] = str;
        }

        public TypeDeviceInputLineGMMAG GetTypeDeviceInputOutLineMAG(int index)
        {
            return byArrayTypeDeviceInputOutLineMAG[index];
        }

        public void SetTypeDeviceInputInLineMAG(int index, TypeDeviceInputLineGMMAG str)
        {
            byArrayTypeDeviceInputInLineMAG[index] = str;
        }

        public TypeDeviceInputLineGMMAG GetTypeDeviceInputInLineMAG(int index)
        {
            return byArrayTypeDeviceInputInLineMAG[index];
        }

        /// <summary>
        /// nIndex is a 1-based line number. The scan starts at that same line in 0-based form, runs
        /// up to slot 29, and returns the 1-based number of the first line holding eBUPU, eBUPURIP
        /// or eGrandMag, or -1 if there is none. Example: nIndex = 3 with eGrandMag in slot 4 and
        /// no match in slots 2 and 3 returns 5, while a match in slot 2 returns 3 itself. An nIndex
        /// of 0 or less gives a negative index and throws, and the array must hold at least 30
        /// entries.
        /// </summary>
        public int GetIndexNextDeviceForKeyMAG(int nIndex)
        {
            int nNextIndex = -1;
            for (int i = nIndex - 1; i < 30; i++)
            {
                TypeDeviceInputLineGMMAG Typ = GetTypeDeviceInputInLineMAG(i);
                if (Typ == TypeDeviceInputLineGMMAG.eBUPU || Typ == TypeDeviceInputLineGMMAG.eBUPURIP || Typ == TypeDeviceInputLineGMMAG.eGrandMag)
                {
                    nNextIndex = i + 1;
                    break;
                }
            }
            return nNextIndex;
        }

        /// <summary>
        /// Uses the same positional mapping as GetTextTypeDeviceInputLinePU with two more types:
        /// eGrandMag takes entry 6 and ePU takes entry 8. Anything else gets the last entry.
        /// </summary>
        public string GetTextTypeDeviceInputInLineMAG(int index)
        {
            if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPU)
                return DescriptionDevice.NameTypeDeviceMAG[2];
            else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPURIP)
                return DescriptionDevice.NameTypeDeviceMAG[1];
            else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eGrandMag)
                return DescriptionDevice.NameTypeDeviceMAG[6];
            else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eGSMModule)
                return DescriptionDevice.NameTypeDeviceMAG[5];
            else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eKey)
                return DescriptionDevice.NameTypeDeviceMAG[3];
            else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eKeyBoard)
                return DescriptionDevice.NameTypeDeviceMAG[0];
            else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eRelay)
                return DescriptionDevice.NameTypeDeviceMAG[4];
            else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eCALAN)
                return DescriptionDevice.NameTypeDeviceMAG[7];
            else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.ePU)
                return DescriptionDevice.NameTypeDeviceMAG[8];
            else
                return DescriptionDevice.NameTypeDeviceMAG[DescriptionDevice.NameTypeDeviceMAG.Length - 1];
        }
        #endregion

        #region Обертка для имен реле, ключей, устройств в Конфигураторе: названия реле, ключей, устройств, реле Тасфор,РЗ, тексты окна O программе
        /// <summary>
        /// These wrappers pass the index straight to the DescriptionDevice tables, so an index
        /// outside a table throws to the caller.
        /// </summary>
        public string DEfaultKey(int nIndex)
        {
            return DescriptionDevice.DefaultKey[nIndex];
        }
        public string Description(int nIndex)
        {
            return DescriptionDevice.Description[nIndex];
        }
        public string NameLogicRelay(int nIndex)
        {
            return DescriptionDevice.NameLogicRelay[nIndex];
        }
        public string NameReley(int nIndex)
        {
            return DescriptionDevice.NameReley[nIndex];
        }
        public int GetCountNameReley()
        {
            return DescriptionDevice.GetCountRelayName();
        }
        #endregion

        /// <summary>
        /// Indexes above 4 fall back to colour 0, so clrSh must hold at least five entries.
        /// Negative indexes are passed through unchanged and fall outside the array.
        /// </summary>
        public Color GetColorSH(int i)
        {
            if (i > 4)
                i = 0;
            return DescriptionDevice.clrSh[i];
        }

    }
}
