using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace Base
{
    /// <summary>
    /// Класс работы с данными для передачи в прибор и получения информации из прибора.
    /// </summary>
    public class ReadData
    {
        //Переменная нового прибора.
        private Data NewData;
        //Переменная необходимая для сравнения логов в файлах.(Пример log 1.txt сравнивается с log 2.txt)
        private ItemsLog CompareLog;
        //Переменная определения типа протокола.(Маг, Гранд, ПУ, 125) 
        private TypeForums TypeForum;
        //Объект расчета контроьной суммы.
        private CRC crc = new CRC();
        //Номер устройства, необходимый для расчета контроьной суммы.
        int nNumberDevice = 0xfd;




        #region Делегаты

        /// <summary>
        /// Делегат передвижения прогресс бара в убывающем порядке.
        /// </summary>
        /// <param name="dig">Тукущее окно.</param>
        /// <param name="Bar">Бар.</param>
        private delegate void OnClearStripProgress(Form dig, ToolStripProgressBar Bar);


        /// <summary>
        /// Делегат передвижения прогресс бара.
        /// </summary>
        /// <param name="df"></param>
        /// <param name="dp"></param>
        private delegate void ToolStripBarDelegate(Form df, ToolStripProgressBar dp);

        /// <summary>
        /// Делегат передвижения прогресс бара.
        /// </summary>
        /// <param name="dp">Прогрес бар.</param>
        private delegate void ProgressBarDelegate(ProgressBar dp, long value, TypeUpdateProgressBar TypProgress);

        /// <summary>
        /// Делегат вывода текста в зависимости от текущей функциональности приложения.
        /// </summary>
        /// <param name="dp">Подпись.</param>
        private delegate void TextSetDelegate(Label dp, String value, TypWindows Typ, ProgressBar ProgressBar1 = null);

        #endregion

        #region Конструктор класса.

        /// <summary>
        /// Конструктор классса.
        /// </summary>
        /// <param name="Typ">Устройство типа Grand, Protector.</param>
        public ReadData(TypeDeviceGM Typ)
        {
            NewData = new Data(Typ);
        }
        #endregion

        #region Блок функций необходимых для работы со списком зон
        /// <summary>
        /// Получить атрибут о какой группе реле\ключей идет речь.
        /// </summary>
        /// <param name="dataGridView">Таблица с которой произоит функция.</param>
        /// <param name="nGroupRelay">Группа с которой мы работаем.</param>
        /// <param name="nCount">Количество добавленных зон, смотрим.</param>
        /// <param name="n0ffsetColumn">Смещение для определения текущей функции (определить какой столбец активен).</param>
        /// <param name="nOffsetRows">Смещение в зависимости от типа устройства(например, Grand).</param>
        /// <param name="nOffsetSH">Смещение для таблицы блоков ПУ, т.к. в них по 3 строки занимают названия для групп реле\ключей.</param>
        /// <returns></returns>
        public string CheckGroup(DataGridView dataGridView, int nGroupRelay, ref int nCount, int n0ffsetColumn = 32, int nOffsetRows = 0, int nOffsetSH = 0)
        {
            // Each group covers eight rows. Group 1 is rows 1..8 and group 4 is rows 25..32, all
            // shifted by nOffsetRows. Any other group number keeps the rows 1..8 range without the
            // shift.
            int p1 = 8;
            int p2 = 0;
            if (nGroupRelay == 1)
            {
                p1 = 8 + nOffsetRows;
                p2 = nOffsetRows;
            }
            else if (nGroupRelay == 2)
            {
                p1 = 16 + nOffsetRows;
                p2 = 8 + nOffsetRows;
            }
            else if (nGroupRelay == 3)
            {
                p1 = 24 + nOffsetRows;
                p2 = 16 + nOffsetRows;
            }
            else if (nGroupRelay == 4)
            {
                p1 = 32 + nOffsetRows;
                p2 = 24 + nOffsetRows;
            }

            string strResult = null;
            try
            {
                int nRowCount = dataGridView.RowCount - nOffsetSH;
                // The walk runs from the highest row down, so the first character of the result
                // stands for the last row of the group. Example: for group 2 with no offsets, rows
                // 16,15,...,9 give characters 1..8.
                for (int n = p1; n > p2; n--)
                {
                    // Rows past the end of the table count as unchecked. This keeps the result at
                    // eight characters even when the table is short.
                    if (nRowCount < n)
                    {
                        strResult += "0";
                        continue;
                    }
                    // The column is State.nNumberSh minus n0ffsetColumn. The cell must hold a
                    // bool, otherwise the cast throws and the partial string built so far is
                    // returned.
                    if ((Boolean)dataGridView.Rows[nOffsetSH + (n - 1)].Cells[State.nNumberSh - n0ffsetColumn].Value)
                    {

                        strResult += "1";
                        nCount += 1;
                    }
                    else
                        strResult += "0";
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the method returns what was built so far.
                // nCount keeps every increment made before the failure.
                CError.WriteErrorFile(ex, true);
            }
            return strResult;
        }
        #endregion

        #region Необходимые функции передвижения прогресс бара, и вывода информационного сообщения.

        /// <summary>
        /// Функция передвижения прогресс бара.
        /// </summary>
        /// <param name="FormChange">Форма.</param>
        /// <param name="ProgressBarForChange">Прогресс бар.</param>
        public void UpdateStripProgressBar(Form FormChange, ToolStripProgressBar ProgressBarForChange)
        {
            //Если запрошен не поток окна, то с помощью делегата меняем поток.
            if (FormChange.InvokeRequired)
            {
                // if so,create a new delegate
                ToolStripBarDelegate _delegate = new ToolStripBarDelegate(UpdateStripProgressBar);
                // and use Invoke to change
                FormChange.Invoke(_delegate, FormChange, ProgressBarForChange);
            }
            else
            {
                // The step is skipped once Value reaches Maximum, so repeated calls never push the
                // bar out of range.
                if (ProgressBarForChange.Maximum > ProgressBarForChange.Value)
                    ProgressBarForChange.Value++;
            } 
        }

        /// <summary>
        /// Функция передвижения прогресс бара.
        /// </summary>
        /// <param name="ProgressBarForChange">Прогресс бар.</param>
        public void UpdateProgressBar(ProgressBar ProgressBarForChange, long value, TypeUpdateProgressBar TypProgress = TypeUpdateProgressBar.eGetAuvtoUpdate)
        {
            //Если запрошен не поток окна, то с помощью делегата меняем поток.
            if (ProgressBarForChange.InvokeRequired)
                // if so,create a new delegate
                ProgressBarForChange.Invoke(new ProgressBarDelegate(UpdateProgressBar), ProgressBarForChange, value, TypProgress);
            else
            {
                // The value is changed only while the bar is below Maximum and the passed value is
                // below Maximum. This holds even in eSetValue mode, so a target equal to Maximum
                // is never set.
                if (ProgressBarForChange.Maximum > ProgressBarForChange.Value && (ProgressBarForChange.Maximum > (int)value))
                {
                    if (TypProgress == TypeUpdateProgressBar.eGetAuvtoUpdate)
                        ProgressBarForChange.Value++;
                    else if (TypProgress == TypeUpdateProgressBar.eSetValue)
                        ProgressBarForChange.Value = (int)value;

                }   
            }
        }

        /// <summary>
        /// Фукция вывода текущей информации о процессе работы программы.
        /// </summary>
        /// <param name="FormChange">Форма.</param>
        /// <param name="labelChange">Подпись.</param>
        public void UpdateText(Label labelChange, string value, TypWindows Typ, ProgressBar ProgressBar1 = null)
        {
            if (labelChange.InvokeRequired)
            {
                // Необходимо использовать делегат для вызова функции в нужном потоке.
                TextSetDelegate _delegate = new TextSetDelegate(UpdateText);
                labelChange.Invoke(_delegate, labelChange, value, Typ, ProgressBar1);
            }
            else
            {
                // The font is replaced on every call, whatever mode Typ selects.
                labelChange.Font = new Font(labelChange.Font, FontStyle.Bold | FontStyle.Underline);
                // The totals 7499 and 1023 are fixed label text. They are not read from the
                // device.
                if (Typ == TypWindows.eLoadLogMAG)
                    labelChange.Text = "Прочитано " + value + " из 7499";
                else if (Typ == TypWindows.eLoadLog || Typ == TypWindows.eLoadLogGM)
                    labelChange.Text = "Прочитано " + value + " из 1023";
                else if (Typ == TypWindows.eLoadConfig || Typ == TypWindows.eSaveConfig || Typ == TypWindows.eDefaultSetingDevice)
                    labelChange.Text = value;

                // Positioning needs a parent; a label without one keeps its place.
                Control Panl = labelChange.Parent;
                if (Panl != null)
                {
                    if (ProgressBar1 != null)
                    {
                        // The label is placed halfway between the panel top and the top of the
                        // progress bar.
                        int nOffset = ProgressBar1.Top / 2;
                        labelChange.Top = nOffset;
                    }

                    // This centers the label horizontally. Example: a panel 300 wide and a label
                    // 100 wide give Left = 150 - 50 = 100.
                    int nOffsetCenter = Panl.Width >> 1;
                    int nOffsetCenterLabel = labelChange.Width >> 1;
                    labelChange.Left = nOffsetCenter - nOffsetCenterLabel;
                }
            }

        }
        /// <summary>
        /// Сбрасывем progress bar  c его типом ToolStripProgressBar.
        /// </summary>
        public void ClearToolProgress(Form dig, ToolStripProgressBar Bar)
        {    //Если запрошен не поток окна, то с помощью делегата меняем поток.
            // Called from a worker thread, the reset is marshalled to the form's thread.
            if (dig.InvokeRequired)
                // if so,create a new delegate
                dig.Invoke(new OnClearStripProgress(ClearToolProgress), dig, Bar);
            else
            {
                Bar.Value = 0;
            }
        }
        #endregion

        #region Блок функций  получения по коду команды и данных из массива байт.
        /// <summary>
        /// Качественная сортировка полученных данных.
        /// </summary>
        /// <param name="byArray">Массив данных полученных.</param>
        /// <param name="Rekwest">Команда, запрашивающая данные.</param>
        public bool GetData(byte[] byArray, TypeDeviceGM Typ, List<DataGridView> ListDataGrid = null, List<int> infoCountData = null)
        {
            //Подсчет контрольной суммы.
            crc.CRC_16(0, byArray);
            //Сравнение контрольной суммы.
            if ((long)byArray[byArray.Length - 1] == crc.CRC_16(0, byArray))
            {
                //Обработка полученного пакета.
                NewData.DATA(byArray, Typ,  ListDataGrid, infoCountData);
                // The packet reaches NewData only when its last byte equals the computed checksum.
                // The first CRC_16 call's result is not used.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Качественная сортировка полученных данных от Forum 125.
        /// </summary>
        /// <param name="byArray">Массив данных полученных.</param>
        /// <param name="Rekwest">Команда, запрашивающая данные.</param>
        public bool GetData125(byte[] byArray, TypeDeviceGM Typ, List<DataGridView> ListDataGrid = null, List<int> infoCountData = null)
        {
            //Перевод контрольной суммы.
            CrcToLong125(byArray);
            //Обработка полученного пакета.
            NewData.DATA(byArray, Typ, ListDataGrid, infoCountData);
            // This variant does not compare a checksum. It always hands the packet on and returns
            // true.
            return true;
        }

        /// <summary>
        /// Получить контрольную сумму.
        /// </summary>
        /// <param name="byArray">Имеющийся массив данных.</param>
        /// <returns>Равна ли сумма полученной входному параметру.</returns>
        public long GetCrc(byte[] byArray)
        {
            return crc.CRC_16(0, byArray);
        }

        /// <summary>
        /// Рассчитать контрольную сумму Forum 125.
        /// </summary>
        /// <returns>CRC32.</returns>
        public long GetCrc32(byte[] byArray, int nOffset = 0)
        {
            return 0;
        }

        /// <summary>
        /// Подтверждение корректности данных.
        /// </summary>
        public void CrcOk(ref byte[] byArray)
        {
            // Byte 3 is left as the caller set it. Byte 5 is zeroed first, so the checksum is
            // computed over the frame with that slot at zero, and then stored in it.
            byArray[0] = 0xAA;
            byArray[1] = 0x00;
            byArray[2] = 0x32;
            byArray[4] = 0x00;
            byArray[5] = 0x00;
            byArray[5] = (byte)crc.CRC_16(0, byArray);
        }

        /// <summary>
        /// Расчет контрольной суммы для Форума125. Подсчет идет не по 2 байту 2 нибеля а от 1 нибеля 6 байта до конца сообщения.
        /// </summary>
        /// <param name="byArray">Массив для подсчета.</param>
        /// <param name="nCount">Длина сообщения.</param>
        public void GetCrc125(ref byte[] byArray, int nIndexCrc)
        {
            //Графическое изображение записи данных не корректно, но
            //  тем не менее данные верно отражают структуру протокола
            //     _D5 _D4 _D3 _D2 _D1 D0_   _     _     _     _     _     _     _

            //     _   _D5 _D4 _D3 _D2 _D1  _D0  _     _     _     _     _     _
            //     _   _     _D3 _D2 _D1 _D0  _D7 _D6  _D5 _D4  _     _     _     _
            //     _   _     _     _    _     _    _    _   _   _D3 _D2 _D1 _D0 _D7 _D6
            //максимальная 12 разрядная длина сообщения
            int nCountByte = byArray[4] + byArray[5];
            // The checksum is the sum of each byte plus its position, taken over the six header
            // bytes and the payload. Example: bytes 0x01,0x02 give (1+0)+(2+1) = 4.
            int nSysDigit = 0;

            //Подсчет байтов в сообщении
            for (int i = 0; i < nCountByte + 6; i++)
            {
                nSysDigit += (byArray[i] + i);
            }

            string strSysDigitResult = String.Empty;
            // The sum is written out as binary text and left-padded with zeros to 32 characters.
            string strValue = System.Convert.ToString(nSysDigit, 2);

            //Добавление 0 в начало до 32 битного числа
            if (strValue.Length < 32)
            {
                int nRetVal = 32 - strValue.Length;
                for (int i = 0; i < nRetVal; i++)
                    strSysDigitResult += ("0");
                strSysDigitResult += strValue;
            }
            string strResult32bit;
            //Запись в первые контрольные байты 2 нибель , вторые контрольные байты 1 нибель , к сумме (+5). (от -5 до +5)
            for (int i = 0; i < 4; i++)
            {
                strResult32bit = String.Empty;
                for (int k = 0; k < 8; k++)
                {
                    strResult32bit += strSysDigitResult[8 * i + k];
                }
                // The 32-bit sum is stored most significant byte first, walking backwards from
                // nIndexCrc. Example: a sum of 0x104 puts 0x01 at nIndexCrc-2 and 0x04 at
                // nIndexCrc-3; the two higher bytes become zero.
                byArray[nIndexCrc - i] = (byte)System.Convert.ToInt32(strResult32bit, 2);
            }
        }

        /// <summary>
        /// Функция глобального сброса для Форума-125.
        /// </summary>
        public void Reset125(ref byte[] byArray)
        {
            // This writes a fixed twelve-byte frame, so the array must hold at least 12 bytes.
            byArray[0] = 0x32;   byArray[1] = 0x01;   byArray[2] = 0x28;
            byArray[3] = 0x35;   byArray[4] = 0x00;   byArray[5] = 0x01;
            byArray[6] = 0x14;   byArray[7] = 0xBA;   byArray[8] = 0x00;
            byArray[9] = 0x00;   byArray[10] = 0x00;  byArray[11] = 0x2E;
        }

        /// <summary>
        /// Запрос информации о статусе блога Forum 125.
        /// </summary>
        public void GetDataFrom125(ref byte[] byArray)
        {
            // The array must hold at least 15 bytes.
            byArray[0] = 0x32;    byArray[1] = 0x02;    byArray[2] = 0x00;
            byArray[3] = 0x00;    byArray[4] = 0x00;    byArray[5] = 0x04;
            byArray[6] = 0x00;    byArray[7] = 0x00;    byArray[8] = 0x00;
            byArray[9] = 0x00;    byArray[10] = 0x00;   byArray[11] = 0x00;
            byArray[12] = 0x00;   byArray[13] = 0x00;   byArray[14] = 0x2E;

            // This must run after the header is written. Bytes 4 and 5 give a length of 4, so the
            // sum covers bytes 0..9 and lands in bytes 10..13.
            GetCrc125(ref byArray, 13);
        }

        /// <summary>
        /// Подтверждение корректности данных.
        /// </summary>
        public void CrcSMSOk(ref byte[] byArray)
        {
            // As in CrcOk, byte 5 is cleared before the checksum and then receives it.
            byArray[0] = 0xAA;
            byArray[1] = 51;
            byArray[2] = 0x00;
            byArray[4] = 0x00;
            byArray[5] = 0x00;
            byArray[5] = (byte)crc.CRC_16(0, byArray);
        }

        /// <summary>
        /// Подтверждение корректности данных.
        /// </summary>
        public void CrcUpdateOk(ref byte[] byArray, ref byte byAddressDevice)
        {
            // The address comes from the caller instead of a fixed value. Byte 3 is left as
            // supplied.
            byArray[0] = 0xAA;
            byArray[1] = byAddressDevice;
            byArray[2] = 0x32;
            byArray[4] = 0x00;
            byArray[5] = 0x00;
            byArray[5] = (byte)crc.CRC_16(0, byArray);
        }

        /// <summary>
        /// Функция необходимая для нахождения устройства типа РМ.
        /// </summary>
        public bool CrcFindDeviceMaster(ref byte[] byArray, ref byte byAddressDevice)
        {
            byArray[0] = 0xAA;
            // The first probe uses 0xfd. After that the address is 0x32 plus a counter running
            // from 1.
            byAddressDevice = byArray[1] = (byte)((nNumberDevice == 0xfd) ? 0xfd : (0x32 + nNumberDevice));
            byArray[2] = 0x00;
            byArray[4] = 0x00;
            byArray[5] = 0x00;
            byArray[5] = (byte)crc.CRC_16(0, byArray);
            // The counter advances after the frame is built, so the next call probes the next
            // address.
            nNumberDevice++;
            // Every probe clears State.bMaster.
            State.bMaster = false;
            // After the 0xfd probe the counter restarts at 1, so addresses 0x33..0x54 follow. When
            // the counter passes 34 it wraps to 1 and the method returns false, which marks the
            // end of one full scan.
            if (nNumberDevice > 0xfd)
                nNumberDevice = 1;
            else if (nNumberDevice > 34)
            {
                nNumberDevice = 1;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Перезагрузка устройства.
        /// </summary>
        public bool RebootDevice(ref byte[] byArray, ref byte byAddressDevice)
        {
            byArray[0] = 0xAA;
            byArray[1] = byAddressDevice;
            byArray[2] = 0x00;
            byArray[4] = 0x00;
            byArray[5] = 0x00;
            byArray[5] = (byte)crc.CRC_16(0, byArray);
            return true;
        }


        /// <summary>
        /// Инкрементация данных ключей.
        /// </summary>
        /// <param name="number">Количество ключей.</param>
        /// <returns></returns>
        public long IncCounter(byte number)
        {
            //Создаем массивы 
            string strLow = null;
            // The counter is split into two bits, two bits and four bits (strHighRight, strHigh,
            // low). Only the low field is incremented, and a carry out of four digits is dropped.
            string strHigh = null;
            string strHighRight = null;
            string strReturn = null;

            // The binary text is padded to eight digits so that the fields keep their weight. Example:
            // 0x35 is "00110101", giving 0x36. Example: 0x3F becomes 0x30, the carry dropped.
            string strReturnString = System.Convert.ToString(number, 2).PadLeft(8, '0');

            //Объявляем переменную с использованием блока Try
            try
            {
                //вычисляем два байта
                if (strReturnString.Length < 5)
                {

                    //заполняем массивы	
                    for (int i = 0; i < strReturnString.Length; i++)
                    {
                        // For up to four binary digits the whole value is the low field, and the
                        // high fields stay zero.
                        if (i < 4)
                            strLow = strLow + strReturnString[i];
                        else if (i < 6)
                            strHigh = strHigh + "0";
                        else
                            strHighRight = strHighRight + "0";
                    }
                }
                else if (strReturnString.Length < 7)
                {
                    //заполняем массивы	
                    for (int i = 0; i < strReturnString.Length; i++)
                    {
                        // For five or six digits the first two characters form strHigh and the
                        // rest form the low field.
                        if (i < 2)
                            strHigh = strHigh + strReturnString[i];
                        else if (i < 6)
                            strLow = strLow + strReturnString[i];
                        else
                            strHighRight = strHighRight + "0";
                    }
                }

                else if (strReturnString.Length < 9)
                {
                    //заполняем массивы	
                    for (int i = 0; i < strReturnString.Length; i++)
                    {
                        // For seven or eight digits the characters split 2, 2 and the rest into
                        // strHighRight, strHigh and low.
                        if (i < 2)
                            strHighRight = strHighRight + strReturnString[i];
                        else if (i < 4)
                            strHigh = strHigh + strReturnString[i];
                        else
                            strLow = strLow + strReturnString[i];
                    }
                }

                // Convert.ToInt32 with a null string returns 0, so fields that were never filled
                // read as zero.
                int _strLow = System.Convert.ToInt32(strLow, 2);
                int _strHigh = System.Convert.ToInt32(strHigh, 2);
                _strLow++;

                int _strHighRight = System.Convert.ToInt32(strHighRight, 2);

                strLow = System.Convert.ToString(_strLow, 2).PadLeft(4, '0');
                if (strLow.Length > 4)
                {
                    // Removing the leading character drops the carry, so a low field of 1111 wraps
                    // to 0000.
                    strLow = strLow.Remove(0, 1);
                }
                strHigh = System.Convert.ToString(_strHigh, 2).PadLeft(2, '0');
                strHighRight = System.Convert.ToString(_strHighRight, 2);

                strReturn = strHighRight + strHigh + strLow;
            }

            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            // If the try block fails, strReturn is still null and the method returns 0.
            return System.Convert.ToInt32(strReturn, 2);
        }

        /// <summary>
        /// Сравнение двух логов.
        /// </summary>
        /// <param name="number">Текущее значение лога.</param>
        /// <returns>Структура класса ItemsLog.</returns>
        public ItemsLog IncItemLog(int number)
        {
            //Создаем массивы 
            String strForTwo = null;
            // This splits the value into the bits above the lowest eight (higt) and the lowest
            // eight bits (low). Example: 300 gives higt 1 and low 44.
            String strLow = null;

            string strReturnString = System.Convert.ToString(number, 2);

            //Объявляем переменную с использованием блока Try
            try
            {
                //вычисляем два байта
                if (strReturnString.Length > 8)
                {
                    //заполняем массивы	
                    for (int i = 0; i < strReturnString.Length; i++)
                    {
                        if (i < strReturnString.Length - 8)
                            strForTwo = strForTwo + strReturnString[i];
                        else
                            strLow = strLow + strReturnString[i];
                    }
                }
                else
                {
                    // Values that fit in eight bits return higt 0 and low equal to the value.
                    CompareLog.low = number;
                    CompareLog.higt = 0;
                    // CompareLog is a shared field, so each call overwrites the result of the
                    // previous one.
                    return CompareLog;
                }

                int _strLow = System.Convert.ToInt32(strLow, 2);
                int _strForTwo = System.Convert.ToInt32(strForTwo, 2);

                CompareLog.higt = _strForTwo;
                CompareLog.low = _strLow;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return CompareLog;
        }


        /// <summary>
        /// Получить размер лога.
        /// </summary>
        /// <param name="item">Структура ItemsLog с информацией о ячейки лога.</param>
        /// <returns>Целое число равное индексу ячейки лога.</returns>
        public int GetSizePaket(ItemsLog item)
        {
            // The low part is padded to eight binary digits, so the join equals higt*256+low.
            // Example: higt 1 and low 44 give "1"+"00101100" = 300.
            string strHigth = System.Convert.ToString(item.higt, 2);
            string strLow = System.Convert.ToString(item.low, 2).PadLeft(8, '0');

            int nGetIndex = 0;
            //Объявляем переменную с использованием блока Try
            try
            {
                nGetIndex = System.Convert.ToInt32(strHigth + strLow, 2);
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return nGetIndex;
        }


        /// <summary>
        /// Перевод из байт в UInt32.
        /// </summary>
        public long CrcToLong125(byte[] byArray)
        {
            long nValue = 0;
            string luReturn = null;

            try
            {
                // This reads the four bytes just before the last one, from Length-2 down to
                // Length-5. Each byte's binary text is padded to eight digits before it is appended.
                // The array needs at least five bytes.
                for (int i = (byArray.Length - 2); i > (byArray.Length - 6); i--)
                    luReturn += System.Convert.ToString(byArray[i], 2).PadLeft(8, '0');

                nValue = System.Convert.ToInt64(luReturn, 2);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return nValue;
        }


        /// <summary>
        /// Сбросить устройство в Default
        /// </summary>
        public void ResetIndexDevice()
        {
            // The next CrcFindDeviceMaster call starts the scan again at 0xfd.
            nNumberDevice = 0xfd;
        }

        /// <summary>
        /// Сброс устойства или установка в прибор настроек по умолчанию
        /// </summary>
        /// <param name="massiv"></param>
        /// <param name="GMUpdate">структура вида "запрос на обновление прибора"</param>
        public void SetDefaultReset(ref byte[] DefaultConfig, TypeOperationGMUpdate GMUpdate)
        {
            try
            {
                // Bytes 1 and 3 are left as the caller supplied them.
                DefaultConfig[0] = 0xaa;
                DefaultConfig[4] = 0x01;

                //бит-маска, определяющая машрут пакета  
                if (GMUpdate == TypeOperationGMUpdate.eDefaultSetting)
                {
                    DefaultConfig[2] = 0x00;
                    DefaultConfig[5] = 0x9f;
                }
                else if (GMUpdate == TypeOperationGMUpdate.eClearCrc)
                {
                    DefaultConfig[2] = 0x00;
                    DefaultConfig[5] = 0xFA;
                }
                else if (GMUpdate == TypeOperationGMUpdate.eResetDevice)
                {
                    DefaultConfig[2] = 0x00;
                    DefaultConfig[5] = 0xA0;
                }

                DefaultConfig[6] = 0x00;
            }

            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        #endregion

        #region Блок работы с объявлением прибора и его функциональности.

        #region Дефолтный прибор по типу

        /// <summary>
        /// Функция Default для устройства, в данном случае конкретного для GM,PU.
        /// </summary>
        /// <param name="infoData">Переменная с данными для очистки для MAG - tmKey, Log, countery.</param>
        /// <param name="ListDataGrid">Коллекция таблиц.</param>
        /// <param name="infoCountData">Коллекция счетчиков строк в таблицах.</param>
        /// <param name="Typ">Тип устройства.</param>
        public void DefaultDevice(ref ReadData infoData, ref List<DataGridView> ListDataGrid, ref List<int> infoCountData, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            NewData.DefaultDevice(ref infoData, ref ListDataGrid, ref infoCountData, Typ);
        }

        /// <summary>
        ///  Поиск  блоков расширения в устройстве.
        /// </summary>
        /// <param name="ListDataGrid">Коллекция объектов с типом DataGridView.</param>
        public void FindGroupManaged(List<DataGridView> ListDataGrid, List<int> infoCountData)
        {
            NewData.FindGroupManaged(ListDataGrid, infoCountData);
        }
        #endregion


        #region Получить или получить данные времени


        /// <summary>
        /// Получить данные времени менеджемента.
        /// </summary>
        /// <param name="DataForChange">Надпись с датой и временем.</param>
        public void GetTime(StatusStrip DataForChange, byte[] byArray, ToolStrip StripButton = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            // The status strip and tool strip both take the time from the same received bytes.
            NewData.GetTime(DataForChange, byArray);
            //Если приложение РЕГИОН
            //то необходимо изменить цвет окварса устройства если произошла ошибка по времени
            if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Reg && StripButton != null)
                NewData.GetTimeTool(StripButton, byArray, Typ);
        }

        /// <summary>
        /// Получить данные времени менеджемента.
        /// </summary>
        /// <param name="DataForChange">Надпись с датой и временем.</param>
        public void GetTime(Label DataForChange, byte[] byArray)
        {
            NewData.GetTime(DataForChange, byArray);
        }



        /// <summary>
        /// Установить данные времени ПК.
        /// </summary>
        public void SetDateTime(ref byte[] byArray)
        {
            NewData.SetDateTime(ref byArray);
        }
        #endregion

        #region Работа с настройкой типа ШС

        /// <summary>
        /// Получить тип ШС по индексу.
        /// </summary>
        /// <param name="index">Индекс ШС.</param>
        /// <returns>Тип ШС.</returns>
        public TypeShDevice GetTypeSH(int index)
        {
            return NewData.GetTypeSH(index);
        }

        /// <summary>
        /// Получить числовое значение ШС для устройства.
        /// </summary>
        /// <param name="index">Индекс ШС.</param>
        /// <returns>Тип ШС.</returns>
        public int GetCodeTypeSH(int index)
        {
            return NewData.GetCodeTypeSH(index);
        }

        /// <summary>
        /// Получить в текстовом типа ШС.
        /// </summary>
        /// <param name="index">Индекс ШС.</param>
        /// <returns>Тип ШС в строковом представление.</returns>
        public String GetTypeSHText(int index)
        {
            try
            {
                // Any type not listed, and any failure, falls through to "Не используется".
                if (NewData.GetTypeSH(index) == TypeShDevice.m_Protective)
                    return "Охранный";
                else if (NewData.GetTypeSH(index) == TypeShDevice.m_Firefighter)
                    return "Пожарный";
                else if (NewData.GetTypeSH(index) == TypeShDevice.m_Technological)
                    return "Технологический";
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return "Не используется";
        }
        /// <summary>
        /// Получить в сокращенном текстовом типа ШС.
        /// </summary>
        /// <param name="index">Индекс ШС.</param>
        /// <returns>Тип ШС в строковом представление.</returns>
        public String GetTypeSHTextReduction(int index)
        {
            return NewData.GetTypeSHTextReduction(index);
        }

        /// <summary>
        /// Установить тип ШС по индексу.
        /// </summary>
        /// <param name="index">Индекс ШС.</param>
        /// <param name="str">Тип ШС.</param>
        public void SetTypeSH(int index, TypeShDevice str)
        {
            NewData.SetTypeSH(index, str);
        }
        #endregion

        #region Работа с типами реле.

        /// <summary>
        /// Получить тип реле по индексу.
        /// </summary>
        /// <param name="index">Индекс реле.</param>
        /// <returns>Тип реле.</returns>
        public TypeRelayDevice GetTypeRelay(int index)
        {
            return NewData.GetTypeRelay(index);
        }

        /// <summary>
        /// Получить тип зоны
        /// </summary>
        /// <param name="index">Индекс реле.</param>
        /// <returns>Тип реле.</returns>
        public TypeZoneSecurityOrFireGM125 GetTypeZoneForRelay(int index)
        {
            // Both security relay types map to one security zone. Fault maps to eAny, and
            // everything else maps to eNotUse.
            if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_ProtectiveAlarm ||
                NewData.GetTypeRelay(index) == TypeRelayDevice.m_Protective)

                return TypeZoneSecurityOrFireGM125.eSecurity;
            else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Firefighter)
                return TypeZoneSecurityOrFireGM125.eFire;
            else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Fault)
                return TypeZoneSecurityOrFireGM125.eAny;
            else
                return TypeZoneSecurityOrFireGM125.eNotUse;
        }

        /// <summary>
        /// Получить в текстовом представлении тип реле по индексу.
        /// </summary>
        /// <param name="index">Индекс реле.</param>
        /// <returns>Тип зоны в текстовом представлении.</returns>
        public String GetTypeRelayText(int index)
        {
            return "Не используется";
        }

        /// <summary>
        /// Получить в сокращенном текстовом представлении тип реле по индексу.
        /// </summary>
        /// <param name="index">Индекс реле.</param>
        /// <returns>Тип зоны в текстовом представлении.</returns>
        public String GetTypeRelayTextReduction(int index)
        {
            return NewData.GetTypeRelayTextReduction(index);
        }

        /// <summary>
        /// Получить тип реле по индексу.
        /// </summary>
        /// <param name="index">Индекс реле.</param>
        /// <returns>Тип реле.</returns>
        public int GetCodeTypeRelay125(int index)
        {
            try
            {
                // These are the Forum 125 codes 1..4. Any other relay type, or a failure, gives 0.
                if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Firefighter)
                    return 1;
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Fault)
                    return 2;
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Protective)
                    return 3;
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_ProtectiveAlarm)
                    return 4;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }

        /// <summary>
        /// Получить тип реле по индексу.
        /// </summary>
        /// <param name="index">Индекс реле.</param>
        /// <returns>Тип реле.</returns>
        public int GetCodeTypeRelay(int index)
        {
            try
            {
                // m_Firefighter and m_Fire share code 8. The codes run from 8 to 15, and unknown
                // types give 0.
                if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Firefighter ||
                    NewData.GetTypeRelay(index) == TypeRelayDevice.m_Fire)
                    return 8;

                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Fault)
                    return 9;

                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Protective)
                    return 10;

                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_ProtectiveAlarm)
                    return 11;

                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Technological)
                    return 12;

                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Attention)
                    return 13;

                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Start)
                    return 14;

                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Starting)
                    return 15;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }

        /// <summary>
        /// Установить тип реле по индексу.
        /// </summary>
        /// <param name="index">Индекс реле.</param>
        /// <param name="str">Тип реле.</param>
        public void SetTypeRelay(int index, TypeRelayDevice str)
        {
            NewData.SetTypeRelay(index, str);
        }


        /// <summary>
        /// Установить тип реле.
        /// </summary>
        /// <returns>Тип реле.</returns>
        public void GetTypeRelayForDataGrid(DataGridView Grid, TypeDeviceGM type, int nIndex)
        {
            try
            {
                // Row 1 is the default row for types not listed. A technological relay shows a
                // message and also lands on row 1.
                int nNumberString = 1;

                if (NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_Fault) nNumberString = 5;

                else if (NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_Firefighter) nNumberString = 4;

                else if (NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_Protective) nNumberString = 2;

                else if (NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_ProtectiveAlarm) nNumberString = 3;

                else if (NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_Technological)
                    MessageBox.Show("Не используется");

                // Rows 1..7 are cleared first, so exactly one row in the column ends up checked.
                // Row 0 holds the short type name.
                for (int k = 1; k < 8; k++)
                {
                    Grid.Rows[k].Cells[nIndex].Value = false;
                }
                Grid.Rows[0].Cells[nIndex].Value = NewData.GetTypeRelayTextReduction(nIndex);
                Grid.Rows[nNumberString].Cells[nIndex].Value = true;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }


        /// <summary>
        /// Преобразовать тип реле из текста в тип.
        /// </summary>
        /// <param name="str">Тип реле в текстовом представлении.</param>
        /// <returns>Тип реле.</returns>
        public TypeRelayDevice GetTypeRelayFromText(String str)
        {
            return NewData.GetTypeRelayFromText(str);
        }
        #endregion

        #region Работа с ключами.
        /// <summary>
        /// Получить тип ключа по индексу.
        /// </summary>
        /// <param name="index">Индекс ключа.</param>
        /// <returns>Тип ключа.</returns>
        public TypeKeyDevice GetTypeKey(int index)
        {
            return NewData.GetTypeKey(index);
        }

        /// <summary>
        /// Установить тип ключа из текста.
        /// </summary>
        /// <param name="str">Тип ключа.</param>
        public TypeKeyDevice GetTypeKeyFromText(String str)
        {
            return NewData.GetTypeKeyFromText(str);
        }

        /// <summary>
        /// Получить тип зоны
        /// </summary>
        /// <param name="index">Индекс реле.</param>
        /// <returns>Тип реле.</returns>
        public TypeZoneSecurityOrFireGM125 GetTypeZoneForKey(int index)
        {
            // The exit and voice key types count as fire zones. Fault, light alarm and constant
            // siren count as eAny.
            if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var1 ||
                NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var2 ||
                NewData.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging ||
                NewData.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging_5m)

                return TypeZoneSecurityOrFireGM125.eFire;
            else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Fault ||
                    NewData.GetTypeKey(index) == TypeKeyDevice.m_LightAlarm || 
                    NewData.GetTypeKey(index ) == TypeKeyDevice.m_Siren_Const)
                return TypeZoneSecurityOrFireGM125.eAny;
            else
                return TypeZoneSecurityOrFireGM125.eNotUse;
        }
        /// <summary>
        /// Получить тип ключа по индексу.
        /// </summary>
        /// <param name="index">Индекс ключа.</param>
        /// <returns>Тип ключа.</returns>
        public int GetCodeTypeKey125(int index)
        {
            try
            {
                // These are the Forum 125 key codes 1..5. Other types give 0.
                if (NewData.GetTypeKey(index) == TypeKeyDevice.m_LightAlarm)
                    return 1;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Siren_Const)
                    return 2;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var1)
                    return 3;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var2)
                    return 4;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Fault)
                    return 5;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }
        /// <summary>
        /// Получить тип ключа по индексу.
        /// </summary>
        /// <param name="index">Индекс ключа.</param>
        /// <returns>Тип ключа.</returns>
        public int GetCodeTypeKey(int index)
        {
            try
            {
                // Codes 10 and 11 are not produced for keys. Unknown types give 0.
                if (NewData.GetTypeKey(index) == TypeKeyDevice.m_LightAlarm)
                    return 1;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Siren_5m)
                    return 2;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Siren_Const)
                    return 3;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var1)
                    return 4;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var2)
                    return 5;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging)
                    return 6;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging_5m)
                    return 7;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Fire)
                    return 8;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Fault)
                    return 9;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Technological)
                    return 12;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Attention)
                    return 13;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Start)
                    return 14;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Starting)
                    return 15;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_AutomationOff)
                    return 16;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_GoAway)
                    return 17;
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_NoCome)
                    return 18;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }

        /// <summary>
        /// Получить тип ключа по индексу.
        /// </summary>
        /// <param name="index">Индекс ключа.</param>
        /// <returns>Тип ключа.</returns>
        public String GetTypeKeyText(int index)
        {
            return "Не используется";
        }
        /// <summary>
        /// Получить в сокращенном текстовом представлении тип ключа по индексу.
        /// </summary>
        /// <param name="index">Индекс ключа.</param>
        /// <returns>Тип зоны в текстовом представлении.</returns>
        public String GetTypeKeyTextReduction(int index)
        {
            return NewData.GetTypeKeyTextReduction(index);
        }

        /// <summary>
        /// Установить тип ключа по индексу.
        /// </summary>
        /// <param name="index">Индекс ключа.</param>
        /// <param name="str">Тип ключа.</param>
        public void SetTypeKey(int index, TypeKeyDevice str)
        {
            NewData.SetTypeKey(index, str);
        }

        /// <summary>
        /// Получить тип реле в таблице DataGridView.
        /// </summary>
        /// <param name="Grid">Таблица объектов DataGridView.</param>
        /// <param name="type">Тип устройства.</param>
        public void GetTypeKeyForDataGrid(DataGridView Grid, TypeDeviceGM type, int nIndex)
        {
            try
            {
                // Row 1 is the default. A technological key shows a message and falls back to row
                // 1.
                int nNumberString = 1; //0 1 2 3 4 5 6 7 8 9

                if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Fault) nNumberString = 9;

                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Exit_var1) nNumberString = 5;

                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Exit_var2) nNumberString = 6;

                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_LightAlarm) nNumberString = 2;

                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Siren_5m) nNumberString = 3;

                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Siren_Const) nNumberString = 4;

                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Technological) MessageBox.Show("Не используется");

                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Voice_Messaging) nNumberString = 7;

                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Voice_Messaging_5m) nNumberString = 8;

                // Rows 1..9 are cleared before one row is set.
                for (int k = 1; k < 10; k++)
                {
                    Grid.Rows[k].Cells[nIndex].Value = false;
                }

                Grid.Rows[0].Cells[nIndex].Value = NewData.GetTypeKeyTextReduction(nIndex);
                Grid.Rows[nNumberString].Cells[nIndex].Value = true;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        #endregion

        #region Работа с тип зуммера и блокировкой.


        /// <summary>
        /// Получить тип зуммера по индексу.
        /// </summary>
        /// <param name="index">Индекс зуммера.</param>
        /// <returns>Тип зуммера.</returns>
        public TypeBreakBeep GetTypeBeep(int index)
        {
            return NewData.GetTypeBeep(index);
        }

        /// <summary>
        /// Получить тип зуммера по индексу.
        /// </summary>
        /// <param name="index">Индекс зуммера.</param>
        /// <returns>Тип зуммера.</returns>
        public int GetCodeTypeBeep(int index)
        {
            try
            {
                // 1 means m_No and 2 means m_Yes. Anything else, or a failure, gives 0.
                if (NewData.GetTypeBeep(index) == TypeBreakBeep.m_No)
                    return 1;
                else if (NewData.GetTypeBeep(index) == TypeBreakBeep.m_Yes)
                    return 2;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }

        /// <summary>
        /// Получить тип зуммера по индексу.
        /// </summary>
        /// <param name="index">Индекс зуммера.</param>
        /// <returns>Тип зуммера.</returns>
        public String GetTypeBeepText(int index)
        {
            DescriptionTypDevice DescrDevice = NewData.GetDescription();
            try
            {
                // Index 0 of NameOutBeep is the fallback name. Indexes 1 and 2 match m_No and
                // m_Yes.
                if (NewData.GetTypeBeep(index) == TypeBreakBeep.m_No)
                    return DescrDevice.NameOutBeep[1];

                else if (NewData.GetTypeBeep(index) == TypeBreakBeep.m_Yes)
                    return DescrDevice.NameOutBeep[2];

            }

            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return DescrDevice.NameOutBeep[0];
        }

        /// <summary>
        /// Rows 1..3 hold the buzzer choice and rows 5..7 hold the lock choice. Row 4 is never
        /// touched.
        /// </summary>
        public void SetTypeBeepAndBlkToDatagrid(DataGridView Grid, int nIndex)
        {

            for (int k = 1; k < 4; k++)
            {
                Grid.Rows[k].Cells[nIndex].Value = false;
            }
            // Row 1 is checked when the buzzer type is neither m_No nor m_Yes.
            int nNumberStringBuzzerType = 1;//0 3 2
            {
                if (NewData.GetTypeBeep(nIndex) == TypeBreakBeep.m_No) nNumberStringBuzzerType = 3;

                else if (NewData.GetTypeBeep(nIndex) == TypeBreakBeep.m_Yes) nNumberStringBuzzerType = 2;
            }
            Grid.Rows[nNumberStringBuzzerType].Cells[nIndex].Value = true;

            for (int k = 5; k < 8; k++)
            {
                Grid.Rows[k].Cells[nIndex].Value = false;
            }
            // Row 5 is checked when the lock type is neither m_No nor m_Yes.
            int nNumberStringBlk = 5;//0 3 2

            if (NewData.GetTypeBLK(nIndex) == TypeBLK.m_No) nNumberStringBlk = 7;

            else if (NewData.GetTypeBLK(nIndex) == TypeBLK.m_Yes) nNumberStringBlk = 6;

            Grid.Rows[nNumberStringBlk].Cells[nIndex].Value = true;
        }


        /// <summary>
        /// Установить тип зуммера по индексу.
        /// </summary>
        /// <param name="index">Индекс зуммера.</param>
        /// <param name="str">Тип зуммера.</param>
        public void SetTypeBeep(int index, TypeBreakBeep str)
        {
            NewData.SetTypeBeep(index, str);
        }


        /// <summary>
        /// Получить тип блокировки по индексу.
        /// </summary>
        /// <param name="index">Индекс блокировки.</param>
        /// <returns>Тип блокировки.</returns>
        public TypeBLK GetTypeBLK(int index)
        {
            return NewData.GetTypeBLK(index);
        }

        /// <summary>
        /// Получить в тексте тип блокировки по индексу.
        /// </summary>
        /// <param name="index">Индекс блокировки.</param>
        /// <returns>Тип блокировки.</returns>
        public String GetTypeBLKText(int index)
        {
            DescriptionTypDevice DescrDevice = NewData.GetDescription();
            try
            {
                // Index 0 of NameBlockDevice is the fallback. Indexes 1 and 2 match m_No and
                // m_Yes.
                if (NewData.GetTypeBLK(index) == TypeBLK.m_No)
                    return DescrDevice.NameBlockDevice[1];
                else if (NewData.GetTypeBLK(index) == TypeBLK.m_Yes)
                    return DescrDevice.NameBlockDevice[2];

            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return DescrDevice.NameBlockDevice[0];
        }

        /// <summary>
        /// Установить тип блокировки по индексу.
        /// </summary>
        /// <param name="index">Индекс блокировки.</param>
        /// <param name="str">Тип блокировки.</param>
        public void SetTypeBLK(int index, TypeBLK str)
        {
            NewData.SetTypeBLK(index, str);
        }


        /// <summary>
        /// Получить код зуммера и блокировки.
        /// </summary>
        /// <param name="nIndex">Индекс устройства, для которого необходимо получить значение.</param>
        /// <returns>Целое число, представляющее код.</returns>
        public int GetGodeBEEPAndBLK(int nIndex)
        {
            return NewData.GetGodeBEEPAndBLK(nIndex);
        }
        #endregion

        #region Работа с типом зоны 125
        /// <summary>
        /// Получить код типа зоны по индексу.
        /// </summary>
        /// <param name="index">Индекс зоны.</param>
        /// <returns>Код типа зоны.</returns>
        public int GetCodeTypeDeviceInputLine(int index)
        {
            // Zone type codes for the device: keyboard lines give 6, and types not listed give 255.
            if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eKeyBoard)
                return 6;
            if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eRelayDevice)
                return 9;//Зона в прибор реле
            if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eKeyDevice)
                return 10;//Зона в прибор ключ
            if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.ePortAccess)
                return 11;//Зона в порт доступа.
            if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eGSMDevice)
                return 13;//Зона в устойство GSM.
            if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eCALAN)
                return 15;//Зона в АПС.

            return 255;
        }

        /// <summary>
        /// Функция определения наличия GSM устройств.
        /// </summary>
        /// <returns>Есть ли хотябадно устройство типа GSM.</returns>
        public bool IsCheckGSMDevice(TypeDeviceGM Type)
        {
            if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
            {
                // Grand checks 32 lines. MAG checks 30 inner lines and 32 outer lines. PU checks
                // 32 lines.
                for (int i = 0; i < 32; i++)
                    if (GetTypeDeviceInputLine(i) == TypeDeviceInputLineGMV2.eGSMDevice)
                        return true;
            }
            else if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
            {
                for (int i = 0; i < 30; i++)
                    if (GetTypeDeviceInputInLineMAG(i) == TypeDeviceInputLineGMMAG.eGSMModule)
                        return true;

                for (int i = 0; i < 32; i++)
                    if (GetTypeDeviceInputOutLineMAG(i) == TypeDeviceInputLineGMMAG.eGSMModule)
                        return true;
            }
            else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU)
            {
                for (int i = 0; i < 32; i++)
                    if (GetTypeDeviceInputLinePU(i) == TypeDeviceInputLineGMPU.eGSMModule)
                        return true;
            }
            return false;
        }

        public bool IsCheckCALANDevice(TypeDeviceGM Type)
        {
            if (Type == TypeDeviceGM.GMV2Grand  || Type == TypeDeviceGM.GMV3Grand)
            {
                // This check covers only the first 30 Grand lines.
                for (int i = 0; i < 30; i++)
                    if (GetTypeDeviceInputLine(i) == TypeDeviceInputLineGMV2.eCALAN)
                        return true;
            }
            else if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
            {
                for (int i = 0; i < 30; i++)
                    if (GetTypeDeviceInputInLineMAG(i) == TypeDeviceInputLineGMMAG.eCALAN)
                        return true;

                for (int i = 0; i < 32; i++)
                    if (GetTypeDeviceInputOutLineMAG(i) == TypeDeviceInputLineGMMAG.eCALAN)
                        return true;
            }
            else if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU)
            {
                for (int i = 0; i < 32; i++)
                    if (GetTypeDeviceInputLinePU(i) == TypeDeviceInputLineGMPU.eCALAN)
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Получить тип зоны по индексу.
        /// </summary>
        /// <param name="index">Индекс зоны.</param>
        /// <returns>Тип зоны.</returns>
        public TypeDeviceInputLineGMV2 GetTypeDeviceInputLine(int index)
        {
            return NewData.GetTypeDeviceInputLine(index);
        }
        /// <summary>
        /// Установить тип зоны по индексу.
        /// </summary>
        /// <param name="index">Индекс зоны.</param>
        /// <param name="type">Тип зоны.</param>
        public void SetTypeDeviceInputLine(int index, TypeDeviceInputLineGMV2 type)
        {
            NewData.SetTypeDeviceInputLine(index, type);
        }

        /// <summary>
        /// Установить тип зоны по индексу.
        /// </summary>
        /// <param name="index">Индекс зоны.</param>
        /// <param name="type">Тип зоны.</param>
        public void SetTypeDeviceInputLine125(int index, TypeDeviceInputLineGM125 type)
        {
            NewData.SetTypeDeviceInputLine125(index, type);
        }

        /// <summary>
        /// Получить тип зоны по индексу.
        /// </summary>
        /// <param name="index">Индекс зоны.</param>
        /// <returns>Тип зоны.</returns>
        public TypeDeviceInputLineGM125 GetTypeDeviceInputLine125(int index)
        {
            return NewData.GetTypeDeviceInputLine125(index);
        }

        public bool IsVisibleDeviceGM125(int nIndex)
        {
            if (NewData.GetTypeDeviceInputLine125(nIndex) == TypeDeviceInputLineGM125.eAPS)
                return true;
            return false;
        }

        #endregion

        #region Работа с типом зоны ПУ

        /// <summary>
        /// Получить тип номера зоны в коде в устройстве ПУ.
        /// </summary>
        /// <param name="index">Номер зоны.</param>
        /// <returns>Код типа зоны\.</returns>
        public int GetCodeTypeDeviceInputLinePU(int index)
        {
            return NewData.GetCodeTypeDeviceInputLinePU(index);
        }


        /// <summary>
        /// Получить тип номера зоны в коде в устройстве ПУ.
        /// </summary>
        /// <param name="index">Номер зоны.</param>
        /// <returns>Код типа зоны\.</returns>
        public int GetCodeSubTypeDeviceInputLinePU(int index)
        {
            // Relay and key lines both give 8. The block codes 1, 3, 7, 11 and 19 equal the relay
            // counts that UpdateSettingRelay adds for the same block types.
            if (NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eRelay)
                return 8;//Реле.
            if (NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eKey)
                return 8;//ключ
            if (NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPU)
                return 1;//бупу
            if (NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIP)
                return 3;
            if (NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM)
                return 7;
            if (NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM8)
                return 11;
            if (NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                return 19;
            return 0;//Не используется
        }

        /// <summary>
        /// Установить тип зоны по индексу.
        /// </summary>
        /// <param name="index">Индекс зоны.</param>
        /// <param name="type">Тип зоны.</param>
        public void SetTypeDeviceInputLinePU(int index, TypeDeviceInputLineGMPU type)
        {
            NewData.SetTypeDeviceInputLinePU(index, type);
        }

        /// <summary>
        /// Получить тип зоны по индексу.
        /// </summary>
        /// <param name="index">Индекс зоны.</param>
        /// <returns>Тип зоны.</returns>
        public TypeDeviceInputLineGMPU GetTypeDeviceInputLinePU(int index)
        {
            return NewData.GetTypeDeviceInputLinePU(index);
        }

        /// <summary>
        /// Получить тип зоны по индексу.
        /// </summary>
        /// <param name="index">Индекс зоны.</param>
        /// <returns>Тип зоны.</returns>
        public String GetTextTypeDeviceInputLinePU(int index)
        {
            return NewData.GetTextTypeDeviceInputLinePU(index);
        }

        #endregion

        #region Работа с типом зоны MAG

        /// <summary>
        /// Установить тип устройства в линию снаружи.
        /// </summary>
        /// <param name="index">Индекс устройства.</param>
        /// <param name="type">Тип зоны.</param>
        public void SetTypeDeviceInputOutLineMAG(int index, TypeDeviceInputLineGMMAG type)
        {
            NewData.SetTypeDeviceInputOutLineMAG(index, type);
        }

        /// <summary>
        /// Получить тип устройста в линию снаружи MAG.
        /// </summary>
        /// <param name="index">Индекс устройства.</param>
        /// <returns>Тип зоны.</returns>
        public TypeDeviceInputLineGMMAG GetTypeDeviceInputOutLineMAG(int index)
        {
            return NewData.GetTypeDeviceInputOutLineMAG(index);
        }

        /// <summary>
        /// Установить тип устройства для линии.
        /// </summary>
        /// <param name="index">Индекс устройства.</param>
        /// <param name="type">Тип зоны.</param>
        public void SetTypeDeviceInputInLineMAG(int index, TypeDeviceInputLineGMMAG type)
        {
            NewData.SetTypeDeviceInputInLineMAG(index, type);
        }
        /// <summary>
        /// Получить тип устройста в линию снаружи MAG.
        /// </summary>
        /// <param name="index">Индекс устройства.</param>
        /// <returns>Тип зоны.</returns>
        public TypeDeviceInputLineGMMAG GetTypeDeviceInputInLineMAG(int index)
        {
            return NewData.GetTypeDeviceInputInLineMAG(index);
        }
        /// <summary>
        /// Функция определения индекса следующего устройства после ключа.
        /// </summary>
        /// <param name="nIndex">Индекс ключа.</param>
        /// <returns>Индекс следующего устройства после ключа.</returns>
        public int GetIndexNextDeviceForKeyMAG(int nIndex)
        {
            return NewData.GetIndexNextDeviceForKeyMAG(nIndex);
        }

        /// <summary>
        /// Установить тип устройства для линии.
        /// </summary>
        /// <param name="index">Индекс устройства.</param>
        /// <param name="type">Тип зоны.</param>
        public String GetTextTypeDeviceInputInLineMAG(int index)
        {
            return NewData.GetTextTypeDeviceInputInLineMAG(index);
        }

        public String GetTextNameFieldDeviceInputInLineMAG(int index, TypeDeviceGM eTyp)
        {
            // Other device types give null.
            if (eTyp == TypeDeviceGM.GMV2Mag)
            { 
                String str = GetTextTypeDeviceInputInLineMAG(index)+" "+(index + 1).ToString();
                return str;    
            }
            else if (eTyp == TypeDeviceGM.GMV3Mag)
            {
                String str="Прибор "+(index+1).ToString()+" "+GetTextTypeDeviceInputInLineMAG(index);
                return str;
            }
            return null;
        }

        public bool IsVisibleDeviceInLineMAG(int index)
        {
            // Only block, block with power supply, Grand and PU lines are shown.
            if (NewData.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPU || 
                NewData.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPURIP ||
                NewData.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eGrandMag ||
                NewData.GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.ePU)
                return true;
            
            return false;
        }

        public int GetCodeTypeDeviceLineMAG(int index, TypeMAGLine Line)
        {
            return NewData.GetCodeTypeDeviceLineMAG(index, Line);
        }

        #endregion

        #region Работа с реле.

        /// <summary>
        /// Инициализировать тип устройства в Data
        /// GM
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <param name="GM">Тип устройства (Геро)</param>
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMV2 GM)
        {
            NewData.InitTypeRelayForDevice(nNumber, GM);
        }

        /// <summary>
        /// PU
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <param name="GM">Тип устройства (Геро)</param>
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMPU PU)
        {
            NewData.InitTypeRelayForDevice(nNumber, PU);
        }

        /// <summary>
        /// MAG
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <param name="GM">Тип устройства (Геро)</param>
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMMAG MAG, TypeMAGLine Type)
        {
            NewData.InitTypeRelayForDevice(nNumber, MAG, Type);
        }


        /// <summary>
        /// GM
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <param name="GM">Тип устройства (Геро)</param>
        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMV2 GM)
        {
            NewData.InitTypeKeyForDevice(nNumber, GM);
        }

        /// <summary>
        /// PU
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <param name="GM">Тип устройства (Геро)</param>
        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMPU PU)
        {
            NewData.InitTypeKeyForDevice(nNumber, PU);
        }

        /// <summary>
        /// MAG
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <param name="GM">Тип устройства (Геро)</param>
        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMMAG MAG, TypeMAGLine Type)
        {
            NewData.InitTypeKeyForDevice(nNumber, MAG, Type);
        }

        /// <summary>
        /// Получить объект с описанием информации для данного устройства.
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <returns>Память, в которой лежит информация о данном блоке.</returns> 
        public CInfoAboutRelay GetTypeRelayForDevice(int nNumber)
        {
            return NewData.GetTypeRelayForDevice(nNumber);
        }

        /// <summary>
        /// Получить объект с описанием информации для данного устройства.
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <returns>Память, в которой лежит информация о данном блоке.</returns> 
        public CInfoAboutKey GetTypeKeyForDevice(int nNumber)
        {
            return NewData.GetTypeKeyForDevice(nNumber);
        }

        /// <summary>
        /// GM
        /// </summary>
        /// <param name="nNumber">Раблочий номер блока (1 или 2) если в файле 2 блока ПУ.</param>
        /// <param name="GM">Тип устройства (Геро)</param>
        public void AddOrDeleteRMFromDevice(int nNumber, TypeCommandRM Type, TypeDeviceGM TypeGm)
        {
            NewData.AddOrDeleteRMFromDevice(nNumber, Type, TypeGm);
        }

        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelayMAG(String strText, TypeRelayDevice inPU, int nItems, TypeDeviceGM eTyp)
        {
            try
            {
                // State.TypeLine is shared state set by this parse. Other code reads it
                // afterwards.
                State.TypeLine = TypeMAGLine.eUndefined;
                int nNUmber = strText.IndexOf("\n");
                String strNumberDevice;
                // Header text layout: four leading characters, the device number up to the first
                // '\n', "Реле" plus the relay number, and then optionally '\n' and the line name
                // "Внут" or "Внеш". Without any '\n' the device is 1, on the inner line.
                if (nNUmber != -1)//значит есть добавка имя столбца string Имя_Прибора+"\n\r"String.Empty Первичная зона+"\n\r"
                    strNumberDevice = strText.Substring(4, nNUmber - 4);
                else
                {
                    strNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nLine = strText.LastIndexOf("\n");

                String strNumberImemDevice = null;
                String strLine = null;
                
                if (nLine != -1)
                {
                    
                    strNumberImemDevice = strText.Substring(nIndex, nLine - nIndex);
                    nLine++;
                    strLine = strText.Substring(nLine, strText.Length - nLine);
                    
                    // A line name other than these two leaves TypeLine undefined, and the method
                    // returns without changes.
                    if (strLine == "Внут") State.TypeLine = TypeMAGLine.eOutLine;
                    else if (strLine == "Внеш") State.TypeLine = TypeMAGLine.eExternalLine;
                }
                else
                {
                    strNumberImemDevice = strText.Substring(nIndex, strText.Length - nIndex);
                }

                int nNomerSH = Convert.ToInt32(strNumberImemDevice);

                // Relay numbers in a multi-device header start after three built-in relays. A
                // header without a device number starts at zero.
                int nMissed = 3;
                if (nNUmber == -1) nMissed = 0;

                int nOffset = 0;    /*Смещение для линии Внешней*/

                //Первый расчет должен производиться исходя из количества устройств, подключенных к данной линии
                if (State.TypeLine == TypeMAGLine.eOutLine)
                {
                    // Every earlier relay block on the inner line adds eight. Example: for device
                    // 3 with devices 1 and 2 both relay blocks, nMissed = 3+16 = 19, so "Реле20"
                    // maps to index 0.
                    for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                        
                        if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                                nMissed += 8;
                    // The inner-line relay total is counted once and cached in
                    // State.nCountRelayOut. It stays stale until someone resets it to zero.
                    if (State.nCountRelayOut == 0)
                        for (int k = 0; k < 32; k++)
                            if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                                State.nCountRelayOut += 8;
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                        if (GetTypeDeviceInputInLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                            nMissed += 8;
                    // Numbering on the outer line continues after all inner-line relays. Its relay
                    // info sits 32 slots further on.
                    nMissed += State.nCountRelayOut;
                    nOffset = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }

                // On GMV3Mag an inner-line header with a line suffix shifts the block slot by one.
                if (State.TypeLine == TypeMAGLine.eOutLine && eTyp == TypeDeviceGM.GMV3Mag && nLine != -1)
                    nOffset = 1;
                //Снаружи устройства
                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice) + nOffset - 1);
                // The message does not stop the method. The Get that follows fails for an empty
                // block, and that failure is logged.
                if (infoAboutRelay.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                ParameterRelay TmpParamRelay = infoAboutRelay.Get(nNomerSH - nMissed - 1);
                TmpParamRelay.Relay = inPU;
                TmpParamRelay.nIndex = nItems;

            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelayMAG(String strText, int nValue, int nItems, TypeDeviceGM eTyp)
        {
            try
            {
                State.TypeLine = TypeMAGLine.eUndefined;
                int nNUmber = strText.IndexOf("\n");

                String strNumberDevice;

                if (nNUmber != -1) //значит есть добавка имя столбца string Имя_Прибора+"\n\r"String.Empty Первичная зона+"\n\r"
                    strNumberDevice = strText.Substring(4, nNUmber - 4);
                else
                {
                    strNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nLine = strText.LastIndexOf("\n");

                String strNumberImemDevice = null;
                String strLine = null;

                if (nLine != -1)
                {
                    strNumberImemDevice = strText.Substring(nIndex, nLine - nIndex);
                    nLine++;
                    strLine = strText.Substring(nLine, strText.Length - nLine);
                    if (strLine == "Внут") State.TypeLine = TypeMAGLine.eOutLine;
                    else if (strLine == "Внеш") State.TypeLine = TypeMAGLine.eExternalLine;
                }
                else
                {
                    strNumberImemDevice = strText.Substring(nIndex, strText.Length - nIndex);
                }

                int nNomerSH = Convert.ToInt32(strNumberImemDevice);
                int nMissed = 3;
                if (nNUmber == -1) nMissed = 0;

                int nOffset = 0;    /*Смещение для линии Внешней*/

                //Первый расчет должен производиться исходя из количества устройств, подключенных к данной линии
                if (State.TypeLine == TypeMAGLine.eOutLine)
                {
                    //Вычисляем количество реле для каждого прибора
                    for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                        if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                            nMissed += 8;
                    if (State.nCountRelayOut == 0)
                        for (int k = 0; k < 32; k++)
                            if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                                State.nCountRelayOut += 8;
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                        if (GetTypeDeviceInputInLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                            nMissed += 8;
                    nMissed += State.nCountRelayOut;
                    nOffset = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }

                if (State.TypeLine == TypeMAGLine.eOutLine && eTyp == TypeDeviceGM.GMV3Mag && nLine != -1)
                    nOffset = 1;
                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice) + nOffset - 1);
                if (infoAboutRelay.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Column 10 holds the delay and column 11 the value.
                if (nItems == 10)
                    infoAboutRelay.Get(nNomerSH - nMissed - 1).uDelay = (uint)nValue;
                else if (nItems == 11)
                    infoAboutRelay.Get(nNomerSH - nMissed - 1).uValue = (uint)nValue;
                else
                    MessageBox.Show("Не верная строка");
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }


        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelayMAG(String strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck, TypeDeviceGM eTyp)
        {
            try
            {

                State.TypeLine = TypeMAGLine.eUndefined;
                int nNUmber = strText.IndexOf("\n");

                String strNumberDevice;

                if (nNUmber != -1) //значит есть добавка имя столбца string Имя_Прибора+"\n"String.Empty Первичная зона+"\n"
                    strNumberDevice = strText.Substring(4, nNUmber - 4);
                else
                {
                    strNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nLine = strText.LastIndexOf("\n");

                String strNumberImemDevice = null;
                String strLine = null;

                if (nLine != -1)
                {
                    strNumberImemDevice = strText.Substring(nIndex, nLine - nIndex);
                    nLine++;
                    strLine = strText.Substring(nLine, strText.Length - nLine);
                    if (strLine == "Внут") State.TypeLine = TypeMAGLine.eOutLine;
                    else if (strLine == "Внеш") State.TypeLine = TypeMAGLine.eExternalLine;
                }
                else
                {
                    strNumberImemDevice = strText.Substring(nIndex, strText.Length - nIndex);
                }

                int nNomerSH = Convert.ToInt32(strNumberImemDevice);
                int nMissed = 3;
                if (nNUmber == -1) nMissed = 0;

                int nOffset = 0;    /*Смещение для линии Внешней*/

                //Первый расчет должен производиться исходя из количества устройств, подключенных к данной линии
                if (State.TypeLine == TypeMAGLine.eOutLine)
                {

                    for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                        if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                            nMissed += 8;
                    if (State.nCountRelayOut == 0)
                        for (int k = 0; k < 32; k++)
                            if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                                State.nCountRelayOut += 8;
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                        if (GetTypeDeviceInputInLineMAG(k) == TypeDeviceInputLineGMMAG.eRelay)
                            nMissed += 8;
                    nMissed += State.nCountRelayOut;
                    nOffset = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }
                if (State.TypeLine == TypeMAGLine.eOutLine && eTyp == TypeDeviceGM.GMV3Mag && nLine != -1)
                    nOffset = 1;

                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice) + nOffset - 1);
                if (infoAboutRelay.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                ParameterRelay TmpParamRelay = null;
                if (nItems > 11)
                {
                    // Columns from 12 onward are zone checkboxes; column 12 is zone 0.
                    TmpParamRelay = infoAboutRelay.Get(nNomerSH - nMissed - 1);
                    TmpParamRelay.CheckZone[nItems - 12] = (bValue) ? (byte)0x1 : (byte)0x0;

                    int nCount = 0;
                    for (int k = 0; k < 30; k++)
                        if (TmpParamRelay.CheckZone[k] == 0)
                            nCount++;
                    // When clearing a box would leave every visible zone unchecked, the box is set
                    // again and bCheck is raised. At least one zone therefore stays selected.
                    if (nCount == nCountRowVisible)
                    {
                        TmpParamRelay.CheckZone[nItems - 12] = 0x1;
                        bCheck = true;
                    }

                }
                else
                    MessageBox.Show("Не верная строка");


            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }


        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelay(String strText, TypeRelayDevice inPU, int nItems)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                String strNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);
                // Unlike the MAG variants, the PU header always needs a '\n'. The device number is
                // the text between character 4 and the last '\n'.
                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                // The loop includes the device itself, since k runs up to the device number. Each
                // block adds its own relay count: 1, 3, 7, 11 or 19, and 8 for a relay block.
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < Convert.ToInt32(strNumberDevice); k++)
                {
                    TypeDeviceInputLineGMPU infoNumberLine = GetTypeDeviceInputLinePU(k);
                    if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPU)
                        nMissed++;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIP)
                        nMissed += 3;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM)
                        nMissed += 7;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM8)
                        nMissed += 11;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                        nMissed += 19;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eRelay)
                        nMissed += 8;
                }
                // PU relay info is indexed by the device number as parsed, without subtracting
                // one.
                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice));
                if (infoAboutRelay.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                ParameterRelay TmpParamRelay = infoAboutRelay.Get(nNomerSH - nMissed - 1);
                TmpParamRelay.Relay = inPU;
                TmpParamRelay.nIndex = nItems;

            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelay(String strText, int nValue, int nItems)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                String strNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);
                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < Convert.ToInt32(strNumberDevice); k++)
                {
                    TypeDeviceInputLineGMPU infoNumberLine = GetTypeDeviceInputLinePU(k);
                    if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPU)
                        nMissed++;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIP)
                        nMissed += 3;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM)
                        nMissed += 7;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM8)
                        nMissed += 11;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                        nMissed += 19;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eRelay)
                        nMissed += 8;
                }
                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice));

                // For PU, column 8 holds the delay and column 9 the value.
                if (nItems == 8)
                    infoAboutRelay.Get(nNomerSH - nMissed - 1).uDelay = (uint)nValue;
                else if (nItems == 9)
                    infoAboutRelay.Get(nNomerSH - nMissed - 1).uValue = (uint)nValue;
                else
                    MessageBox.Show("Не верная строка");
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// This parses the same header layout as UpdateSettingRelay and leaves both outputs
        /// unchanged on failure.
        /// </summary>
        public void GetNumberRelayAndDevicePU(String strText, ref int nNumberDevice, ref int NumberRelay)
        {
            try { 
                //последовательность порта в котором находится устройство.
                String strNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);
            
                int nIndex = (strText.LastIndexOf("Реле") + 4);
                NumberRelay = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                nNumberDevice = Convert.ToInt32(strNumberDevice);
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }        
        }
        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelay(String strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                String strNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);
                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < Convert.ToInt32(strNumberDevice); k++)
                {
                    TypeDeviceInputLineGMPU infoNumberLine = GetTypeDeviceInputLinePU(k);
                    if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPU)
                        nMissed++;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIP)
                        nMissed += 3;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM)
                        nMissed += 7;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM8)
                        nMissed += 11;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                        nMissed += 19;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eRelay)
                        nMissed += 8;
                }
                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice));
                ParameterRelay TmpParamRelay = null;
                // Column 7 sets the upper-level flag. Columns from 10 onward are zones, and column
                // 10 is zone 0.
                if (nItems == 7)
                {
                    TmpParamRelay = infoAboutRelay.Get(nNomerSH - nMissed - 1);
                    TmpParamRelay.bUpLevel = bValue;
                }
                else if (nItems > 9)
                {
                    TmpParamRelay = infoAboutRelay.Get(nNomerSH - nMissed - 1);
                    TmpParamRelay.CheckZone[nItems - 10] = (bValue) ? (byte)0x1 : (byte)0x0;
                    int nCount = 0;
                    for (int k = 0; k < 8; k++)
                        if (TmpParamRelay.CheckZone[k] == 0)
                            nCount++;
                    // Only the first eight zones are counted. If none of them would stay checked,
                    // the box is set again and bCheck reports it.
                    if (nCount == nCountRowVisible)
                    {
                        TmpParamRelay.CheckZone[nItems - 10] = 0x1;
                        bCheck = true;
                    }
                }
                else
                    MessageBox.Show("Не верная строка");
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelayGM(String strText, TypeRelayDevice inPU, int nItems, bool bRestSh = false)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                int nNUmber = strText.IndexOf("\n");
                String  strNumberDevice=  "1";
                if (nNUmber != -1)
                    strNumberDevice = strText.Substring(4, nNUmber - 4);
                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                {
                    TypeDeviceInputLineGMV2 infoNumberLine;
                    // Device 1 takes its block type from line 32, the main block slot. Later
                    // devices use their own line index.
                    if (k == 0)
                        infoNumberLine = GetTypeDeviceInputLine(32);/*Первое устойство - место для главного блока.*/
                    else
                        infoNumberLine = GetTypeDeviceInputLine(k);
                    if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIP)
                        nMissed += 3;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM)
                        nMissed += 7;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM8)
                        nMissed += 11;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                        nMissed += 19;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eRelayDevice)
                        nMissed += 8;
                }
                // Grand device numbers start at 1 and the relay info starts at 0.
                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice) - 1);/*От этого ИД необходимо отнять 1, т.к набор начинается с 1, а не с 0.*/
                if (infoAboutRelay.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                ParameterRelay TmpParamRelay = null;
                TmpParamRelay = infoAboutRelay.Get(nNomerSH - nMissed - 1);
                // With bRestSh set, the relay's zone bindings are cleared before the new type is
                // stored.
                if (bRestSh)
                    TmpParamRelay.ResetZoneRelay();
                TmpParamRelay.Relay = inPU;
                TmpParamRelay.nIndex = nItems;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }

        }

        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelayGM(String strText, int nValue, int nItems)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                int nNUmber = strText.IndexOf("\n");
                String strNumberDevice =  "1";
                if (nNUmber != -1)
                    strNumberDevice = strText.Substring(4, nNUmber - 4);
              

                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                {
                    TypeDeviceInputLineGMV2 infoNumberLine;
                    if (k == 0)
                        infoNumberLine = GetTypeDeviceInputLine(32);
                    else
                        infoNumberLine = GetTypeDeviceInputLine(k);
                    if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIP)
                        nMissed += 3;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM)
                        nMissed += 7;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM8)
                        nMissed += 11;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                        nMissed += 19;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eRelayDevice)
                        nMissed += 8;
                }
                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice) - 1);
                if (infoAboutRelay.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // For Grand, column 9 holds the delay and column 10 the value.
                if (nItems == 9)
                    infoAboutRelay.Get(nNomerSH - nMissed - 1).uDelay = (uint)nValue;
                else if (nItems == 10)
                    infoAboutRelay.Get(nNomerSH - nMissed - 1).uValue = (uint)nValue;
                else
                    MessageBox.Show("Не верная строка");
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
 
        }


        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingRelayGM(String strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                int nNUmber = strText.IndexOf("\n");
                String strNumberDevice = "1";
                if (nNUmber != -1)
                    strNumberDevice = strText.Substring(4, nNUmber - 4);

                int nIndex = (strText.LastIndexOf("Реле") + 4);
                int nNomerSH =  Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < (Convert.ToInt32(strNumberDevice)-1); k++)
                {
                    TypeDeviceInputLineGMV2 infoNumberLine;
                    if (k == 0)
                        infoNumberLine = GetTypeDeviceInputLine(32);
                    else
                        infoNumberLine = GetTypeDeviceInputLine(k);
                    
                    if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIP)
                        nMissed += 3;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM)
                        nMissed += 7;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM8)
                        nMissed += 11;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                        nMissed += 19;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eRelayDevice)
                        nMissed += 8;
                }
                CInfoAboutRelay infoAboutRelay = GetTypeRelayForDevice(Convert.ToInt32(strNumberDevice)-1);
                if (infoAboutRelay.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                ParameterRelay TmpParamRelay = null;
                // Column 8 sets the upper-level flag. Columns from 11 onward are zones, and only
                // the first nCountRowVisible zones are counted.
                if (nItems == 8)
                {
                    TmpParamRelay = infoAboutRelay.Get(nNomerSH - nMissed - 1);
                    TmpParamRelay.bUpLevel = bValue;
                }
                else if (nItems > 10)
                {
                    TmpParamRelay = infoAboutRelay.Get(nNomerSH - nMissed - 1);
                    TmpParamRelay.CheckZone[nItems - 11] = (bValue) ? (byte)0x1 : (byte)0x0;
                    int nCount = 0;
                    for (int k = 0; k < nCountRowVisible; k++)
                        if (TmpParamRelay.CheckZone[k] == 0)
                            nCount++;
                    if (nCount == nCountRowVisible)
                    {
                       TmpParamRelay.CheckZone[nItems-11] = 0x1;
                       bCheck = true;
                    }
                }
                else
                    MessageBox.Show("Не верная строка");
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        #region Работа с ключами.
        /// <summary>
        /// Обновляем значения ключей.
        /// </summary>
        public void UpdateSettingKeyMAG(String strText, TypeKeyDevice inPU, int nItems)
        {
              
            try
            {
                State.TypeLine = TypeMAGLine.eUndefined;
                int nNUmber = strText.IndexOf("\n");
                String strNumberDevice;
                if (nNUmber != -1)//значит есть добавка имя столбца string Имя_Прибора+"\n"String.Empty Первичная зона+"\n"
                    strNumberDevice = strText.Substring(4, nNUmber - 4);
                else
                {
                    strNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                int nIndex = (strText.LastIndexOf("Ключ") + 4);
                int nLine = strText.LastIndexOf("\n");
                
                String strNumberImemDevice = null;
                String strLine = null;
                
                if (nLine != -1)
                {
                    
                    strNumberImemDevice = strText.Substring(nIndex, nLine - nIndex);
                    nLine++;
                    strLine = strText.Substring(nLine, strText.Length - nLine);
                    
                    if (strLine == "Внут") State.TypeLine = TypeMAGLine.eOutLine;
                    else if (strLine == "Внеш") State.TypeLine = TypeMAGLine.eExternalLine;
                }
                else
                {
                    strNumberImemDevice = strText.Substring(nIndex, strText.Length - nIndex);
                }

                int nNomerSH = Convert.ToInt32(strNumberImemDevice);
                // Key numbers in a multi-device header start after four built-in keys. Without a
                // device number they start at zero.
                int nMissed = 4;
                if (nNUmber == -1) nMissed = 0;

                int nOffset = 0;    /*Смещение для линии Внешней*/

                //Первый расчет должен производиться исходя из количества устройств, подключенных к данной линии
                if (State.TypeLine == TypeMAGLine.eOutLine)
                {
                    for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                        if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eKey)
                            nMissed += 8;
                    // The inner-line key total is cached in State.nCountKeyOut in the same way as
                    // the relay total.
                    if (State.nCountKeyOut == 0)
                        for (int k = 0; k < 32; k++)
                            if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eKey)
                                State.nCountKeyOut += 8;
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                        if (GetTypeDeviceInputInLineMAG(k) == TypeDeviceInputLineGMMAG.eKey)
                            nMissed += 8;
                    nMissed += State.nCountKeyOut;
                    nOffset = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }
                CInfoAboutKey infoAboutKey = GetTypeKeyForDevice(Convert.ToInt32(strNumberDevice) + nOffset - 1);
                if (infoAboutKey.Count() == 0)
                {
                    MessageBox.Show("Не созданны ключи для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterKey TmpParamKey = infoAboutKey.Get(nNomerSH - nMissed - 1);

                TmpParamKey.Key = inPU;
                TmpParamKey.nIndex = nItems;
                

            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }


        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingKeyMAG(String strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                State.TypeLine = TypeMAGLine.eUndefined;
                int nNUmber = strText.IndexOf("\n");
                String strNumberDevice;
                if (nNUmber != -1)//значит есть добавка имя столбца string Имя_Прибора+"\n"String.Empty Первичная зона+"\n"
                    strNumberDevice = strText.Substring(4, nNUmber - 4);
                else
                {
                    strNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                int nIndex = (strText.LastIndexOf("Ключ") + 4);
                int nLine = strText.LastIndexOf("\n");
                
                String strNumberImemDevice = null;
                String strLine = null;
                
                if (nLine != -1)
                {
                    
                    strNumberImemDevice = strText.Substring(nIndex, nLine - nIndex);
                    nLine++;
                    strLine = strText.Substring(nLine, strText.Length - nLine);
                    
                    if (strLine == "Внут") State.TypeLine = TypeMAGLine.eOutLine;
                    else if (strLine == "Внеш") State.TypeLine = TypeMAGLine.eExternalLine;
                }
                else
                {
                    strNumberImemDevice = strText.Substring(nIndex, strText.Length - nIndex);
                }

                int nNomerSH = Convert.ToInt32(strNumberImemDevice);
                int nMissed = 4;
                if (nNUmber == -1) nMissed = 0;

                int nOffset = 0;    /*Смещение для линии Внешней*/

                //Первый расчет должен производиться исходя из количества устройств, подключенных к данной линии
                if (State.TypeLine == TypeMAGLine.eOutLine)
                {
                        for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                            if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eKey)
                                nMissed += 8;
                        if (State.nCountKeyOut == 0)
                            for (int k = 0; k < 32; k++)
                                if (GetTypeDeviceInputOutLineMAG(k) == TypeDeviceInputLineGMMAG.eKey)
                                    State.nCountKeyOut += 8;
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                        for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                            if (GetTypeDeviceInputInLineMAG(k) == TypeDeviceInputLineGMMAG.eKey)
                                nMissed += 8;
                        nMissed += State.nCountKeyOut;
                        nOffset = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }

                CInfoAboutKey infoAboutKey = GetTypeKeyForDevice(Convert.ToInt32(strNumberDevice) + nOffset - 1);
                if (infoAboutKey.Count() == 0)
                {
                    MessageBox.Show("Не созданны ключи для данного блока", String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                ParameterKey TmpParamKey = null;
                if ((nItems ) > 16)
                {
                    TmpParamKey = infoAboutKey.Get(nNomerSH - nMissed - 1);
                    // The zone index is the column minus State.usOffsetForShKeyMAG. The column
                    // must be above 16.
                    TmpParamKey.CheckZone[(nItems - State.usOffsetForShKeyMAG)] = (bValue) ? (byte)0x1 : (byte)0x0;
                    int nCount = 0;
                    //Количество ключей для 1 блока соответсвует количеству зон 1 блока.
                    for (int k = 0; k < 30; k++)
                        if (TmpParamKey.CheckZone[k] == 0)
                            nCount++;
                    // All 30 zone slots are counted. If every visible zone would be unchecked, the
                    // box is set again and bCheck is raised.
                    if (nCount == nCountRowVisible)
                    {
                        TmpParamKey.CheckZone[(nItems - State.usOffsetForShKeyMAG)] = 0x1;
                        bCheck = true;
                    }

                }
                else
                    MessageBox.Show("Не верная строка");


            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// This parses the same header layout as UpdateSettingKey and leaves the outputs unchanged
        /// on failure.
        /// </summary>
        public void GetNumberKeyAndDevicePU(String strText, ref int nNumberDevice, ref int NunberKey)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                String strNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);

                int nIndex = (strText.LastIndexOf("Ключ") + 4);
                NunberKey = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                nNumberDevice = Convert.ToInt32(strNumberDevice);        }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Обновляем значения ключей.
        /// </summary>
        public void UpdateSettingKey(String strText, TypeKeyDevice inPU, int nItems)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                String strNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);
                    
                int nIndex = (strText.LastIndexOf("Ключ") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed =0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < Convert.ToInt32(strNumberDevice); k++)
                {
                    TypeDeviceInputLineGMPU infoNumberLine = GetTypeDeviceInputLinePU(k);
                    // Every PU block type adds four keys, and a key block adds eight. The device
                    // itself is included in the count.
                    if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPU || infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIP ||
                        infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM || infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM8 ||
                        infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                        nMissed += 4;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eKey)
                        nMissed += 8;
                }
                CInfoAboutKey infoAboutKey = GetTypeKeyForDevice(Convert.ToInt32(strNumberDevice));
                ParameterKey TmpParamKey = infoAboutKey.Get(nNomerSH - nMissed - 1);
                TmpParamKey.Key = inPU;
                TmpParamKey.nIndex = nItems;


            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }


        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingKey(String strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                String strNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);
                int nIndex = (strText.LastIndexOf("Ключ") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < Convert.ToInt32(strNumberDevice); k++)
                {
                    TypeDeviceInputLineGMPU infoNumberLine = GetTypeDeviceInputLinePU(k);
                    if (infoNumberLine == TypeDeviceInputLineGMPU.eBUPU || infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIP ||
                        infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM || infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM8 ||
                        infoNumberLine == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                        nMissed += 4;
                    else if (infoNumberLine == TypeDeviceInputLineGMPU.eKey)
                        nMissed += 8;
                }
                CInfoAboutKey infoAboutKey = GetTypeKeyForDevice(Convert.ToInt32(strNumberDevice));
                ParameterKey TmpParamKey = null;
                // Column 16 sets the upper-level flag. Higher columns are zones offset by
                // State.usOffsetForShKeyPU.
                if (nItems == 16)
                {
                    TmpParamKey = infoAboutKey.Get(nNomerSH - nMissed - 1);
                    TmpParamKey.bUpLevel = bValue;
                }
                else if ((nItems ) > 16)
                {
                    TmpParamKey = infoAboutKey.Get(nNomerSH - nMissed - 1);
                    TmpParamKey.CheckZone[(nItems-State.usOffsetForShKeyPU)] = (bValue) ? (byte)0x1 : (byte)0x0;
                    int nCount = 0;
                    for (int k = 0; k < 8; k++)
                        if (TmpParamKey.CheckZone[k] == 0)
                            nCount++;
                    if (nCount == nCountRowVisible)
                    {
                        TmpParamKey.CheckZone[(nItems - State.usOffsetForShKeyPU)] = 0x1;
                        bCheck = true;
                    }
                }
                else
                    MessageBox.Show("Не верная строка");
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingKeyGM(String strText, TypeKeyDevice inGM, int nItems)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                int nNUmber = strText.IndexOf("\n");
                String strNumberDevice = "1";
                if (nNUmber != -1)
                    strNumberDevice = strText.Substring(4, nNUmber - 4);
              
               
                int nIndex = (strText.LastIndexOf("Ключ") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                {
                    TypeDeviceInputLineGMV2 infoNumberLine;
                    if (k == 0)
                        infoNumberLine = GetTypeDeviceInputLine(32);
                    else
                        infoNumberLine = GetTypeDeviceInputLine(k);
                    // Grand blocks with power supply add four keys each, and a key block adds
                    // eight. Line 32 stands for device 1.
                    if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIP || infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM ||
                        infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM8 || infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                        nMissed += 4;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eKeyDevice)
                        nMissed += 8;
                }
                CInfoAboutKey infoAboutKey = GetTypeKeyForDevice(Convert.ToInt32(strNumberDevice) - 1);
                ParameterKey TmpParamKey = infoAboutKey.Get(nNomerSH - nMissed - 1);
                TmpParamKey.Key = inGM;
                TmpParamKey.nIndex = nItems;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }


        /// <summary>
        /// Обновляем значения реле.
        /// </summary>
        public void UpdateSettingKeyGM(String strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                //последовательность порта в котором находится устройство.
                int nNUmber = strText.IndexOf("\n");
                String strNumberDevice = "1";
                if (nNUmber != -1)
                    strNumberDevice = strText.Substring(4, nNUmber - 4);

                int nIndex = (strText.LastIndexOf("Ключ") + 4);
                int nNomerSH = Convert.ToInt32(strText.Substring(nIndex, strText.Length - nIndex));
                int nMissed = 0;
                //Вычисляем количество реле для каждого прибора
                for (int k = 0; k < (Convert.ToInt32(strNumberDevice) - 1); k++)
                {
                    TypeDeviceInputLineGMV2 infoNumberLine;
                    if (k == 0)
                        infoNumberLine = GetTypeDeviceInputLine(32);
                    else
                        infoNumberLine = GetTypeDeviceInputLine(k);
                    if (infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIP || infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM
                        || infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM8 || infoNumberLine == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                        nMissed += 4;
                    else if (infoNumberLine == TypeDeviceInputLineGMV2.eKeyDevice)
                        nMissed += 8;
                }
                CInfoAboutKey infoAboutKey = GetTypeKeyForDevice(Convert.ToInt32(strNumberDevice) - 1);
                ParameterKey TmpParamKey = null;
                // The column just before State.usOffsetForShKeyGM sets the upper-level flag. Later
                // columns are zones.
                if (nItems == (State.usOffsetForShKeyGM - 1))
                {
                    TmpParamKey = infoAboutKey.Get(nNomerSH - nMissed - 1);
                    TmpParamKey.bUpLevel = bValue;
                }
                else if ((nItems) > (State.usOffsetForShKeyGM - 1))
                {
                    TmpParamKey = infoAboutKey.Get(nNomerSH - nMissed - 1);
                    TmpParamKey.CheckZone[(nItems-State.usOffsetForShKeyGM)] = (bValue) ? (byte)0x1 : (byte)0x0;
                    int nCount = 0;
                    for (int k = 0; k < nCountRowVisible; k++)
                        if (TmpParamKey.CheckZone[k] == 0)
                            nCount++;
                    if (nCount == nCountRowVisible)
                    {
                        TmpParamKey.CheckZone[(nItems - State.usOffsetForShKeyGM)] = 0x1;
                        bCheck = true;
                    }
                }
                else
                    MessageBox.Show("Не верная строка");
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        #endregion

        /// <summary>
        /// Функция получения название по умолчания для ключа
        /// </summary>
        public String DEfaultKey(int nIndex)
        {
            return NewData.DEfaultKey(nIndex);
        }

        /// <summary>
        /// Функция необходимая для очистки полей реле.
        /// </summary>
        /// <returns>Нименование логических зон для реле.</returns>
        public String NameLogicRelay(int nIndex)
        {
            return NewData.NameLogicRelay(nIndex);
        }

        /// <summary>
        /// Функция необходимая для очистки полей реле.
        /// </summary>
        /// <returns>Нименование логических зон для реле.</returns>
        public String NameReley(int nIndex)
        {
            return NewData.NameReley(nIndex);
        }

        /// <summary>
        /// Функция полчения размерности строк.
        /// </summary>
        /// <returns>Количество имен для реле.</returns>
        public int GetCountNameReley()
        {
            return NewData.GetCountNameReley();
        }


        /// <summary>
        /// Функция получения цвета зоны.
        /// </summary>
        /// <param name="nIndex">Индекс реле.</param>
        /// <returns>Цвет зоны.</returns>
        public Color GetColorSH(int nIndex)
        {
            return NewData.GetColorSH(nIndex);
        }

        /// <summary>
        /// Очистка счетика ключей MAG
        /// </summary>
        public void ClearKeyTm(TypeDeviceGM dev)
        {
            if (dev == TypeDeviceGM.GMV2Mag || dev == TypeDeviceGM.GMV3Mag)
            {
                //Вычисляем количество ключей для каждой группы*/
                int StringKeyMAGLine = 8;
                // The MAG key store is cleared as 8 groups of 30 entries. Other device types are
                // left as they are.
                int  iLineItem = 30;
               
                
                for (int i = 0; i < StringKeyMAGLine; i++)
                {
                    for (int j = 0; j < iLineItem; j++)
                        NewData.SetKeyTM(i, j, null);
                }
            }
        }

        /// <summary>
        /// Функция полчения значения, добавленного в ключ.
        /// </summary>
        /// <param name="i">SH.What deviece.</param>
        /// <param name="j">SH.What deviece.</param>
        /// <returns>Значение ключа</returns>
        public String GetKeyTM(int i, int j)
        {
            return NewData.GetKeyTM(i, j);
        }

        /// <summary>
        /// Функция добавления.
        /// </summary>
        /// <param name="str">Ключ.</param>
        /// <param name="sNumberImemTM">Номер ключа.</param>
        /// <param name="sNumberSh">Номер ментеджера.</param>
        public bool FindKeyTM(String str, Int32 sNumberImemTM, Int32 sNumberSh)
        {
            return NewData.FindKeyTM(str, sNumberImemTM, sNumberSh);
        }

        /// <summary>
        /// Установить значение ключа.
        /// </summary>
        public void SetKeyTM(int i, int j, String str)
        {
            NewData.SetKeyTM(i, j, str);
        }

        /// <summary>
        /// Преобразовывает строчку с HEX значениями в цифры.
        /// </summary>
        /// <param name="str">Устанавливаемый ключ TM.</param>
        /// <param name="nNuberByte">Номерок байта.</param>
        public Boolean KeyToInt(String str, ref byte[] byArray)
        {
            string strReplace = null;

            try
            {
                // Null or empty text is rejected before any byte is written.
                if (String.IsNullOrEmpty(str))
                    return false;

                int i_str = 0;
                //переводим в прописную букву
                str = str.ToUpper();
                // The text must hold six hex pairs, each followed by one separator character.
                // Example: "01-A2-..." gives 0x01, 0xA2 and so on.
                for (int i = 0; i < 6; i++)
                {
                    strReplace = str.Substring(0, 2);
                    if (String.IsNullOrEmpty(strReplace))
                        return false;
                    
                    // Characters above 'F' are rejected. Lower-case input is accepted because of
                    // the ToUpper call.
                    if (System.Convert.ToChar(strReplace[0]) > 'F' || System.Convert.ToChar(strReplace[1]) > 'F')
                        return false;

                    str = str.Remove(0, Math.Min(3, str.Length));

                    i_str = int.Parse(strReplace, System.Globalization.NumberStyles.HexNumber);
                    if (i_str > 255)
                        return false;

                    byArray[i] = (byte)i_str;
                }
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
                // Text that is too short or not hex fails with an exception: the key is not read.
                return false;
            }
            return true;
        }



        /// <summary>
        /// Преобразовывает строчку с HEX значениями в цифры.
        /// </summary>
        /// <param name="str">Устанавливаемый ключ TM.</param>
        /// <param name="nNuberByte">Номерок байта.</param>
        public Boolean HexToInt(String str,ref byte[] byArray)
        {
            string strReplace = null;
            try
            {
                int i_str = 0;
                //переводим в прописную букву
                str = str.ToUpper();
                // Here the pairs follow each other without separators. One pair is read for each
                // element of byArray.
                for (int i = 0; i < byArray.Length; i++)
                {
                    strReplace = str.Substring(0, 2);
                    // A pair of two spaces marks missing data and stops with false.
                    if (strReplace == "  ")
                        return false;
                    if (System.Convert.ToChar(strReplace[0]) > 'F' || System.Convert.ToChar(strReplace[1]) > 'F')
                        return false;

                    if (str.Length >= 2)
                        str = str.Remove(0, 2);

                    i_str = int.Parse(strReplace, System.Globalization.NumberStyles.HexNumber);
                    if (i_str > 255)
                        return false;

                    byArray[i] = (byte)i_str;
                }
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Функция очистки найденных ключей.
        /// </summary>
        public void ClearFindKeyTm()
        {
            NewData.ClearFindKeyTm();
        }


        #region Блок принятия типа объекта, подключенного к порту.
        /// <summary>
        /// Получить тип объекта подключенного к порту.
        /// </summary>
        /// <returns>Тип объекта.</returns>
        public TypeForums GetTypeForum()
        {
            return TypeForum;
        }

        /// <summary>
        /// Установить тип объекта подключенного к порту.
        /// </summary>
        public void SetTypeForum(TypeForums Type)
        {
            TypeForum = Type;
        }
        #endregion
        #endregion
        #endregion
        /// <summary>
        /// Получить проверки зоны и датчика.
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        public ChecksZoneAndSensor GetChecksZoneSensor(int nIndex, out bool bGetValidIndex)
        {
           return NewData.GetChecksZoneSensor(nIndex, out bGetValidIndex);
        }
        /// <summary>
        /// Функция необходимая для получения целого числа из строки.
        /// </summary>
        /// <param name="str">Строка с числом.</param>
        /// <returns>Целое число.</returns>
        public int GetCountRelayFromString(string str)
        {
            return NewData.GetCountRelayFromString(str);
        }
         
        #region Разное функционал

        /// <summary>
        /// Синхронизировать состояние реле и реально реле снаружи.
        /// </summary>
        public void UpdateStateRelay(DataGridView Grid, TypeDeviceGM Type, TypeMAGLine TypeLine = TypeMAGLine.eUndefined, int CountDevice = 0)
        {
            try
            {
                int nCOunterShByColumn = 0;
                //Для "Магистр" 35 зон в одном устройстве. Для S2000-4 = 1.
                for (int i = 0; i < 35; i++)
                {
                    //Если строки видимы пользователю, необходимо отобразить правильно их значения.
                    if (Grid.Columns[i].Visible)
                    {
                        // These are the rows cleared before marking: 1..9 for MAG, 1..7 for Grand,
                        // and 1..6 otherwise.
                        int nCount = 7;
                        if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                            nCount = 10;
                        else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
                            nCount = 8;
                        //Сброс предыдущего выбранного значения активного столбца.
                    	for (int k = 1; k < nCount; k++)
                    	{
                    		Grid.Rows[k].Cells[i].Value = false;
                    	}

                        // Row 1 is marked when the relay type has no row of its own for this
                        // device family.
                        int nString = 1;
                        //Геро-МАГ 
                        if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        {
                            //Если  TypeRelayDevice.m_Protective
                            if ((TypeRelayDevice)GetTypeRelay(i + nCOunterShByColumn) == TypeRelayDevice.m_Protective) nString = 2;
                            //Если  TypeRelayDevice:m_ProtectiveAlarm
                            else if (GetTypeRelay(i + nCOunterShByColumn) == TypeRelayDevice.m_ProtectiveAlarm) nString = 3;
                            //Если  TypeRelayDevice:m_Fire
                            else if (GetTypeRelay(i + nCOunterShByColumn) == TypeRelayDevice.m_Fire) nString = 4;
                            //Если  TypeRelayDevice:m_Technological
                            else if (GetTypeRelay(i + nCOunterShByColumn) == TypeRelayDevice.m_Technological) nString = 5;
                            //Если  TypeRelayDevice:m_Attention
                            else if (GetTypeRelay(i + nCOunterShByColumn) == TypeRelayDevice.m_Attention) nString = 6;
                            //Если  TypeRelayDevice:m_Start
                            else if (GetTypeRelay(i + nCOunterShByColumn) == TypeRelayDevice.m_Start) nString = 7;
                            //Если  TypeRelayDevice:m_Starting
                            else if (GetTypeRelay(i + nCOunterShByColumn) == TypeRelayDevice.m_Starting) nString = 8;
                            //Если  TypeRelayDevice:m_Fault
                            else if (GetTypeRelay(i + nCOunterShByColumn) == TypeRelayDevice.m_Fault) nString = 9;
                        }
                        //Геро-GM
                        else if (Type == TypeDeviceGM.GMV2Grand  || Type == TypeDeviceGM.GMV3Grand)
                        {
                            if ((TypeRelayDevice)GetTypeRelay(i) == TypeRelayDevice.m_Protective) nString = 2;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_ProtectiveAlarm || GetTypeRelay(i) == TypeRelayDevice.m_Fire) nString = 3;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Firefighter || GetTypeRelay(i) == TypeRelayDevice.m_Start) nString = 4;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Attention) nString = 5;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Technological)nString = 6;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Fault) nString = 7;
                        }
                        //Геро-ПУ
                        else
                        {
                            if ((TypeRelayDevice)GetTypeRelay(i) == TypeRelayDevice.m_Protective || GetTypeRelay(i) == TypeRelayDevice.m_Attention) 
                                nString = 2;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_ProtectiveAlarm || GetTypeRelay(i) == TypeRelayDevice.m_Fire) 
                                nString = 3;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Firefighter || GetTypeRelay(i) == TypeRelayDevice.m_Start) 
                                nString = 4;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Technological || GetTypeRelay(i) == TypeRelayDevice.m_Starting) 
                                nString = 5;
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Fault) 
                                nString = 6;
                        }
                            Grid.Rows[nString].Cells[i].Value = true;
                    }
                }
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Синхронизировать состояние реле и реально реле снаружи.
        /// </summary>
        public void UpdateStateKey(DataGridView Grid, TypeDeviceGM Type, TypeMAGLine TypeLine = TypeMAGLine.eUndefined, int CountDevice = 0)
        {
            try
            {
                int nCOunterShByColumn = 0;
                //Для "Магистр" 36 зон в одном устройстве. Для S2000-4 = 1.
                for (int i = 0; i < 36; i++)
                {
                    //Если строки видимы пользователю, необходимо отобразить правильно их значения.
                    if (Grid.Columns[i].Visible)
                    {
                        // These are the rows cleared: 1..16 for MAG, up to
                        // State.usOffsetForShKeyGM-2 for Grand, and 1..15 otherwise.
                        int nCount = 16;
                        if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                            nCount = 17;
                        if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
                            nCount = State.usOffsetForShKeyGM-1;

                        //Сброс предыдущего выбранного значения активного столбца.
                        for (int k = 1; k < nCount; k++)
                        {
                            Grid.Rows[k].Cells[i].Value = false;
                        }

                        int nString = 1;
                        //Геро-МАГ 
                        if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
                        {
                            //Если   TypeKeyDevice:m_LightAlarm
                            if ((TypeKeyDevice)GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_LightAlarm) nString = 2;
                            //Если   TypeKeyDevice:m_Siren_Const
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Siren_Const) nString = 3;
                            //Если   TypeKeyDevice:m_Siren_5m
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Siren_5m) nString = 4;
                            //Если   TypeKeyDevice:m_Exit_var1
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Exit_var1) nString = 5;
                            //Если   TypeKeyDevice:m_Exit_var2
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Exit_var2) nString = 6;
                            //Если   TypeKeyDevice:m_Voice_Messaging
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Voice_Messaging) nString = 7;
                            //Если   TypeKeyDevice:m_Voice_Messaging_5m
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Voice_Messaging_5m) nString = 8;
                            //Если   TypeKeyDevice:m_Technological
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Technological) nString = 9;
                            //Если   TypeKeyDevice:m_Attention
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Attention) nString = 10;
                            //Если   TypeKeyDevice:m_Fire
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Fire) nString = 11;
                            //Если   TypeKeyDevice:m_Start
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Start) nString = 12;
                            //Если   TypeKeyDevice:m_Starting
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Starting) nString = 13;
                            //Если   TypeKeyDevice:m_AutomationOff
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_AutomationOff) nString = 14;
                            //Если   TypeKeyDevice:m_GoAway
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_GoAway) nString = 15;
                            //Если   TypeKeyDevice:m_Fault
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Fault) nString = 16;
                        }
                        else if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV3Grand)
                        {
                            //Если   TypeKeyDevice:m_LightAlarm
                            if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_LightAlarm) nString = 2;
                            //Если   TypeKeyDevice:m_Siren_5m
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Siren_5m) nString = 3;
                            //Если   TypeKeyDevice:m_Siren_Const
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Siren_Const) nString = 4;
                            //Если   TypeKeyDevice:m_Exit_var1
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Exit_var1) nString = 5;
                            //Если   TypeKeyDevice:m_Exit_var2
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Exit_var2) nString = 6;
                            //Если   TypeKeyDevice:m_Voice_Messaging
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Voice_Messaging) nString = 7;
                            //Если   TypeKeyDevice:m_Voice_Messaging_5m
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Voice_Messaging_5m) nString = 8;
                            //Если   TypeKeyDevice:m_Technological
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Technological) nString = 9;

                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Fire) nString = 10;
                            //Если   TypeKeyDevice:m_Attention
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Attention) nString = 11;

                            //Если   TypeKeyDevice:m_Fault
                            else if (GetTypeKey(i + nCOunterShByColumn) == TypeKeyDevice.m_Fault) nString = 12;
                        }
                        else
                        {
                            //Если   TypeKeyDevice:m_Siren_Const
                            if (GetTypeKey(i) == TypeKeyDevice.m_Siren_Const) nString = 2;
                            //Если   TypeKeyDevice:m_Siren_5m
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Siren_5m) nString = 3;
                            //Если   TypeKeyDevice:m_Voice_Messaging
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Voice_Messaging) nString = 4;
                            //Если   TypeKeyDevice:m_Voice_Messaging_5m
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Voice_Messaging_5m) nString = 5;
                            //Если   TypeKeyDevice:m_Attention
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Attention) nString = 6;
                            //Если   TypeKeyDevice:m_Fire
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Fire) nString = 7;
                            //Если   TypeKeyDevice:m_Start
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Start) nString = 8;
                            //Если   TypeKeyDevice:m_Starting
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Starting) nString = 9;
                            //Если   TypeKeyDevice:m_AutomationOff
                            else if (GetTypeKey(i) == TypeKeyDevice.m_AutomationOff) nString = 10;
                            //Если   TypeKeyDevice:m_GoAway
                            else if (GetTypeKey(i) == TypeKeyDevice.m_GoAway) nString = 11;
                            //Если   TypeKeyDevice:m_NoCome
                            else if (GetTypeKey(i) == TypeKeyDevice.m_NoCome) nString = 12;
                            //Если   TypeKeyDevice:m_Exit_var1
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Exit_var1) nString = 13;
                            //Если   TypeKeyDevice:m_Exit_var2
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Exit_var2) nString = 14;
                            //Если   TypeKeyDevice:m_Fault
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Fault) nString = 15;
                        }
                        Grid.Rows[nString].Cells[i].Value = true;
                    }
                }
            }

            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        #endregion



        /// <summary>
        /// структура вида "запрос на обновление прибора", 
        /// </summary>
        /// <param name="massiv"></param>
        /// <param name="byCounter"></param>
        public void SetDefaultReset(ref  byte[] massiv, byte byCounter)
        {
            try
            {
                // Bytes 1 and 2 are set only for default config or system info requests. Otherwise
                // they keep their previous contents.
                massiv[0] = 0xaa;
                if (State.bDefaultConfig)
                {
                    massiv[1] = 0x00;
                    massiv[2] = 0x32;
                }
                else if (State.bGetInfoSystem)
                {
                    massiv[1] = 0x00;
                    massiv[2] = 0x32;
                }
                // The frame counter advances through IncCounter, so only its low field changes.
                massiv[3] = (byte)IncCounter(byCounter);
                massiv[4] = 0x01;
                // When several flags are set, default config wins over reset, and reset wins over
                // system info.
                if (State.bDefaultConfig)
                    massiv[5] = (byte)0x92;
                else if (State.bResstDevice)
                    massiv[5] = (byte)0xa0;
                else if (State.bGetInfoSystem)
                    massiv[5] = (byte)0x9f;

                massiv[6] = 0x00;
            }
            //Блок, еслы произошла ошибка.
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }

        ///<summary>
        /// Функция необходима для преобразования из структуры в строку для отправки СМС
        /// </summary>
        public String GetSettngSMS(TypeDeviceGM Type, DataGridView Grid, int nRows, int nCell)
        {
            String outString = String.Empty;

            // V3 devices send seven option bits and V2 devices send six behind a leading "0". With
            // the GSM bit both strings are eight characters long.
            int nCounterColums = 5;
            if (Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV3Mag || Type == TypeDeviceGM.GMV3_PU)
                nCounterColums = 6; //Версия ФОРУМ-125 V3

            if (Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag ||
                Type == TypeDeviceGM.GMV3Mag || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU)
            {
                if (Type != TypeDeviceGM.GMV3Grand && Type != TypeDeviceGM.GMV3Mag  && Type != TypeDeviceGM.GMV3_PU)
					outString += "0";//Второй тип ФОРУМ-125 V1/V2
                // Rows are read bottom-up, so the last row becomes the first bit after the prefix.
                for (int i = nCounterColums; i > -1; i--)
                    if ((bool)Grid.Rows[i + nRows].Cells[nCell].Value)
						outString += "1";
                    else
						outString += "0";
                // The GSM management flag is looked up by column, so the array must cover every
                // column used.
                outString += ((State.bAllowManagementThroughGSM[nCell]) ? "1" : "0");
                //для 125 ключ – бит 6, реле 2 – бит 7, реле 1 – бит 8.
            }
            return outString;
        }

        /// <summary>
        /// Функция при нажатии клавиши ромашка формирует строку с настройкой каналов для SMS.
        /// </summary>
        /// <returns>null</returns>
        public String GetKanal(TypeDeviceGM Type, DataGridView Grid, int nRows, int nCell)
        {
            String outString = String.Empty;
            //Для версии программы 125
            if (Type == TypeDeviceGM.GMV3Grand || Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV3_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV3Mag)
            {
                // The string is "00" followed by three two-bit fields read bottom-up, eight
                // characters in all. Example: channel names 0, 1 and 2 give "10", "01" and "11",
                // and anything else gives "00".
                outString += "00";
                for (int i = 2; i > -1; i--)
                {
                    if (DescriptionTypDevice.NameKanalDeviceAutamaticCall[0] == Grid.Rows[i + nRows].Cells[nCell].Value.ToString())
                        outString += System.Convert.ToString(2, 2);
                    else if (DescriptionTypDevice.NameKanalDeviceAutamaticCall[1] == Grid.Rows[i + nRows].Cells[nCell].Value.ToString())
                        outString += "0" + System.Convert.ToString(1, 2);
                    else if (DescriptionTypDevice.NameKanalDeviceAutamaticCall[2] == Grid.Rows[i + nRows].Cells[nCell].Value.ToString())
                        outString += System.Convert.ToString(3, 2);
                    else outString += "00";
                }
            }
            return outString;
        }

        public ItemsLog ConvertLimitTextToByte(String strText)
        {
            ItemsLog _strLimit;
            string strLimit = null;
            // The entered limit is divided by ten and split into a high part and a low eight bits.
            // Example: "3000" becomes 300, giving higt 1 and low 44. Non-numeric text throws,
            // because there is no catch here.
            if (!String.IsNullOrEmpty(strText))
                strLimit = System.Convert.ToString(System.Convert.ToInt32(strText, 10) / 10, 2);
            else
                strLimit = "0";
            _strLimit.low = 0;
            _strLimit.higt = 0;
            if (strLimit.Length > 8)
            {
                _strLimit.higt = System.Convert.ToInt32(strLimit.Substring(0, strLimit.Length - 8), 2);
                _strLimit.low = System.Convert.ToInt32(strLimit.Substring(strLimit.Length - 8, 8), 2);
            }
            else
            {
                _strLimit.low = System.Convert.ToInt32(strLimit, 2);
            }
            return _strLimit;
        }

        /// <summary>
        /// Получить текст ПУ для контроллер GSM.
        /// </summary>
        /// <param name="nIndex">Текущий индекс сбора.</param>
        /// <returns>Имя ПУ.</returns>
        public String GetExternTextPUForGSM(int nIndex)
        {
            // Indexes 0 and 1 give empty text and 2 gives the PU name. From 3 on the result is
            // index minus 2 as two digits. Example: 3 gives "01", 11 gives "09", 12 gives "10".
            if (nIndex > 1)
            {
                String text = "Магистр ПУ";
                if (nIndex > 2)
                {
                    text = (nIndex - 2).ToString();
                    if (nIndex < 12) text = "0" + (nIndex - 2).ToString();
                }
                return text;
            }
            return String.Empty;
        }

        /// <summary>
        /// Функция получения возможности работы со списоком подключенных
        /// устройств к ПУ.
        /// </summary>
        public bool IsVisibleExternZonePU(int nIndex)
        {
            // The lookup uses nIndex+1, so the caller's index 0 refers to line 1.
            if (NewData.GetTypeDeviceInputLinePU(nIndex + 1) == TypeDeviceInputLineGMPU.eBUPU ||
                NewData.GetTypeDeviceInputLinePU(nIndex + 1) == TypeDeviceInputLineGMPU.eBUPURIP ||
                NewData.GetTypeDeviceInputLinePU(nIndex + 1) == TypeDeviceInputLineGMPU.eBUPURIPRM ||
                NewData.GetTypeDeviceInputLinePU(nIndex + 1) == TypeDeviceInputLineGMPU.eBUPURIPRM8 ||
                NewData.GetTypeDeviceInputLinePU(nIndex + 1) == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                return true;
            return false;
        }
        #region Функции для прибора Форума 125
        /// <summary>
        /// Сбросить состояние шлейфа.
        /// </summary>
        public void ResetStateSh(TypeDeviceGM typ)
        {
            NewData.ResetStateSh(typ);
        }

        /// <summary>
        /// Установить информацию о необходимости сброса для шлейфа.
        /// </summary>
        /// <param name="sh">Шлейф.</param>
        public void SetAddSh(InfoShPost sh)
        {
            NewData.SetAddSh(sh);
        }

        /// <summary>
        /// Установить тип шлейфа.
        /// </summary>
        /// <param name="nIndex">Индекс шлейфа.</param>
        /// <param name="Typ">Тип шлейфа.</param>
        public void SetTypSh(int nIndex, TypeZone125 Typ)
        {
            NewData.SetTypSh(nIndex, Typ);
        }

        /// <summary>
        /// Установить описание для формирования тревоги в отчет.
        /// </summary>
        /// <param name="stDev">Состояние устройства.</param>
        public void SetTextStateSh(ref InfoStateDevice stDev)
        {
            NewData.SetTextStateSh(ref stDev);
        }
       

        public void GetIndSh(int nIndex, ref IndPost ind, ref TypeZone125 sh, ref Dictionary<int,int> aNummerSensor)
        {
            NewData.GetIndSh(nIndex, ref ind, ref sh, ref aNummerSensor);
        }

        public void GetClickButton(ref List<bool> aList)
        {
            NewData.GetClickButton(ref aList);
        }
        public void GetClickButtonZugrif(ref List<bool> aList)
        {
            NewData.GetClickButtonZugrif(ref aList);
        }

        public void GetAnzahlClickButton(ref List<int> aList)
        {
            NewData.GetAnzahlClickButton(ref aList);
        }
       

        public void SetTypUnterDev(TypeDeviceGM devTyp)
        {
            NewData.SetTypUnterDev(devTyp);
        }
        public TypeDeviceGM GetTypUnterDev()
        {
            return NewData.GetTypUnterDev();
        }
    }
    #endregion
}
