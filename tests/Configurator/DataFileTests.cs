/*
 * Builds device data files by hand and loads them with FormMain.LoadDataFile to check what each
 * device family shows. Reply assembles a framed device reply with a CRC_16 checksum, while
 * LogRecord and Config wrap it for log and configuration replies. WriteDataFile writes a header
 * plus one hex line per frame to a fixed file in the base directory, overwriting it on every call.
 * Tests then inspect the status strip, grids, m_InfoCountData and the m_ReadData model. Some also
 * touch shared statics (State fields, FormMain.PathSettings, CError file paths) whose values
 * persist between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Base;
using Configurator;
using PassportEditControl;
using Xunit;

namespace Tests.ConfiguratorTests
{
    public class DataFileTests
    {
        private static readonly DateTime m_Time1 = new DateTime(2024, 5, 17, 10, 20, 30);
        private static readonly DateTime m_Time2 = new DateTime(2024, 5, 18, 7, 5, 0);

        /// <summary>
        /// Ответ прибора: байт 4 не ноль, байт 5 - код, с байта 6 - данные, в последнем байте
        /// контрольная сумма CRC_16 по всем байтам, кроме последнего
        /// </summary>
        internal static byte[] Reply(byte byCode, params byte[] byData)
        {
            // Seven bytes surround the data: bytes 0 to 5 before it and the checksum after it. For
            // example, Reply(0x9F, 6 data bytes) gives a 13-byte frame with byte 4 = 7.
            byte[] frame = new byte[byData.Length + 7];
            frame[0] = 0xAA;
            frame[2] = 0x32;
            frame[4] = (byte)(byData.Length + 1);
            frame[5] = byCode;
            byData.CopyTo(frame, 6);
            // The last byte is still zero when CRC_16 runs over the whole array, and only the low
            // byte of the result is stored.
            frame[frame.Length - 1] = (byte)new CRC().CRC_16(0, frame);
            return frame;
        }

        /// <summary>
        /// Запись журнала 0x86: байт 6 - прибор, 7 - событие, 8 - ШС, 10..13 - секунды с 1970 года
        /// </summary>
        internal static byte[] LogRecord(byte byDevice, byte byEvent, byte byZone, DateTime time)
        {
            // BitConverter uses machine byte order, which is low byte first on little-endian
            // hosts. The cast to uint drops fractions of a second.
            byte[] bySeconds = BitConverter.GetBytes((uint)(time - new DateTime(1970, 1, 1)).TotalSeconds);
            // Ten data bytes give a 17-byte frame: byte 4 = 11, data in bytes 6 to 15 and the
            // checksum in byte 16.
            return Reply(0x86, byDevice, byEvent, byZone, 0, bySeconds[0], bySeconds[1], bySeconds[2], bySeconds[3], 0, 0);
        }

        /// <summary>
        /// Ответ конфигурации 0x8D: байт 6 - блок, остальное - до 20 байт
        /// </summary>
        internal static byte[] Config(params byte[] byData)
        {
            // Every 0x8D frame carries 13 data bytes, so shorter blocks are padded with zeros (a
            // 20-byte frame in total). CopyTo throws if more than 13 bytes are passed.
            byte[] byBlock = new byte[13];
            byData.CopyTo(byBlock, 0);
            return Reply(0x8D, byBlock);
        }

        internal static string WriteDataFile(string strType, params byte[][] frames)
        {
            string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFile.txt");
            // The three header lines name the device family and fixed software and board versions;
            // later tests look for them in m_LabelDataFile.
            List<string> lines = new List<string> { "<TypeDevice:" + strType + ">", "<VersionSoft:3.12>", "<VersionPCB:1.4>" };
            foreach (byte[] frame in frames)
            {
                // Each frame line is a four-digit hex length followed by the frame in hex without
                // dashes. For example, a 17-byte log frame starts with "0011AA".
                lines.Add(frame.Length.ToString("X4") + BitConverter.ToString(frame).Replace("-", ""));
            }
            File.WriteAllLines(strPath, lines);
            return strPath;
        }

        private static void AssertLogTime(DataGridViewRow row, int nColumn, DateTime time)
        {
            // Log dates are stored as "dd.MM.yyyy" strings, while the next column holds the time
            // of day as a TimeSpan.
            Assert.Equal(time.ToString("dd.MM.yyyy"), row.Cells[nColumn].Value);
            Assert.Equal(time.TimeOfDay, row.Cells[nColumn + 1].Value);
        }

        [Fact]
        public void GrandFileShowsIdentificationConfigurationAndLog()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMV2Grand))
            {
                // The configuration dump file is deleted first, so the later File.Exists check
                // shows that loading under normal settings does not write it.
                File.Delete(CError.PathKonfigFile);
                string strPath = WriteDataFile("GMV2Grand",
                    Reply(0x9F, 0x00, 16, 5, 2, 3, 4),
                    // заголовок: 16 ШС, 7 реле - модуль на 4 реле
                    Config(0x28, 16, 0, 0, 2, 7, 0),
                    // ШС 6 пожарный, флаги 0x41, сирена "НЕТ"
                    Config(5, 1, 0, 0x41, 0, 0, 0, 0, 1),
                    // ключ 1: ШС 1..8 нет, ШС 9
                    Config(0x2A, 0, 0, 0, 0, 0x00, 0x01, 0, 0),
                    // телефон 1: сумма байтов второго блока признаков - 16, по числу ШС;
                    // параметр оповещения: байт 7 - 0, байт 8 - 1, то есть 0x0100, показан в десять раз больше
                    Config(208, 0, 0, 0, 0, 0, 0, 0, 0, 0x10, 0, 0, 0),
                    Config(216, 0x00, 0x01),
                    LogRecord(1, 5, 3, m_Time1),
                    LogRecord(1, 7, 12, m_Time2));

                form.LoadDataFile(strPath);

                Assert.Equal(DescriptionTypDevice.NameDevice[(int)NumberDeviceDescription.eGMSH] + "16", form.m_StatusStrip.Items[5].Text);
                // 16 ШС: видны столбцы и строки ШС 1..16 (ШС реле с строки 11, ключей - с 14)
                Assert.True(form.m_ListDataGrid[2].Columns[15].Visible);
                Assert.False(form.m_ListDataGrid[2].Columns[16].Visible);
                // Relay rows for zones start at row 11, so zone 16 is row 26 (shown) and zone 17
                // is row 27 (hidden). Key rows start at 14, so rows 29 and 30 split the same way.
                Assert.Equal(new[] { true, false, false }, new[] { 26, 27, 40 }.Select(row => form.m_ListDataGrid[4].Rows[row].Visible).ToArray());
                Assert.Equal(new[] { true, false, false }, new[] { 29, 30, 43 }.Select(row => form.m_ListDataGrid[5].Rows[row].Visible).ToArray());
                Assert.Equal("16", form.m_ListDataGrid[0].Rows[0].Cells[0].Value);
                Assert.Equal("PM4", form.m_ListDataGrid[0].Rows[0].Cells[1].Value);
                Assert.Equal(16, form.m_InfoCountData[0]);
                DataGridView grid = form.m_ListDataGrid[2];
                Assert.Equal(new object[] { false, true, false, false, true, true, false, true, false },
                             new[] { 1, 2, 3, 4, 11, 13, 16, 17, 18 }.Select(row => grid.Rows[row].Cells[5].Value).ToArray());
                ParameterKey key = form.m_ReadData.GetTypeKeyForDevice(0).Get(0);
                // Key bytes 4 and 5 are 0x00 and 0x01, so the zones 1 to 8 byte is empty and bit 0
                // of the next byte sets zone 9, which is CheckZone[8].
                Assert.Equal(new[] { 0, 1, 0 }, new[] { key.CheckZone[7], key.CheckZone[8], key.CheckZone[9] });
                Assert.Equal(new object[] { false, true, false }, new[] { 14, 22, 23 }.Select(row => form.m_ListDataGrid[5].Rows[row].Cells[0].Value).ToArray());
                // Признак "все" второго блока - строка 41; первого (строка 4) не тронут
                Assert.Equal(new object[] { false, true, true }, new[] { 4, 41, 46 }.Select(row => form.m_ListDataGrid[10].Rows[row].Cells[0].Value).ToArray());
                // The grid shows 2560 = 0x0100 × 10 for the notification parameter.
                Assert.Equal(2560, form.m_ListDataGrid[11].Rows[1].Cells[0].Value);
                DataGridView log = form.m_ListDataGrid[12];
                // Two log records give three rows. The record written second (later time, zone 12)
                // is shown in row 0.
                Assert.Equal(3, log.RowCount);
                AssertLogTime(log.Rows[0], 0, m_Time2);
                Assert.Equal("Шлейф12", log.Rows[0].Cells[2].Value);
                Assert.Equal("Событие 7 12", log.Rows[0].Cells[3].Value);
                AssertLogTime(log.Rows[1], 0, m_Time1);
                Assert.Equal("Событие 503", log.Rows[1].Cells[3].Value);
                Assert.Equal("Событие 5", log.Rows[1].Cells[4].Value);
                Assert.Equal((byte)1, log.Rows[1].Cells[5].Value);
                Assert.Contains("GMV2Grand", form.m_LabelDataFile.Text);
                Assert.Contains("3.12", form.m_LabelDataFile.Text);
                Assert.Contains("1.4", form.m_LabelDataFile.Text);
                Assert.False(File.Exists(CError.PathKonfigFile));
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void RecordWithAWrongChecksumChangesNothingAndTheNextAreDecoded()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMV2Grand))
            {
                byte[] byBad = Config(0x28, 16, 0, 0, 2, 7, 0);
                // Flipping the low bit of the checksum invalidates the configuration header, so
                // the zone count stays "30" and the module "Не используется". The identification
                // count of 16 and the following log record are still decoded.
                byBad[byBad.Length - 1] ^= 0x01;
                string strPath = WriteDataFile("GMV2Grand", Reply(0x9F, 0x00, 16, 5, 2, 3, 4), byBad, LogRecord(1, 5, 3, m_Time1));

                form.LoadDataFile(strPath);

                Assert.Equal("30", form.m_ListDataGrid[0].Rows[0].Cells[0].Value);
                Assert.Equal("Не используется", form.m_ListDataGrid[0].Rows[0].Cells[1].Value);
                Assert.Equal(16, form.m_InfoCountData[0]);
                Assert.Equal("Событие 503", form.m_ListDataGrid[12].Rows[0].Cells[3].Value);
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void KeyReplyShowsTheKeyInTheTouchMemoryGrid()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMV2Grand))
            {
                // Ответ ключа ТМ 0x9C: байт 6 - ШС (порт доступа - 33 + порт), 7 - номер ключа, 9..14 - ключ с младшего байта
                string strPath = WriteDataFile("GMV2Grand", Reply(0x9C, 5, 2, 0, 0x01, 0x02, 0x03, 0x04, 0x05, 0x0A),
                    Reply(0x9C, 30, 1, 0, 0x11, 0, 0, 0, 0, 0), Reply(0x9C, 33 + 4, 3, 0, 0x22, 0, 0, 0, 0, 0));

                form.LoadDataFile(strPath);

                // Key 2 of zone 5 lands in row 1, column 4 of grid 6, with the key bytes reversed
                // from the lowest. Port 4 (zone byte 37) goes to grid 7, row 2, column 3.
                Assert.Equal("0A-05-04-03-02-01", ((Passport)form.m_ListDataGrid[6].Rows[1].Cells[4].Value).Number);
                Assert.Equal("00-00-00-00-00-11", ((Passport)form.m_ListDataGrid[6].Rows[0].Cells[29].Value).Number);
                Assert.Equal("00-00-00-00-00-22", ((Passport)form.m_ListDataGrid[7].Rows[2].Cells[3].Value).Number);

                // Чтение ключей БПО: пустой слот порта 5, ключ 2 - удаляется ключ порта, ключ ШС5 с тем же номером остается
                form.LoadDataFile(WriteDataFile("GMV2Grand", Reply(0x9C, 5, 2, 0, 0x01, 0x02, 0x03, 0x04, 0x05, 0x0A), Reply(0x9C, 33 + 5, 2, 0, 0x33, 0, 0, 0, 0, 0)));
                // These State statics select the reading of keys through the dial-out device path
                // and stay set after the test. Resetting offsetForSaveKey to 0 makes the next
                // GetKeyTM call read the zone 5 slot instead of the port 5 slot.
                State.offsetForSaveKey = 33;
                State.nNumberSh = 5;
                State.nNumberImemTM = 2;
                State.bGetKeyFromBPODevice = true;
                // An all-zero key reply for port 5, key 2 is fed directly into GetData; it empties
                // the port slot and leaves zone 5's key 2 in place.
                form.m_ReadData.GetData(Reply(0x9C, 33 + 5, 2, 0, 0, 0, 0, 0, 0, 0), TypeDeviceGM.GMV2Grand, form.m_ListDataGrid, form.m_InfoCountData);
                Assert.Null(form.m_ReadData.GetKeyTM(1, 4));
                State.offsetForSaveKey = 0;
                Assert.Equal("0A-05-04-03-02-01", form.m_ReadData.GetKeyTM(1, 4));
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void LogReadShowsRecordsWhoseBytesJoinToTheSameText()
        {
            TypeDeviceGM[] families = { TypeDeviceGM.GMV2Mag, TypeDeviceGM.GMV2Grand, TypeDeviceGM.GMV2_PU };
            // Index of the log grid for each family in the same order: GMV2Mag uses grid 9,
            // GMV2Grand grid 12 and GMV2_PU grid 6.
            int[] logs = { 9, 12, 6 };
            for (int index = 0; index < families.Length; index++)
            {
                using (FormMain form = FormMainTests.NewWindow(families[index]))
                {
                    // Короткий ответ 0x86 начинает чтение журнала; события 1 (ШС 12) и 11 (ШС 2) - разные записи
                    form.LoadDataFile(WriteDataFile(families[index].ToString(), Reply(0x86), LogRecord(1, 1, 12, m_Time1), LogRecord(1, 11, 2, m_Time1)));

                    Assert.Equal(3, form.m_ListDataGrid[logs[index]].RowCount);
                    FormMainTests.AssertNoError();
                }
            }
        }

        [Fact]
        public void PuFileShowsIdentificationConfigurationAndLog()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMV2_PU))
            {
                File.Delete(CError.PathKonfigFile);
                // ГМ-ПУ, подтип 14 - БУПУ; заголовок конфигурации: 7 - БУПУ+РИП с модулем на 4 реле
                string strPath = WriteDataFile("GMV2_PU",
                    Reply(0x9F, 0x01, 14, 5, 2, 3, 4),
                    Config(0x28, 0, 0, 0, 2, 7, 1),
                    LogRecord(2, 5, 3, m_Time1),
                    LogRecord(32, 7, 12, m_Time2));

                form.LoadDataFile(strPath);

                Assert.Equal(DescriptionTypDevice.NameDevice[(int)NumberDeviceDescription.eGMPU], form.m_StatusStrip.Items[5].Text);
                Assert.Equal(DescriptionTypDevice.NameTypeDevicePU[2], form.m_ListDataGrid[1].Rows[1].Cells[0].Value);
                Assert.Equal("PM4", form.m_ListDataGrid[2].Rows[0].Cells[0].Value);
                // With 0x01 identification and subtype 14, the PU counts come out as 6, 8, 7, 1,
                // 6, 0 and 0.
                Assert.Equal(new List<int> { 6, 8, 7, 1, 6, 0, 0 }, form.m_InfoCountData);
                DataGridView log = form.m_ListDataGrid[6];
                Assert.Equal(3, log.RowCount);
                AssertLogTime(log.Rows[0], 0, m_Time2);
                Assert.Equal("Событие 7 12", log.Rows[0].Cells[2].Value);
                // In the PU log, column 3 holds the device byte as an int (0 for device 32, 2 for
                // device 2) instead of a zone name.
                Assert.Equal(0, log.Rows[0].Cells[3].Value);
                AssertLogTime(log.Rows[1], 0, m_Time1);
                Assert.Equal("Событие 503", log.Rows[1].Cells[2].Value);
                Assert.Equal(2, log.Rows[1].Cells[3].Value);
                Assert.Equal("Событие 5", log.Rows[1].Cells[4].Value);
                Assert.False(File.Exists(CError.PathKonfigFile));
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void MagFileShowsIdentificationConfigurationAndLog()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMV2Mag))
            {
                // ГМ3 с программой главного магистра; блок 130 внешней линии - БУПУ+РИП
                string strPath = WriteDataFile("GMV2Mag",
                    Reply(0x9F, 0x02, 0, 5, 1, 3, 4),
                    Config(0x28, 0, 0, 0, 10, 0, 0),
                    Config(130, 1),
                    // ключ 1: сирена 5 минут; ШС 1..8 - 0 (все), ШС 9, 24, 25
                    Config(0x2A, 2, 0, 0, 0, 0x00, 0x01, 0x80, 0x01),
                    LogRecord(2, 5, 3, m_Time1),
                    LogRecord(0, 7, 12, m_Time2));

                form.LoadDataFile(strPath);

                Assert.Equal(DescriptionTypDevice.NameDevice[(int)NumberDeviceDescription.eGM3], form.m_StatusStrip.Items[5].Text);
                // The second identification byte 0x02 selects the GM3 name, and these are the
                // counts the Mag layout derives from that frame and the header.
                Assert.Equal(new List<int> { 0, 3, 0, 0, 14, 0, 0, 0, 0 }, form.m_InfoCountData);
                Assert.Equal("БУПУ+РИП", form.m_ListDataGrid[0].Rows[1].Cells[0].Value);
                // Модель ключа - та же строка тактики и те же ШС 9..30, что в гриде
                DataGridView gridKey = form.m_ListDataGrid[4];
                ParameterKey key = form.m_ReadData.GetTypeKeyForDevice(0).Get(0);
                Assert.Equal(TypeKeyDevice.m_Siren_5m, key.Key);
                Assert.Equal(true, gridKey.Rows[4].Cells[0].Value);
                Assert.Equal(4, key.nIndex);
                Assert.Equal(form.m_ReadData.GetTypeKeyTextReduction(0), gridKey.Rows[0].Cells[0].Value);
                Assert.NotEqual(form.m_ReadData.GetTypeKeyTextReduction(1), gridKey.Rows[0].Cells[0].Value);
                // Key bytes 0x00, 0x01, 0x80 and 0x01 set zones 9, 9 + 8 + 7 = 24 and 25, which
                // are indexes 8, 23 and 24. Grid rows are offset by State.usOffsetForShKeyMAG.
                for (int i = 8; i < 30; i++)
                {
                    bool bZone = i == 8 || i == 23 || i == 24;
                    Assert.Equal(bZone, gridKey.Rows[State.usOffsetForShKeyMAG + i].Cells[0].Value);
                    Assert.Equal(bZone ? 1 : 0, key.CheckZone[i]);
                }
                DataGridView log = form.m_ListDataGrid[9];
                Assert.Equal(3, log.RowCount);
                // Mag logs put a number in column 0 (2 for the newer row, 1 for the older) and
                // move the date and time one column to the right.
                Assert.Equal(2, log.Rows[0].Cells[0].Value);
                AssertLogTime(log.Rows[0], 1, m_Time2);
                Assert.Equal("Событие 7 12МГ", log.Rows[0].Cells[3].Value);
                Assert.Equal(1, log.Rows[1].Cells[0].Value);
                AssertLogTime(log.Rows[1], 1, m_Time1);
                Assert.Equal("Событие 5 0203", log.Rows[1].Cells[3].Value);
                Assert.Equal("Событие 5", log.Rows[1].Cells[4].Value);
                Assert.Equal((byte)3, log.Rows[1].Cells[6].Value);
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void Grand125FileShowsItsLogRecordInTheLogTab()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GM125))
            {
                // Кадр 125: байты 4 и 5 - длина данных, за ними сумма (GetCrc125) и 0x2E
                byte[] byLog = LogRecord(1, 5, 3, m_Time1);
                // For the 125 frame the two bytes are 11 and 0x86, so the length is 6 + 11 + 134 +
                // 5 = 156. The first 16 bytes of the log frame (all but its checksum) are copied
                // to the front.
                byte[] frame = new byte[6 + byLog[4] + byLog[5] + 5];
                Array.Copy(byLog, frame, 16);
                frame[frame.Length - 1] = 0x2E;
                // GetCrc125 gets the index just before the closing 0x2E; the frame is passed by
                // ref.
                form.m_ReadData.GetCrc125(ref frame, frame.Length - 2);
                string strPath = WriteDataFile("GM125", frame);

                form.LoadDataFile(strPath);

                Assert.Equal(30, form.m_ListDataGrid[0].RowCount);
                DataGridView log = form.m_ListDataGrid[7];
                Assert.Equal("Журнал", log.Parent.Text);
                Assert.Equal(2, log.RowCount);
                AssertLogTime(log.Rows[0], 0, m_Time1);
                Assert.Equal("Событие 5 03", log.Rows[0].Cells[2].Value);
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void PostFileShowsTheDeviceAndItsLog()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMPOST))
            {
                string strPath = WriteDataFile("GMPOST", Reply(0x9F, 0x00, 8, 5, 2, 3, 4), LogRecord(0, 5, 3, m_Time1));

                form.LoadDataFile(strPath);

                // GMPOST shows the device name in status item 0 rather than item 5, with the zone
                // count 8 from the identification appended.
                Assert.Equal(DescriptionTypDevice.NameDevice[(int)NumberDeviceDescription.eGMSH] + "8", form.m_StatusStrip.Items[0].Text);
                DataGridView log = form.m_ListDataGrid[0];
                Assert.Equal(2, log.RowCount);
                AssertLogTime(log.Rows[0], 0, m_Time1);
                Assert.Equal("Событие 5 03", log.Rows[0].Cells[2].Value);
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void LogFileIdentificationNamesTheDeviceSetsTheLogColumnsAndItsLogShows()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMLog))
            {
                string strPath = WriteDataFile("GMLog", Reply(0x9F, 0x10, 0, 5, 2, 3, 4), LogRecord(1, 5, 3, m_Time1));

                form.LoadDataFile(strPath);

                Assert.Equal(DescriptionTypDevice.NameDevice[(int)NumberDeviceDescription.e125], form.m_StatusStrip.Items[5].Text);
                // The 0x10 identification selects the 125 name, hides grid 12 and leaves ten log
                // columns, of which only the ones marked true are shown.
                Assert.False(form.m_ListDataGrid[12].Visible);
                // Дата, время, событие, ШС и два последних столбца
                Assert.Equal(new[] { true, true, false, true, true, false, false, false, true, true }, form.m_ListDataGrid[0].Columns.Cast<DataGridViewColumn>().Select(column => column.Visible).ToArray());
                Assert.Equal("Событие", form.m_ListDataGrid[0].Columns[3].HeaderText);
                DataGridView log = form.m_ListDataGrid[0];
                Assert.Equal(2, log.RowCount);
                AssertLogTime(log.Rows[0], 0, m_Time1);
                Assert.Equal("Событие 5 03", log.Rows[0].Cells[2].Value);
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void DeveloperSettingsWriteTheConfigurationDumpAndTheProtocol()
        {
            string strSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DevSettings.ini");
            // The developer settings are a copy of Configurator.ini with the Version value
            // prefixed by "Dev" and SaveKonfig switched on, so loading writes the configuration
            // dump and the debug protocol.
            File.WriteAllText(strSettings, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurator.ini"))
                .Replace("Version=", "Version=Dev").Replace("SaveKonfig=false", "SaveKonfig=true"));
            File.Delete(CError.PathErrorFile);
            File.Delete(CError.PathKonfigFile);
            File.Delete(CError.PathDebugeProtocolFile);
            // PathSettings is static, so this window and any later one use DevSettings.ini until a
            // normal window is created again at the end.
            FormMain.PathSettings = strSettings;
            using (FormMain form = new FormMain(TypeDeviceGM.GMV2_PU))
            {
                byte[] byConfig = Config(0x28, 0, 0, 0, 2, 7, 1);
                string strPath = WriteDataFile("GMV2_PU", Reply(0x9F, 0x01, 14, 5, 2, 3, 4), byConfig, Reply(0x81, 0), LogRecord(2, 5, 3, m_Time1));

                form.LoadDataFile(strPath);

                // The dump ends with the configuration frame as decimal bytes separated by spaces,
                // followed by a trailing space and a newline.
                Assert.EndsWith(string.Join(" ", byConfig) + " " + Environment.NewLine, File.ReadAllText(CError.PathKonfigFile));
                string[] strDebug = File.ReadAllLines(CError.PathDebugeProtocolFile);
                Assert.Equal(2, strDebug.Length);
                // Two protocol lines are expected, one ending " 0 Error " and one ending " 1", for
                // the frames loaded from this file.
                Assert.EndsWith(" 0 Error ", strDebug[0]);
                Assert.EndsWith(" 1", strDebug[1]);
                FormMainTests.AssertNoError();
            }
            // Настройки программы статические: окно на обычных настройках возвращает режим пользователя
            FormMainTests.NewWindow(TypeDeviceGM.GMV2_PU).Dispose();
        }
    }
}
