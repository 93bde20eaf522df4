/*
 * Round-trips configurator settings through files. Each test builds a FormMain for one device
 * family and writes values straight into its grid cells or editing controls. It saves with
 * SaveConfig or SaveSMS and reads the file back with OpenConfig or OpenSMS in a second window.
 * SaveAndOpen drives the common path, NewWindow clears the test settings file before every window,
 * and Text flattens cell objects to strings so AssertSameGrid can compare grids. Results are
 * checked in grid cells and in the m_ReadData model behind them, with FormMainTests.AssertNoError
 * after saves and reads, and temporary files are removed in finally blocks.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Base;
using Configurator;
using HSEditControl;
using PassportEditControl;
using TelefonEditControl;
using Xunit;

namespace Tests.ConfiguratorTests
{
    public class ConfigFileTests
    {
        /// <summary>
        /// Окно на свежей копии файла настроек (версия программы - из Configurator.ini)
        /// </summary>
        private static FormMain NewWindow(TypeDeviceGM typeDevice)
        {
            // The settings file lives in the base directory and is shared by every window, so it
            // is deleted before each one; otherwise values left by an earlier test could leak into
            // the next window.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestSettings.ini"));
            return FormMainTests.NewWindow(typeDevice);
        }

        /// <summary>
        /// Reduces a cell value to a comparable string: Passport and Telefon give their Number, HS
        /// joins Number, Number1 and Number29, and anything else goes through Convert.ToString,
        /// which returns an empty string for null. For example, an HS with only Number1 = "true"
        /// yields "true", because concatenating null parts adds nothing.
        /// </summary>
        private static string Text(object value)
        {
            if (value is Passport) return ((Passport)value).Number;
            if (value is Telefon) return ((Telefon)value).Number;
            if (value is HS) return ((HS)value).Number + ((HS)value).Number1 + ((HS)value).Number29;
            return Convert.ToString(value);
        }

        /// <summary>
        /// Ячейки grid, заданные в окне (не пустые), те же в gridRead
        /// </summary>
        private static void AssertSameGrid(DataGridView grid, DataGridView gridRead, string strName)
        {
            // Row counts must match exactly, but the column loop takes its bound from the source
            // grid only.
            Assert.Equal(grid.RowCount, gridRead.RowCount);
            for (int row = 0; row < grid.RowCount; row++)
            {
                for (int column = 0; column < grid.ColumnCount; column++)
                {
                    string str = Text(grid.Rows[row].Cells[column].Value);
                    // Only cells that hold something in the edited window are compared, so
                    // defaults the reader fills into empty cells (such as "30" for the zone count)
                    // do not count as differences.
                    if (str.Length > 0)
                    {
                        Assert.True(str == Text(gridRead.Rows[row].Cells[column].Value), strName + " [" + row + "," + column + "]: " + str + " / " + Text(gridRead.Rows[row].Cells[column].Value));
                    }
                }
            }
        }

        /// <summary>
        /// Конфигурация, измененная в ячейках окна (edit), сохраненная и открытая в новом окне, дает те же гриды
        /// </summary>
        private static FormMain SaveAndOpen(TypeDeviceGM typeDevice, Action<FormMain> edit)
        {
            // GetTempFileName creates an empty file that SaveConfig overwrites; the finally block
            // deletes it even when an assertion fails.
            string strPath = Path.GetTempFileName();
            try
            {
                using (FormMain form = NewWindow(typeDevice))
                {
                    edit(form);
                    // The no-error check runs right after the save, so a failure while writing is
                    // reported before reading starts.
                    form.SaveConfig(strPath);
                    FormMainTests.AssertNoError();
                    // The reading window is not inside the using block because it is returned to
                    // the caller, who disposes it; only the editing window is disposed here.
                    FormMain formRead = NewWindow(typeDevice);
                    formRead.OpenConfig(strPath);
                    // Grids are matched by their position in m_ListDataGrid, so both windows must
                    // be built for the same device family to get the same grid list.
                    for (int index = 0; index < form.m_ListDataGrid.Count; index++)
                    {
                        AssertSameGrid(form.m_ListDataGrid[index], formRead.m_ListDataGrid[index], typeDevice + " grid " + index);
                    }
                    FormMainTests.AssertNoError();
                    return formRead;
                }
            }
            finally
            {
                File.Delete(strPath);
            }
        }

        /// <summary>
        /// Assigns Value directly and bypasses the cell editing control, so the window reacts only
        /// through its value-changed handling. EditPendingAtSaveIsSaved covers the path through the
        /// editing control.
        /// </summary>
        private static void Set(FormMain form, int nGrid, int nRow, int nColumn, object value)
        {
            form.m_ListDataGrid[nGrid].Rows[nRow].Cells[nColumn].Value = value;
        }

        [Fact]
        public void GrandConfigurationEditedInTheWindowComesBack()
        {
            using (FormMain form = SaveAndOpen(TypeDeviceGM.GMV3Grand, delegate(FormMain edit)
            {
                // Grid 0, row 0 holds the device header: zone count, module and zone parameter,
                // written as strings.
                Set(edit, 0, 0, 0, "12");
                Set(edit, 0, 0, 1, "PM8");
                Set(edit, 0, 0, 2, "21");
                Set(edit, 1, 3, 0, "Блок Реле");
                Set(edit, 2, 2, 4, true);
                Set(edit, 2, 18, 4, true);
                Set(edit, 4, 6, 12, true);
                Set(edit, 4, 9, 12, "40");
                Set(edit, 5, 3, 1, true);
                Set(edit, 13, 4, 0, "Склад");
                Set(edit, 1, 5, 0, "Порт Доступа");
                Set(edit, 1, 6, 0, "Блок клавиатуры");
                // These checks run inside the edit delegate before saving, so they show that cell
                // edits alone update column visibility and the m_ReadData relay model (relay 1 of
                // device 3 becomes technological with a delay of 40).
                Assert.True(edit.m_ListDataGrid[7].Columns[0].Visible);
                Assert.True(edit.m_ListDataGrid[9].Columns[1].Visible);
                Assert.Equal(false, edit.m_ListDataGrid[2].Rows[1].Cells[4].Value);
                Assert.Equal(TypeRelayDevice.m_Technological, edit.m_ReadData.GetTypeRelayForDevice(3).Get(1).Relay);
                Assert.Equal(40u, edit.m_ReadData.GetTypeRelayForDevice(3).Get(1).uDelay);
            }))
            {
                Assert.Equal(TypeShDevice.m_Firefighter, form.m_ReadData.GetTypeSH(4));
                Assert.Equal(TypeBreakBeep.m_Yes, form.m_ReadData.GetTypeBeep(4));
                Assert.Equal(TypeKeyDevice.m_Siren_5m, form.m_ReadData.GetTypeKey(1));
                Assert.Equal(TypeRelayDevice.m_Technological, form.m_ReadData.GetTypeRelayForDevice(3).Get(1).Relay);
                // After reading, the relay column header is rebuilt from block and relay numbers,
                // and columns up to 18 are shown while column 19 is hidden, matching the blocks
                // set in grid 1.
                Assert.Equal("Блок4\nРеле13", form.m_ListDataGrid[4].Columns[12].HeaderText);
                Assert.True(form.m_ListDataGrid[4].Columns[18].Visible);
                Assert.False(form.m_ListDataGrid[4].Columns[19].Visible);
            }
            // Пустые число ШС, номер и параметр ШС пишутся, как читаются пустыми: 30, 00 и 0
            using (FormMain form = SaveAndOpen(TypeDeviceGM.GMV2Grand, delegate(FormMain edit)
            {
                // Clearing these three cells exercises the writer's handling of empty values; the
                // reading window then shows the defaults listed in the comment above.
                Set(edit, 0, 0, 0, "");
                Set(edit, 0, 0, 2, "");
                Set(edit, 2, 19, 5, "");
            }))
            {
                Assert.Equal("30", form.m_ListDataGrid[0].Rows[0].Cells[0].Value);
                Assert.Equal("00", form.m_ListDataGrid[0].Rows[0].Cells[2].Value);
                Assert.Equal("0", form.m_ListDataGrid[2].Rows[19].Cells[5].Value);
            }
        }

        [Fact]
        public void ApcConfigurationEditedInTheWindowComesBack()
        {
            // The Apc layout keeps zone type and delay in grid 0 columns 10 and 20, and a key as a
            // Passport object in grid 4.
            using (FormMain form = SaveAndOpen(TypeDeviceGM.GMApc, delegate(FormMain edit)
            {
                Set(edit, 0, 0, 10, "Пожарный");
                Set(edit, 0, 3, 10, true);
                Set(edit, 0, 10, 20, "120");
                Set(edit, 1, 15, 2, true);
                Set(edit, 3, 0, 1, "Ключ 3");
                // The Passport number is written with its bytes in the same dash-separated form
                // that Text compares, so AssertSameGrid checks it as a string.
                Set(edit, 4, 2, 23, new Passport("0A-05-04-03-02-01"));
            }))
            {
                Assert.Equal("Пожарный", form.m_ListDataGrid[0].Rows[0].Cells[10].Value);
            }
        }

        [Fact]
        public void Configuration125EditedInTheWindowComesBack()
        {
            using (FormMain form = SaveAndOpen(TypeDeviceGM.GM125, delegate(FormMain edit)
            {
                Set(edit, 0, 1, 0, "Блок Контролера");
                Set(edit, 1, 7, 1, "Дымовой");
                Set(edit, 5, 2, 3, true);
                Set(edit, 5, 9, 3, true);
                Set(edit, 6, 4, 5, true);
                Set(edit, 6, 10, 5, true);
            }))
            {
                // After reading, the input line of device 1 and the relay and key types set by the
                // checkbox cells must be recovered in the model, not only in the grid.
                Assert.Equal(TypeDeviceInputLineGM125.eAPS, form.m_ReadData.GetTypeDeviceInputLine125(1));
                Assert.Equal(TypeRelayDevice.m_Protective, form.m_ReadData.GetTypeRelay(3));
                Assert.Equal(TypeKeyDevice.m_Siren_Const, form.m_ReadData.GetTypeKey(5));
                Assert.Equal(true, form.m_ListDataGrid[6].Rows[10].Cells[5].Value);
            }
        }

        [Fact]
        public void PuConfigurationEditedInTheWindowComesBack()
        {
            // For the PU family a key in grid 3 and an automatic dial-out block in grid 1 are set
            // together, so the reader has to restore both the key and the SMS line names.
            using (FormMain form = SaveAndOpen(TypeDeviceGM.GMV2_PU, delegate(FormMain edit)
            {
                Set(edit, 0, 0, 0, "5");
                Set(edit, 1, 2, 0, "Блок Реле");
                Set(edit, 4, 3, 4, true);
                Set(edit, 4, 8, 4, "7");
                Set(edit, 4, 11, 0, true);
                Set(edit, 5, 2, 1, true);
                Set(edit, 3, 1, 0, new Passport("01-02-03-04-05-06"));
                // С блоком автодозвона пишутся имена линий для SMS; имя линии 1 не задано - пишется имя по умолчанию
                Set(edit, 1, 3, 0, "Блок Автодозвона");
                Set(edit, 8, 3, 0, null);
                Assert.Equal(TypeRelayDevice.m_Fire, edit.m_ReadData.GetTypeRelayForDevice(2).Get(1).Relay);
            }))
            {
                Assert.Equal(TypeDeviceInputLineGMPU.eBUPURIP, form.m_ReadData.GetTypeDeviceInputLinePU(1));
                Assert.Equal(TypeRelayDevice.m_Fire, form.m_ReadData.GetTypeRelayForDevice(2).Get(1).Relay);
                Assert.Equal(TypeKeyDevice.m_Siren_Const, form.m_ReadData.GetTypeKey(1));
                // The header shows relay 5 of block 2, so the relay numbering follows the blocks
                // chosen in grid 1.
                Assert.Equal("Блок2\nРеле5", form.m_ListDataGrid[4].Columns[4].HeaderText);
                Assert.Equal("01", form.m_ListDataGrid[8].Rows[3].Cells[0].Value);
            }
        }

        [Fact]
        public void MagConfigurationEditedInTheWindowComesBack()
        {
            using (FormMain form = SaveAndOpen(TypeDeviceGM.GMV2Mag, delegate(FormMain edit)
            {
                Set(edit, 0, 2, 0, "Блок Реле");
                Set(edit, 1, 1, 0, "Блок Ключей");
                // Первая правка после смены блоков - реле внешней линии: номер считается после реле внутренней
                Set(edit, 1, 0, 0, "Блок Реле");
                // The external-line header is checked inside the edit delegate, so the numbering
                // must already be updated from the block changes before any further edit.
                Assert.Equal("Блок1\nРеле12\nВнеш", edit.m_ListDataGrid[3].Columns[11].HeaderText);
                Set(edit, 3, 5, 11, true);
                Set(edit, 2, 3, 6, true);
                Set(edit, 2, 6, 6, true);
                Set(edit, 3, 4, 4, true);
                Set(edit, 3, 10, 4, "20");
                Set(edit, 3, 12, 0, false);
                Set(edit, 4, 3, 1, true);
                Set(edit, 4, 20, 6, false);
                Set(edit, 5, 0, 2, new Passport("0A-0B-0C-0D-0E-0F"));
                // Реле больше, чем столбцов грида (35): 3 + 5 x 8
                for (int nRow = 3; nRow < 7; nRow++)
                {
                    // Four more relay blocks are added in rows 3 to 6, giving five in total. By
                    // the inline count that is 3 + 5 × 8 = 43 relays, more than the 35 grid
                    // columns, so relays such as device 32 exist only in the model.
                    Set(edit, 0, nRow, 0, "Блок Реле");
                }
            }))
            {
                Assert.Equal(TypeBreakBeep.m_No, form.m_ReadData.GetTypeBeep(6));
                Assert.Equal(TypeBLK.m_Yes, form.m_ReadData.GetTypeBLK(6));
                Assert.Equal(TypeRelayDevice.m_Fire, form.m_ReadData.GetTypeRelayForDevice(2).Get(1).Relay);
                Assert.Equal(20u, form.m_ReadData.GetTypeRelayForDevice(2).Get(1).uDelay);
                // CheckZone entries of 0 show that relays and keys beyond the grid columns come
                // back with zones unchecked, while relay 0 of device 32 still holds its
                // technological type.
                Assert.Equal(0, form.m_ReadData.GetTypeRelayForDevice(0).Get(0).CheckZone[0]);
                Assert.Equal(0, form.m_ReadData.GetTypeKeyForDevice(33).Get(2).CheckZone[3]);
                Assert.Equal(TypeRelayDevice.m_Technological, form.m_ReadData.GetTypeRelayForDevice(32).Get(0).Relay);
                Assert.Equal("Блок2\nКлюч7\nВнеш", form.m_ListDataGrid[4].Columns[6].HeaderText);
            }
        }

        [Fact]
        public void EditPendingAtSaveIsSaved()
        {
            string strPath = Path.GetTempFileName();
            try
            {
                using (FormMain form = NewWindow(TypeDeviceGM.GMApc))
                {
                    // The form must be shown and the tab selected for DataGridView to create
                    // editing controls; BeginEdit depends on the cell being current on a visible
                    // grid.
                    form.Show();
                    DataGridView grid = form.m_ListDataGrid[3];
                    form.m_TabControl.SelectedTab = (TabPage)grid.Parent;
                    grid.CurrentCell = grid.Rows[0].Cells[1];
                    grid.BeginEdit(false);
                    // The typed text is left uncommitted; SaveConfig itself has to push the
                    // pending edit into the cell, or "Склад" would be missing after reading.
                    grid.EditingControl.Text = "Склад";
                    grid = form.m_ListDataGrid[1];
                    form.m_TabControl.SelectedTab = (TabPage)grid.Parent;
                    grid.CurrentCell = grid.Rows[15].Cells[2];
                    grid.BeginEdit(false);
                    ((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = true;
                    grid.NotifyCurrentCellDirty(true);
                    form.SaveConfig(strPath);
                    // The SMS grid sits one container deeper than the configuration grids, so its
                    // tab page is found through Parent.Parent.
                    form.m_TabControl.SelectedTab = (TabPage)form.m_DataGridSMS.Parent.Parent;
                    form.m_DataGridSMS.CurrentCell = form.m_DataGridSMS.Rows[1].Cells[1];
                    form.m_DataGridSMS.BeginEdit(false);
                    form.m_DataGridSMS.EditingControl.Text = "Охрана";
                    // The SMS file is saved while the "Охрана" edit is still pending, and it is
                    // checked in a fresh window later.
                    form.SaveSMS(strPath + ".sms");
                }
                using (FormMain form = NewWindow(TypeDeviceGM.GMApc))
                {
                    form.OpenConfig(strPath);
                    form.OpenSMS(strPath + ".sms");
                    Assert.Equal("Склад", form.m_ListDataGrid[3].Rows[0].Cells[1].Value);
                    Assert.Equal(true, form.m_ListDataGrid[1].Rows[15].Cells[2].Value);
                    Assert.Equal("Охрана", form.m_DataGridSMS.Rows[1].Cells[1].Value);
                }
            }
            finally
            {
                File.Delete(strPath);
                File.Delete(strPath + ".sms");
            }
        }

        [Fact]
        public void SecondFileOpenedShowsItsOwnKeysPhonesAndLoops()
        {
            string strPath = Path.GetTempFileName();
            try
            {
                using (FormMain form = NewWindow(TypeDeviceGM.GMV2Grand))
                using (FormMain formRead = NewWindow(TypeDeviceGM.GMV2Grand))
                {
                    // The same reading window opens the file twice; the second open must replace
                    // what the first one loaded rather than merge with it.
                    Set(form, 6, 0, 0, new Passport("01-02-03-04-05-06"));
                    Set(form, 6, 1, 0, new Passport("0A-0B-0C-0D-0E-0F"));
                    Set(form, 1, 2, 0, "Блок Автодозвона");
                    Set(form, 10, 0, 0, new Telefon("89001234567"));
                    form.SaveConfig(strPath);
                    formRead.OpenConfig(strPath);
                    Set(form, 6, 0, 0, new Passport("11-12-13-14-15-16"));
                    // Key row 1 is cleared before the second save, so after the second read
                    // formRead must show an empty key instead of the value from the first read.
                    Set(form, 6, 1, 0, null);
                    Set(form, 10, 0, 0, new Telefon("89007654321"));
                    form.SaveConfig(strPath);
                    formRead.OpenConfig(strPath);
                    Assert.Equal("11-12-13-14-15-16", Text(formRead.m_ListDataGrid[6].Rows[0].Cells[0].Value));
                    Assert.Equal(string.Empty, Text(formRead.m_ListDataGrid[6].Rows[1].Cells[0].Value));
                    // The phone is compared through Text because Telefon cells hold objects, and
                    // equality of the objects is not what is tested.
                    Assert.Equal(Text(form.m_ListDataGrid[10].Rows[0].Cells[0].Value), Text(formRead.m_ListDataGrid[10].Rows[0].Cells[0].Value));
                }
                using (FormMain form = NewWindow(TypeDeviceGM.GMApcV2))
                {
                    HS hs = new HS();
                    hs.Number1 = "true";
                    form.m_DataGridSMS.Rows[0].Cells[3].Value = hs;
                    form.SaveSMS(strPath);
                    // After saving, row 0 is reset and row 3 is given the saved HS. Opening the
                    // SMS file must restore row 0 and overwrite row 3, so the values come from the
                    // file and not from the window.
                    form.m_DataGridSMS.Rows[0].Cells[3].Value = new HS();
                    form.m_DataGridSMS.Rows[3].Cells[3].Value = hs;
                    form.OpenSMS(strPath);
                    Assert.Equal("true", ((HS)form.m_DataGridSMS.Rows[0].Cells[3].Value).Number1);
                    Assert.NotEqual("true", ((HS)form.m_DataGridSMS.Rows[3].Cells[3].Value).Number1);
                    FormMainTests.AssertNoError();
                }
            }
            finally
            {
                File.Delete(strPath);
            }
        }

        [Fact]
        public void SmsSettingsSavedComeBack()
        {
            string strPath = Path.GetTempFileName();
            try
            {
                using (FormMain form = NewWindow(TypeDeviceGM.GMApcV2))
                using (FormMain formRead = NewWindow(TypeDeviceGM.GMApcV2))
                {
                    form.m_DataGridSMS.Rows[2].Cells[0].Value = new Telefon("89001234567");
                    form.m_DataGridSMS.Rows[2].Cells[1].Value = "Охрана";
                    form.m_DataGridSMS.Rows[2].Cells[2].Value = true;
                    HS hs = new HS();
                    hs.Number1 = "true";
                    hs.Number29 = "true";
                    form.m_DataGridSMS.Rows[2].Cells[3].Value = hs;
                    form.m_DataGridSMS.Rows[5].Cells[7].Value = true;
                    // Besides the grid, the SMS file also carries the text limit field and the
                    // code-state strings set for indexes 4 and 98.
                    form.m_TextLimit.Text = "15";
                    form.m_CodeState.SetRGS("*11#", 4);
                    form.m_CodeState.SetRGSU("*21#", 98);
                    form.SaveSMS(strPath);
                    formRead.OpenSMS(strPath);
                    AssertSameGrid(form.m_DataGridSMS, formRead.m_DataGridSMS, "SMS");
                    // The HS cell shows a fixed summary text as its formatted value when any zones
                    // are set, not the zone list.
                    Assert.Equal("Шлейфы заданы...", formRead.m_DataGridSMS.Rows[2].Cells[3].FormattedValue);
                    Assert.Equal("15", formRead.m_TextLimit.Text);
                    Assert.Equal("*11#", formRead.m_CodeState.GetRgs(4));
                    Assert.Equal("*21#", formRead.m_CodeState.GetRgsU(98));
                    FormMainTests.AssertNoError();
                }
            }
            finally
            {
                File.Delete(strPath);
            }
        }

        /// <summary>
        /// Encoding.UTF8 writes a byte-order mark and keeps the Cyrillic names intact in the
        /// hand-made ini text.
        /// </summary>
        private static void WriteIni(string strPath, string strText)
        {
            File.WriteAllText(strPath, strText, Encoding.UTF8);
        }

        [Fact]
        public void ReadingFollowsTheFileVersionZoneCountAndDeviceNames()
        {
            string strPath = Path.GetTempFileName();
            try
            {
                // Файл Апц старой версии (до 1.1 редакции 14): 8 ШС, ключи по номерам
                WriteIni(strPath, "[Version]\nNumber=1.1.1.5\n[SH7]\nItem0=Пожарный\n[SH8]\nItem0=Пожарный\n[Group0]\nSH8=True\n");
                using (FormMain form = NewWindow(TypeDeviceGM.GMApc))
                {
                    // Reading an older file must not overwrite the program version held by
                    // CSettingProgramm; the value is captured before OpenConfig and compared after
                    // it.
                    string strVersion = CSettingProgramm.GetVersionProgramm();
                    form.OpenConfig(strPath);
                    // With the old 8-zone layout, [SH7] lands in column 7, while [SH8] and the
                    // group flag for SH8 are left at their empty and false defaults.
                    Assert.Equal("Пожарный", form.m_ListDataGrid[0].Rows[0].Cells[7].Value);
                    Assert.Equal(string.Empty, form.m_ListDataGrid[0].Rows[0].Cells[8].Value);
                    Assert.Equal(false, form.m_ListDataGrid[1].Rows[8].Cells[0].Value);
                    Assert.Equal(strVersion, CSettingProgramm.GetVersionProgramm());
                }
                // Версия без трех точек - как файл без версии
                WriteIni(strPath, "[Version]\nNumber=1.1\n[SH7]\nItem0=Пожарный\n");
                using (FormMain form = NewWindow(TypeDeviceGM.GMApc))
                {
                    form.OpenConfig(strPath);
                    Assert.Equal("Пожарный", form.m_ListDataGrid[0].Rows[0].Cells[7].Value);
                }

                // Файл ГМ старой версии: модуль реле - число; число ШС вне 0..30; неизвестное имя блока
                // Задержка реле 1 пуста; прочих задержек и уровней ШС в файле нет
                WriteIni(strPath, "[Version]\nNumber=1.0.3.2\n[ModificationDevice]\nParam0=45\nParam1=1\n[Devices]\nDevice1=Блок Реле\nDevice2=Блок Сирен\n[Relay0]\nParam2=\n");
                using (FormMain form = NewWindow(TypeDeviceGM.GMV2Grand))
                {
                    form.OpenConfig(strPath);
                    // Param0 = 45 lies outside 0..30 and reads back as "30", and Param1 = 1
                    // becomes module "PM4". The unknown block name is kept as text while its input
                    // line type is eNotUsed.
                    Assert.Equal("30", form.m_ListDataGrid[0].Rows[0].Cells[0].Value);
                    Assert.Equal("PM4", form.m_ListDataGrid[0].Rows[0].Cells[1].Value);
                    Assert.Equal("Блок Сирен", form.m_ListDataGrid[1].Rows[2].Cells[0].Value);
                    Assert.Equal(TypeDeviceInputLineGMV2.eNotUsed, form.m_ReadData.GetTypeDeviceInputLine(2));
                    Assert.Equal(TypeDeviceInputLineGMV2.eBUPURIPRM, form.m_ReadData.GetTypeDeviceInputLine(32));
                    // основной блок 3 + 4 реле модуля, блок реле 8
                    Assert.True(form.m_ListDataGrid[4].Columns[14].Visible);
                    Assert.False(form.m_ListDataGrid[4].Columns[15].Visible);
                    // The empty Relay0 Param2 and the absent delay and zone level values all read
                    // as "0".
                    Assert.Equal("0", form.m_ListDataGrid[4].Rows[9].Cells[0].Value);
                    Assert.Equal("0", form.m_ListDataGrid[4].Rows[10].Cells[1].Value);
                    Assert.Equal("0", form.m_ListDataGrid[2].Rows[19].Cells[0].Value);
                    FormMainTests.AssertNoError();
                }
                // The same file read as GMV3Grand gives zone count "0" and a count of 0 in
                // m_InfoCountData, unlike the "30" read for GMV2Grand.
                using (FormMain form = NewWindow(TypeDeviceGM.GMV3Grand))
                {
                    form.OpenConfig(strPath);
                    Assert.Equal("0", form.m_ListDataGrid[0].Rows[0].Cells[0].Value);
                    Assert.Equal(0, form.m_InfoCountData[0]);
                    FormMainTests.AssertNoError();
                }
            }
            finally
            {
                File.Delete(strPath);
            }
        }
    }
}
