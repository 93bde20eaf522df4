/*
 * Adds menu items that save and open the device configuration and the SMS settings as ini files,
 * and keeps the grids and the device model m_ReadData in step. Save and open point m_Config at the
 * chosen file and always restore PathSettings in finally. After a load, or after a change of
 * blocks, ShowModel refills the relay and key grids from the model. In the other direction,
 * OnConfigCellChanged sends each user edit to ChangeRelay, ChangeKey or ChangeDevice, which update
 * the model. m_bFillGrids is raised whenever code writes to cells, so those writes do not come
 * back as edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Base;
using HSEditControl;
using PassportEditControl;
using TelefonEditControl;

namespace Configurator
{
    /// <summary>
    /// Открытие и сохранение конфигурации (ini-файл) и настроек SMS; изменения ячеек передаются в модель Base
    /// </summary>
    public partial class FormMain
    {
        /// <summary>
        /// Ячейки заполняет программа: изменения не передаются в модель
        /// </summary>
        private bool m_bFillGrids;

        // Типы реле и ключей по строкам выбора 1.. гридов реле и ключей, как их показывают
        // UpdateStateRelay/UpdateStateKey (ГМ - чтение конфигурации, 125 - GetType*ForDataGrid)
        private static readonly TypeRelayDevice[] m_RelayGrand = { TypeRelayDevice.m_Not_used, TypeRelayDevice.m_Protective, TypeRelayDevice.m_ProtectiveAlarm,
            TypeRelayDevice.m_Firefighter, TypeRelayDevice.m_Attention, TypeRelayDevice.m_Technological, TypeRelayDevice.m_Fault };
        /// <summary>
        /// ChooseRow returns the selected row minus one, and that number indexes these arrays; for
        /// example, PU selection row 3 gives m_Fire. The array order must follow the row order of
        /// the grid.
        /// </summary>
        private static readonly TypeRelayDevice[] m_RelayPU = { TypeRelayDevice.m_Not_used, TypeRelayDevice.m_Attention, TypeRelayDevice.m_Fire,
            TypeRelayDevice.m_Start, TypeRelayDevice.m_Starting, TypeRelayDevice.m_Fault };
        private static readonly TypeRelayDevice[] m_RelayMag = { TypeRelayDevice.m_Not_used, TypeRelayDevice.m_Protective, TypeRelayDevice.m_ProtectiveAlarm,
            TypeRelayDevice.m_Fire, TypeRelayDevice.m_Technological, TypeRelayDevice.m_Attention, TypeRelayDevice.m_Start, TypeRelayDevice.m_Starting, TypeRelayDevice.m_Fault };
        private static readonly TypeRelayDevice[] m_Relay125 = { TypeRelayDevice.m_Not_used, TypeRelayDevice.m_Protective, TypeRelayDevice.m_ProtectiveAlarm,
            TypeRelayDevice.m_Firefighter, TypeRelayDevice.m_Fault };
        /// <summary>
        /// Like the relay arrays, selection row r stands for element r - 1; for example, Grand key
        /// row 4 gives m_Siren_Const.
        /// </summary>
        private static readonly TypeKeyDevice[] m_KeyGrand = { TypeKeyDevice.m_Not_used, TypeKeyDevice.m_LightAlarm, TypeKeyDevice.m_Siren_5m, TypeKeyDevice.m_Siren_Const,
            TypeKeyDevice.m_Exit_var1, TypeKeyDevice.m_Exit_var2, TypeKeyDevice.m_Voice_Messaging, TypeKeyDevice.m_Voice_Messaging_5m, TypeKeyDevice.m_Technological,
            TypeKeyDevice.m_Fire, TypeKeyDevice.m_Attention, TypeKeyDevice.m_Fault };
        private static readonly TypeKeyDevice[] m_KeyPU = { TypeKeyDevice.m_Not_used, TypeKeyDevice.m_Siren_Const, TypeKeyDevice.m_Siren_5m, TypeKeyDevice.m_Voice_Messaging,
            TypeKeyDevice.m_Voice_Messaging_5m, TypeKeyDevice.m_Attention, TypeKeyDevice.m_Fire, TypeKeyDevice.m_Start, TypeKeyDevice.m_Starting,
            TypeKeyDevice.m_AutomationOff, TypeKeyDevice.m_GoAway, TypeKeyDevice.m_NoCome, TypeKeyDevice.m_Exit_var1, TypeKeyDevice.m_Exit_var2, TypeKeyDevice.m_Fault };
        private static readonly TypeKeyDevice[] m_KeyMag = { TypeKeyDevice.m_Not_used, TypeKeyDevice.m_LightAlarm, TypeKeyDevice.m_Siren_Const, TypeKeyDevice.m_Siren_5m,
            TypeKeyDevice.m_Exit_var1, TypeKeyDevice.m_Exit_var2, TypeKeyDevice.m_Voice_Messaging, TypeKeyDevice.m_Voice_Messaging_5m, TypeKeyDevice.m_Technological,
            TypeKeyDevice.m_Attention, TypeKeyDevice.m_Fire, TypeKeyDevice.m_Start, TypeKeyDevice.m_Starting, TypeKeyDevice.m_AutomationOff, TypeKeyDevice.m_GoAway,
            TypeKeyDevice.m_Fault };
        private static readonly TypeKeyDevice[] m_Key125 = { TypeKeyDevice.m_Not_used, TypeKeyDevice.m_LightAlarm, TypeKeyDevice.m_Siren_5m, TypeKeyDevice.m_Siren_Const,
            TypeKeyDevice.m_Exit_var1, TypeKeyDevice.m_Exit_var2, TypeKeyDevice.m_Voice_Messaging, TypeKeyDevice.m_Voice_Messaging_5m, TypeKeyDevice.m_Fault };

        partial void InitConfigFile()
        {
            // GMPOST and GMLog get no configuration menu and no grid wiring.
            if (m_TypeDevice == TypeDeviceGM.GMPOST || m_TypeDevice == TypeDeviceGM.GMLog)
            {
                return;
            }
            AddMenuFile("Открыть конфигурацию…", false, OpenConfig);
            AddMenuFile("Сохранить конфигурацию…", true, SaveConfig);
            // The SMS items, and the code table sized to the number of device messages, exist only
            // when there is an SMS grid.
            if (m_DataGridSMS != null)
            {
                // Коды SMS - по одному на сообщение прибора
                m_CodeState = new CCoodeStateDevice(new DescriptionTypDevice().NameStateApc.Length);
                m_MenuFile.DropDownItems.Add(new ToolStripSeparator());
                AddMenuFile("Открыть настройки SMS…", false, OpenSMS);
                AddMenuFile("Сохранить настройки SMS…", true, SaveSMS);
            }
            // Without a model the menus still work, but cell edits are not passed on and ShowModel
            // is not run.
            if (m_ReadData == null)
            {
                return;
            }
            foreach (DataGridView grid in m_ListDataGrid)
            {
                // Mono не сообщает CurrentCellDirtyStateChanged для флажка, только CellContentClick
                grid.CurrentCellDirtyStateChanged += CommitCheckBox;
                grid.CellContentClick += CommitCheckBox;
                // CellValueChanged fires only after a commit; CommitCheckBox makes a check box
                // click reach it at once.
                grid.CellValueChanged += OnConfigCellChanged;
            }
            // ShowModel fills the grids that reading the configuration does not fill, here from
            // the model as it was at startup.
            ShowModel();
        }

        /// <summary>
        /// Флажок передает изменение сразу, не дожидаясь ухода из ячейки
        /// </summary>
        private static void CommitCheckBox(object sender, EventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            // Only check box cells are committed early; a text cell still commits when the user
            // leaves it.
            if (grid.CurrentCell is DataGridViewCheckBoxCell)
            {
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void AddMenuFile(string strText, bool bSave, Action<string> action)
        {
            m_MenuFile.DropDownItems.Add(strText, null, delegate
            {
                // One handler serves both kinds of dialog. The cast is needed because the two
                // branches of the conditional have different types.
                using (FileDialog dialog = bSave ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
                {
                    dialog.Filter = "Файлы настроек (*.ini)|*.ini|Все файлы (*.*)|*.*";
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    try
                    {
                        // An exception from the action is logged and the menu stays usable, but
                        // the grids or the file may be only partly written.
                        action(dialog.FileName);
                    }
                    catch (Exception exp)
                    {
                        CError.WriteErrorFile(exp, true);
                    }
                }
            });
        }

        /// <summary>
        /// Сохранить конфигурацию в файл; в [Version] файла - версия программы
        /// </summary>
        public void SaveConfig(string strPath)
        {
            // An edit still open in a cell's editor is committed first, so it reaches the model
            // before saving.
            EndEditGrids();
            // Часть значений (125) пишется, только если они заданы: файл пишется заново
            File.Delete(strPath);
            try
            {
                m_Config.PathIniFile(strPath);
                m_Config.SaveIniFileVersion(CSettingProgramm.GetVersionProgramm());
                // Ключи ШС Апц в файле - по версии программы, которая пишет файл
                m_Config.SetVersionProgram(CSettingProgramm.GetVersionProgramm());
                m_Config.SaveIniFileConfigDevice(m_ListDataGrid, m_TypeDevice, ref m_ReadData);
            }
            finally
            {
                // The settings path is restored even if saving throws, so later reads and writes
                // of the settings do not go to the chosen file.
                m_Config.PathIniFile(PathSettings);
            }
        }

        /// <summary>
        /// Открыть конфигурацию из файла. Версия файла выбирает формат при чтении; потом версия
        /// программы снова берется из файла настроек
        /// </summary>
        public void OpenConfig(string strPath)
        {
            // Cell values written while reading are kept from the model, because
            // OnConfigCellChanged returns early while the flag is set.
            m_bFillGrids = true;
            try
            {
                // Чтение добавляет к счетчикам блоков (клавиатуры, порты, блоки МАГ)
                for (int index = 0; index < m_InfoCountData.Count; index++)
                {
                    m_InfoCountData[index] = 0;
                }
                // The key, phone and loop cells are emptied before m_Config reads the file, so
                // afterwards they show only what the file contains.
                ClearKeysPhonesLoops(m_ListDataGrid);
                m_Config.PathIniFile(strPath);
                m_Config.ReadIniFileVersion();
                m_Config.ReadIniFileConfigDevice(m_ListDataGrid, m_TypeDevice, ref m_ReadData, ref m_InfoCountData);
            }
            finally
            {
                m_Config.PathIniFile(PathSettings);
                // The version is read again from the settings file, so the program's own version
                // applies after the file's version has chosen the format.
                m_Config.ReadIniFileVersion();
                m_bFillGrids = false;
            }
            // ShowModel runs only after m_bFillGrids has been reset; it raises and resets the flag
            // itself.
            if (m_ReadData != null)
            {
                ShowModel();
            }
        }

        public void SaveSMS(string strPath)
        {
            EndEditGrids();
            try
            {
                m_Config.PathIniFile(strPath);
                // m_CodeState is created only when an SMS grid exists, and this method is reached
                // only through the menu item added in that case.
                m_Config.SaveIniFileConfigSMS(m_DataGridSMS, m_CodeState, m_TextLimit, m_TypeDevice);
            }
            finally
            {
                m_Config.PathIniFile(PathSettings);
            }
        }

        public void OpenSMS(string strPath)
        {
            try
            {
                // Only the SMS grid is cleared here; ClearKeysPhonesLoops itself commits open
                // edits in every grid first.
                ClearKeysPhonesLoops(new List<DataGridView> { m_DataGridSMS });
                m_Config.PathIniFile(strPath);
                m_Config.ReadIniFileConfigSMS(m_DataGridSMS, ref m_CodeState, ref m_TextLimit);
            }
            finally
            {
                m_Config.PathIniFile(PathSettings);
            }
        }

        /// <summary>
        /// Незавершенная правка ячейки (флажок, текст без Enter) переходит в ячейку до сохранения или чтения
        /// </summary>
        private void EndEditGrids()
        {
            foreach (DataGridView grid in m_ListDataGrid)
            {
                // EndEdit commits the value in the current cell's editor, which raises
                // CellValueChanged if it changed.
                grid.EndEdit();
            }
            if (m_DataGridSMS != null)
            {
                m_DataGridSMS.EndEdit();
            }
        }

        /// <summary>
        /// Чтение оставляет ключ, телефон и шлейфы, которые уже есть в ячейке, если в файле их нет,
        /// и берет номер из прежнего: перед чтением они пусты, и показывается то, что в файле
        /// </summary>
        private void ClearKeysPhonesLoops(List<DataGridView> listGrid)
        {
            EndEditGrids();
            foreach (DataGridView grid in listGrid)
            {
                foreach (DataGridViewRow row in grid.Rows)
                {
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (cell is DataGridViewPassportCell || cell is DataGridViewTelefonCell)
                        {
                            // Passport and telephone cells become null and loop cells an empty HS;
                            // all other cells keep their values.
                            cell.Value = null;
                        }
                        else if (cell is DataGridViewHSCell)
                        {
                            cell.Value = new HS();
                        }
                    }
                }
            }
        }

        #region Модель в гридах
        private bool IsGrand()
        {
            return m_TypeDevice == TypeDeviceGM.GMV2Grand || m_TypeDevice == TypeDeviceGM.GMV3Grand;
        }

        private bool IsPU()
        {
            return m_TypeDevice == TypeDeviceGM.GMV2_PU || m_TypeDevice == TypeDeviceGM.GMV3_PU;
        }

        private bool IsMag()
        {
            return m_TypeDevice == TypeDeviceGM.GMV2Mag || m_TypeDevice == TypeDeviceGM.GMV3Mag;
        }

        /// <summary>
        /// Индексы гридов реле и ключей
        /// </summary>
        private int GridRelay()
        {
            // Grid indices: MAG has its relay grid at 3, GM125 at 5 and the other types at 4, with
            // the key grid always one after the relay grid. For example, Grand uses 4 and 5.
            return IsMag() ? 3 : (m_TypeDevice == TypeDeviceGM.GM125 ? 5 : 4);
        }

        private int GridKey()
        {
            return GridRelay() + 1;
        }

        /// <summary>
        /// Гриды, которые чтение конфигурации и значения по умолчанию не заполняют, показывают модель:
        /// выбор типа реле и ключей, зуммер и БЛК МАГ, настройки реле и ключей блоков МАГ
        /// </summary>
        private void ShowModel()
        {
            m_bFillGrids = true;
            try
            {
                DataGridView gridRelay = m_ListDataGrid[GridRelay()];
                DataGridView gridKey = m_ListDataGrid[GridKey()];
                if (m_TypeDevice == TypeDeviceGM.GM125)
                {
                    // For GM125 the model fills each column itself, and the method returns early,
                    // without setting the column headers.
                    for (int index = 0; index < gridRelay.ColumnCount; index++)
                    {
                        m_ReadData.GetTypeRelayForDataGrid(gridRelay, m_TypeDevice, index);
                    }
                    for (int index = 0; index < gridKey.ColumnCount; index++)
                    {
                        m_ReadData.GetTypeKeyForDataGrid(gridKey, m_TypeDevice, index);
                    }
                    return;
                }
                SetColumnsRelayKey(gridRelay, "Реле", true);
                SetColumnsRelayKey(gridKey, "Ключ", false);
                // Grand shows the short loop type names in row 0 of loop grid 2; the other types
                // mark the selection rows of the relay and key grids from the model.
                if (IsGrand())
                {
                    for (int index = 0; index < 30; index++)
                    {
                        m_ListDataGrid[2].Rows[0].Cells[index].Value = m_ReadData.GetTypeSHTextReduction(index);
                    }
                }
                else
                {
                    m_ReadData.UpdateStateRelay(gridRelay, m_TypeDevice);
                    m_ReadData.UpdateStateKey(gridKey, m_TypeDevice);
                }
                // Row 0 of each relay and key column shows the short name of the type chosen for
                // that column.
                for (int index = 0; index < gridRelay.ColumnCount; index++)
                {
                    gridRelay.Rows[0].Cells[index].Value = m_ReadData.GetTypeRelayTextReduction(index);
                }
                for (int index = 0; index < gridKey.ColumnCount; index++)
                {
                    gridKey.Rows[0].Cells[index].Value = m_ReadData.GetTypeKeyTextReduction(index);
                }
                if (IsMag())
                {
                    for (int index = 0; index < 30; index++)
                    {
                        m_ReadData.SetTypeBeepAndBlkToDatagrid(m_ListDataGrid[2], index);
                    }
                    // Сохраняются настройки реле и ключей блоков, а не грид; лишние для грида не показываются
                    List<int[]> listRelay = ColumnsRelayKey(true);
                    // Both limits are checked, because the model may list more relays than the
                    // grid has columns.
                    for (int index = 0; index < listRelay.Count && index < gridRelay.ColumnCount; index++)
                    {
                        ParameterRelay relay = m_ReadData.GetTypeRelayForDevice(listRelay[index][0]).Get(listRelay[index][1]);
                        gridRelay.Rows[10].Cells[index].Value = relay.uDelay.ToString();
                        gridRelay.Rows[11].Cells[index].Value = relay.uValue.ToString();
                        for (int indexZone = 0; indexZone < 30; indexZone++)
                        {
                            // The zone rows start at State.usOffsetForShReleayMAG, and any
                            // non-zero CheckZone byte is shown as checked.
                            gridRelay.Rows[State.usOffsetForShReleayMAG + indexZone].Cells[index].Value = relay.CheckZone[indexZone] != 0;
                        }
                    }
                    List<int[]> listKey = ColumnsRelayKey(false);
                    for (int index = 0; index < listKey.Count && index < gridKey.ColumnCount; index++)
                    {
                        ParameterKey key = m_ReadData.GetTypeKeyForDevice(listKey[index][0]).Get(listKey[index][1]);
                        for (int indexZone = 0; indexZone < 30; indexZone++)
                        {
                            gridKey.Rows[State.usOffsetForShKeyMAG + indexZone].Cells[index].Value = key.CheckZone[indexZone] != 0;
                        }
                    }
                }
            }
            finally
            {
                m_bFillGrids = false;
            }
        }

        /// <summary>
        /// Реле (ключи) блоков модели в порядке столбцов: номер блока в модели и номер реле в блоке.
        /// Порядок - как при чтении конфигурации: ГМ - основной блок (0) и линии 1..31, ПУ - линии 1..31,
        /// МАГ - основной блок (0), внутренняя линия 1..31 и внешняя (32..61)
        /// </summary>
        private List<int[]> ColumnsRelayKey(bool bRelay)
        {
            List<int[]> list = new List<int[]>();
            // PU starts at slot 1 because it has no main block. MAG runs to slot 61 to include the
            // external line, and the other types cover slots 0..31. For example, 3 relays in slot
            // 0 and 8 in slot 5 give {0,0},{0,1},{0,2},{5,0}..{5,7}.
            for (int nSlot = IsPU() ? 1 : 0; nSlot < (IsMag() ? 62 : 32); nSlot++)
            {
                int nCount = bRelay ? m_ReadData.GetTypeRelayForDevice(nSlot).Count() : m_ReadData.GetTypeKeyForDevice(nSlot).Count();
                for (int index = 0; index < nCount; index++)
                {
                    list.Add(new int[] { nSlot, index });
                }
            }
            return list;
        }

        /// <summary>
        /// Заголовки столбцов реле (ключей) в виде, который разбирают UpdateSetting*: "Блок{n}\nРеле{номер}",
        /// у МАГ с линией "\nВнут" или "\nВнеш" и без блока у основного блока; видимы столбцы реле блоков
        /// </summary>
        private void SetColumnsRelayKey(DataGridView grid, string strName, bool bRelay)
        {
            if (IsMag())
            {
                // Число реле и ключей внутренней линии, как его считают UpdateSetting*MAG при правке внутренней линии
                State.nCountRelayOut = 0;
                State.nCountKeyOut = 0;
                for (int nSlot = 0; nSlot < 32; nSlot++)
                {
                    TypeDeviceInputLineGMMAG type = m_ReadData.GetTypeDeviceInputOutLineMAG(nSlot);
                    // Each relay block in slots 0..31 adds 8 relays and each key block adds 8
                    // keys; two relay blocks give nCountRelayOut = 16.
                    State.nCountRelayOut += type == TypeDeviceInputLineGMMAG.eRelay ? 8 : 0;
                    State.nCountKeyOut += type == TypeDeviceInputLineGMMAG.eKey ? 8 : 0;
                }
            }
            List<int[]> list = ColumnsRelayKey(bRelay);
            for (int index = 0; index < grid.ColumnCount; index++)
            {
                // Columns beyond the list are hidden, so the visible columns always match the
                // relays or keys in the model.
                grid.Columns[index].Visible = index < list.Count;
                if (index >= list.Count)
                {
                    continue;
                }
                int nSlot = list[index][0];
                // The number runs on across blocks, not per block: column index 4 is strName
                // followed by 5, whatever block it belongs to.
                string strNumber = strName + (index + 1).ToString();
                if (IsGrand())
                {
                    // Grand numbers its blocks from 1 (slot 0 is block 1); PU uses the slot number
                    // as it is.
                    grid.Columns[index].HeaderText = "Блок" + (nSlot + 1).ToString() + "\n" + strNumber;
                }
                else if (IsPU())
                {
                    grid.Columns[index].HeaderText = "Блок" + nSlot.ToString() + "\n" + strNumber;
                }
                else if (nSlot == 0)
                {
                    // The MAG main block has no block part in its header, only the relay or key
                    // number.
                    grid.Columns[index].HeaderText = strNumber;
                }
                else if (nSlot < 32)
                {
                    // Реле внутренней линии МАГ v3 UpdateSettingRelayMAG ищет в блоке с номером без вычета 1
                    int nDevice = (bRelay && m_TypeDevice == TypeDeviceGM.GMV3Mag) ? nSlot : nSlot + 1;
                    grid.Columns[index].HeaderText = "Блок" + nDevice.ToString() + "\n" + strNumber + "\nВнут";
                }
                else
                {
                    // External slots 32..61 appear as blocks 1..30; for example, slot 32 becomes
                    // block 1.
                    grid.Columns[index].HeaderText = "Блок" + (nSlot - 31).ToString() + "\n" + strNumber + "\nВнеш";
                }
            }
        }
        #endregion

        #region Изменения ячеек
        private void OnConfigCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Programmatic fills are ignored, and so are header cells, whose row or column index
            // is -1.
            if (m_bFillGrids || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridView grid = (DataGridView)sender;
            int nGrid = m_ListDataGrid.IndexOf(grid);
            bool bDevices = false;
            // The flag stays raised while the change is handled, so values the handlers write,
            // such as ChooseRow clearing the other rows, do not come back here.
            m_bFillGrids = true;
            try
            {
                if (nGrid == GridRelay())
                {
                    ChangeRelay(grid, e.RowIndex, e.ColumnIndex);
                }
                else if (nGrid == GridKey())
                {
                    ChangeKey(grid, e.RowIndex, e.ColumnIndex);
                }
                else
                {
                    bDevices = ChangeDevice(nGrid, grid, e.RowIndex, e.ColumnIndex);
                }
            }
            finally
            {
                m_bFillGrids = false;
            }
            // ShowModel runs only after the flag is cleared; it rebuilds the relay and key columns
            // for the changed blocks.
            if (bDevices)
            {
                ShowModel();
            }
        }

        /// <summary>
        /// Строки выбора nFirst..nFirst+nCount-1: отмеченная строка снимает остальные, снять отметку
        /// нельзя. Результат - номер выбранной строки в группе или -1
        /// </summary>
        private static int ChooseRow(DataGridView grid, int nRow, int nColumn, int nFirst, int nCount)
        {
            // Unchecking the selected row is undone: the cell is set back to true. When this is
            // called from OnConfigCellChanged, that write is ignored because m_bFillGrids is
            // raised.
            if (!Convert.ToBoolean(grid.Rows[nRow].Cells[nColumn].Value))
            {
                grid.Rows[nRow].Cells[nColumn].Value = true;
                return -1;
            }
            for (int index = nFirst; index < nFirst + nCount; index++)
            {
                if (index != nRow)
                {
                    grid.Rows[index].Cells[nColumn].Value = false;
                }
            }
            // For example, with nFirst = 1 and nRow = 3, rows 1, 2 and 4 of the group are cleared
            // and the result is 2.
            return nRow - nFirst;
        }

        /// <summary>
        /// Видимые строки зон, начиная с nFirst
        /// </summary>
        private static int CountVisibleRows(DataGridView grid, int nFirst)
        {
            int nCount = 0;
            // Rows are counted from nFirst to the end of the grid, so rows that ChangeDevice hid
            // for unused zones are left out.
            for (int index = nFirst; index < grid.RowCount; index++)
            {
                if (grid.Rows[index].Visible)
                {
                    nCount++;
                }
            }
            return nCount;
        }

        private void ChangeRelay(DataGridView grid, int nRow, int nColumn)
        {
            // The type table follows the device kind; GM125, and any other kind, falls through to
            // m_Relay125.
            TypeRelayDevice[] aType = IsGrand() ? m_RelayGrand : (IsPU() ? m_RelayPU : (IsMag() ? m_RelayMag : m_Relay125));
            string strHeader = grid.Columns[nColumn].HeaderText;
            DataGridViewCell cell = grid.Rows[nRow].Cells[nColumn];
            // Rows 1..aType.Length are the type selection rows, and row 0 shows the chosen type.
            if (nRow >= 1 && nRow <= aType.Length)
            {
                int nType = ChooseRow(grid, nRow, nColumn, 1, aType.Length);
                if (nType < 0)
                {
                    return;
                }
                m_ReadData.SetTypeRelay(nColumn, aType[nType]);
                // Row 0 is refreshed from the model, so it shows the short name the model returns
                // and not the clicked row's text.
                grid.Rows[0].Cells[nColumn].Value = m_ReadData.GetTypeRelayTextReduction(nColumn);
                if (IsGrand())
                {
                    m_ReadData.UpdateSettingRelayGM(strHeader, aType[nType], nRow);
                }
                else if (IsPU())
                {
                    m_ReadData.UpdateSettingRelay(strHeader, aType[nType], nRow);
                }
                else if (IsMag())
                {
                    m_ReadData.UpdateSettingRelayMAG(strHeader, aType[nType], nRow, m_TypeDevice);
                }
            }
            else if (nRow == 0 || m_TypeDevice == TypeDeviceGM.GM125)
            {
                // Строка 0 - название типа; зоны 125 сохраняются из грида
            }
            else if (cell is DataGridViewCheckBoxCell)
            {
                bool bCheck = false;
                // Convert.ToBoolean turns a null cell value into false.
                bool bValue = Convert.ToBoolean(cell.Value);
                if (IsGrand())
                {
                    m_ReadData.UpdateSettingRelayGM(strHeader, bValue, nRow, CountVisibleRows(grid, State.usOffsetForShReleayGM), ref bCheck);
                }
                else if (IsPU())
                {
                    m_ReadData.UpdateSettingRelay(strHeader, bValue, nRow, CountVisibleRows(grid, State.usOffsetForShReleayPU), ref bCheck);
                }
                else
                {
                    m_ReadData.UpdateSettingRelayMAG(strHeader, bValue, nRow, CountVisibleRows(grid, State.usOffsetForShReleayMAG), ref bCheck, m_TypeDevice);
                }
                // Последнюю зону реле снять нельзя
                if (bCheck)
                {
                    cell.Value = true;
                }
            }
            else
            {
                int nValue;
                // Text that is not a number is ignored: the cell keeps it, while the model keeps
                // its old value.
                if (!int.TryParse(Convert.ToString(cell.Value), out nValue))
                {
                    return;
                }
                if (IsGrand())
                {
                    m_ReadData.UpdateSettingRelayGM(strHeader, nValue, nRow);
                }
                else if (IsPU())
                {
                    m_ReadData.UpdateSettingRelay(strHeader, nValue, nRow);
                }
                else
                {
                    m_ReadData.UpdateSettingRelayMAG(strHeader, nValue, nRow, m_TypeDevice);
                }
            }
        }

        private void ChangeKey(DataGridView grid, int nRow, int nColumn)
        {
            TypeKeyDevice[] aType = IsGrand() ? m_KeyGrand : (IsPU() ? m_KeyPU : (IsMag() ? m_KeyMag : m_Key125));
            string strHeader = grid.Columns[nColumn].HeaderText;
            DataGridViewCell cell = grid.Rows[nRow].Cells[nColumn];
            if (nRow >= 1 && nRow <= aType.Length)
            {
                int nType = ChooseRow(grid, nRow, nColumn, 1, aType.Length);
                if (nType < 0)
                {
                    return;
                }
                m_ReadData.SetTypeKey(nColumn, aType[nType]);
                grid.Rows[0].Cells[nColumn].Value = m_ReadData.GetTypeKeyTextReduction(nColumn);
                if (IsGrand())
                {
                    m_ReadData.UpdateSettingKeyGM(strHeader, aType[nType], nRow);
                }
                else if (IsPU())
                {
                    m_ReadData.UpdateSettingKey(strHeader, aType[nType], nRow);
                }
                else if (IsMag())
                {
                    m_ReadData.UpdateSettingKeyMAG(strHeader, aType[nType], nRow);
                }
            }
            else if (nRow > 0 && m_TypeDevice != TypeDeviceGM.GM125 && cell is DataGridViewCheckBoxCell)
            {
                bool bCheck = false;
                bool bValue = Convert.ToBoolean(cell.Value);
                if (IsGrand())
                {
                    m_ReadData.UpdateSettingKeyGM(strHeader, bValue, nRow, CountVisibleRows(grid, State.usOffsetForShKeyGM), ref bCheck);
                }
                else if (IsPU())
                {
                    m_ReadData.UpdateSettingKey(strHeader, bValue, nRow, CountVisibleRows(grid, State.usOffsetForShKeyPU), ref bCheck);
                }
                else
                {
                    m_ReadData.UpdateSettingKeyMAG(strHeader, bValue, nRow, CountVisibleRows(grid, State.usOffsetForShKeyMAG), ref bCheck);
                }
                if (bCheck)
                {
                    cell.Value = true;
                }
            }
        }

        /// <summary>
        /// Блоки на линиях, модуль реле, тип и зуммер ШС, датчики 125. Результат - изменились блоки
        /// (столбцы реле и ключей)
        /// </summary>
        private bool ChangeDevice(int nGrid, DataGridView grid, int nRow, int nColumn)
        {
            // The edited cell's text drives every branch below, and each branch matches one grid
            // and device kind.
            string strText = Convert.ToString(grid.Rows[nRow].Cells[nColumn].Value);
            if (IsGrand() && nGrid == 0 && nColumn == 0)
            {
                // Число зон: видимы столько зон, как после чтения конфигурации
                int nCount;
                // Only 0..30 is accepted; any other text leaves visibility as it is. For example,
                // 12 shows zones 1..12 as columns 0..11 of grids 2 and 6 and as the matching rows
                // of grids 3, 4, 5, 7 and 9.
                if (int.TryParse(strText, out nCount) && nCount >= 0 && nCount <= 30)
                {
                    m_InfoCountData[0] = nCount;
                    for (int index = 0; index < 30; index++)
                    {
                        m_ListDataGrid[2].Columns[index].Visible = index < nCount;
                        m_ListDataGrid[3].Rows[index].Visible = index < nCount;
                        m_ListDataGrid[4].Rows[State.usOffsetForShReleayGM + index].Visible = index < nCount;
                        m_ListDataGrid[5].Rows[State.usOffsetForShKeyGM + index].Visible = index < nCount;
                        m_ListDataGrid[6].Columns[index].Visible = index < nCount;
                        m_ListDataGrid[7].Rows[8 + index].Visible = index < nCount;
                        m_ListDataGrid[9].Rows[index].Visible = index < nCount;
                    }
                }
                return false;
            }
            // Модуль реле основного блока Гранд (линия 32) или блока ПУ на линии 1..8: реле модуля добавляются к трем реле блока
            if ((IsGrand() && nGrid == 0 && nColumn == 1) || (IsPU() && nGrid == 2))
            {
                TypeCommandRM command = TypeCommandRM.eDeleteRm;
                TypeDeviceInputLineGMV2 typeMain = TypeDeviceInputLineGMV2.eBUPURIP;
                TypeDeviceInputLineGMPU typePU = TypeDeviceInputLineGMPU.eBUPURIP;
                // The text is compared with the three relay module names. Any other text keeps
                // eDeleteRm and the types without a module, so the module is removed.
                if (strText == DescriptionTypDevice.NameRelayModule[0])
                {
                    command = TypeCommandRM.eAddRM4;
                    typeMain = TypeDeviceInputLineGMV2.eBUPURIPRM;
                    typePU = TypeDeviceInputLineGMPU.eBUPURIPRM;
                }
                else if (strText == DescriptionTypDevice.NameRelayModule[1])
                {
                    command = TypeCommandRM.eAddRM8;
                    typeMain = TypeDeviceInputLineGMV2.eBUPURIPRM8;
                    typePU = TypeDeviceInputLineGMPU.eBUPURIPRM8;
                }
                else if (strText == DescriptionTypDevice.NameRelayModule[2])
                {
                    command = TypeCommandRM.eAddRM16;
                    typeMain = TypeDeviceInputLineGMV2.eBUPURIPRM16;
                    typePU = TypeDeviceInputLineGMPU.eBUPURIPRM16;
                }
                if (IsGrand())
                {
                    m_ReadData.AddOrDeleteRMFromDevice(0, command, m_TypeDevice);
                    m_ReadData.SetTypeDeviceInputLine(32, typeMain);
                }
                else if (Array.IndexOf(new[] { TypeDeviceInputLineGMPU.eBUPURIP, TypeDeviceInputLineGMPU.eBUPURIPRM, TypeDeviceInputLineGMPU.eBUPURIPRM8,
                    TypeDeviceInputLineGMPU.eBUPURIPRM16 }, m_ReadData.GetTypeDeviceInputLinePU(nRow + 1)) >= 0)
                {
                    // Модуль реле - у блока с реле (как в ответе прибора)
                    m_ReadData.AddOrDeleteRMFromDevice(nRow + 1, command, m_TypeDevice);
                    m_ReadData.SetTypeDeviceInputLinePU(nRow + 1, typePU);
                }
                // true is returned even when the PU line held no block with relays, so ShowModel
                // runs in every case.
                return true;
            }
            if (IsGrand() && nGrid == 1)
            {
                // Имена блоков - как их читает конфигурация
                TypeDeviceInputLineGMV2 type = TypeDeviceInputLineGMV2.eNotUsed;
                // A name that is not known gives eNotUsed, so the line is treated as empty.
                if (strText == "Клавиатура" || strText == "Блок клавиатуры") type = TypeDeviceInputLineGMV2.eKeyBoard;
                else if (strText == "Порт Доступа") type = TypeDeviceInputLineGMV2.ePortAccess;
                else if (strText == "Блок Ключей") type = TypeDeviceInputLineGMV2.eKeyDevice;
                else if (strText == "Блок Реле") type = TypeDeviceInputLineGMV2.eRelayDevice;
                else if (strText == "Блок Автодозвона") type = TypeDeviceInputLineGMV2.eGSMDevice;
                else if (strText == "СА+LAN") type = TypeDeviceInputLineGMV2.eCALAN;
                m_ReadData.SetTypeDeviceInputLine(nRow, type);
                // Реле и ключи блока 0 - основной блок
                if (nRow > 0)
                {
                    m_ReadData.InitTypeRelayForDevice(nRow, type);
                    m_ReadData.InitTypeKeyForDevice(nRow, type);
                }
                // Столбцы клавиатур и портов доступа - по числу их линий, как при чтении конфигурации
                m_InfoCountData[5] = 0;
                m_InfoCountData[6] = 0;
                // Slots 0..31 are counted, so the counters always match the model, whichever line
                // changed.
                for (int index = 0; index < 32; index++)
                {
                    if (m_ReadData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eKeyBoard) m_InfoCountData[5]++;
                    else if (m_ReadData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.ePortAccess) m_InfoCountData[6]++;
                }
                for (int index = 0; index < 30; index++)
                {
                    // Up to 30 port access columns and 31 keyboard columns are shown.
                    m_ListDataGrid[7].Columns[index].Visible = index < m_InfoCountData[6];
                }
                for (int index = 0; index < 31; index++)
                {
                    m_ListDataGrid[9].Columns[index].Visible = index < m_InfoCountData[5];
                }
                return true;
            }
            if (IsGrand() && nGrid == 2)
            {
                if (nRow >= 1 && nRow <= 4)
                {
                    // Row r gives aType[r - 1]; for example, row 3 gives m_Technological.
                    TypeShDevice[] aType = { TypeShDevice.m_Protective, TypeShDevice.m_Firefighter, TypeShDevice.m_Technological, TypeShDevice.m_Not_used };
                    int nType = ChooseRow(grid, nRow, nColumn, 1, 4);
                    if (nType >= 0)
                    {
                        m_ReadData.SetTypeSH(nColumn, aType[nType]);
                        grid.Rows[0].Cells[nColumn].Value = m_ReadData.GetTypeSHTextReduction(nColumn);
                        // The colour is chosen by nType, the position within this group of rows.
                        grid.Rows[0].Cells[nColumn].Style.BackColor = m_ReadData.GetColorSH(nType);
                        // Строки зон в гридах разделов, реле, ключей, портов и клавиатур, как их называет чтение
                        string strHeader = "ШС" + (nColumn + 1).ToString() + " " + m_ReadData.GetTypeSHText(nColumn);
                        m_ListDataGrid[3].Rows[nColumn].HeaderCell.Value = strHeader;
                        m_ListDataGrid[4].Rows[State.usOffsetForShReleayGM + nColumn].HeaderCell.Value = strHeader;
                        m_ListDataGrid[5].Rows[State.usOffsetForShKeyGM + nColumn].HeaderCell.Value = strHeader;
                        m_ListDataGrid[7].Rows[8 + nColumn].HeaderCell.Value = strHeader;
                        m_ListDataGrid[9].Rows[nColumn].HeaderCell.Value = strHeader;
                    }
                }
                else if (nRow >= 16 && nRow <= 18)
                {
                    // Rows 16, 17 and 18 give m_In, m_No and m_Yes.
                    TypeBreakBeep[] aType = { TypeBreakBeep.m_In, TypeBreakBeep.m_No, TypeBreakBeep.m_Yes };
                    int nType = ChooseRow(grid, nRow, nColumn, 16, 3);
                    if (nType >= 0)
                    {
                        m_ReadData.SetTypeBeep(nColumn, aType[nType]);
                    }
                }
                return false;
            }
            // Строка 33 - блок 160 ответа прибора; в модели 32 линии
            if (IsPU() && nGrid == 1 && nRow < 32)
            {
                // The position of the text in NameTypeDevicePU picks the type. A name that is not
                // found, or one past the seventh, gives eNotUse.
                TypeDeviceInputLineGMPU[] aType = { TypeDeviceInputLineGMPU.eKeyBoard, TypeDeviceInputLineGMPU.eBUPURIP, TypeDeviceInputLineGMPU.eBUPU,
                    TypeDeviceInputLineGMPU.eKey, TypeDeviceInputLineGMPU.eRelay, TypeDeviceInputLineGMPU.eGSMModule, TypeDeviceInputLineGMPU.eCALAN };
                int nName = Array.IndexOf(DescriptionTypDevice.NameTypeDevicePU, strText);
                TypeDeviceInputLineGMPU type = (nName >= 0 && nName < aType.Length) ? aType[nName] : TypeDeviceInputLineGMPU.eNotUse;
                m_ReadData.SetTypeDeviceInputLinePU(nRow, type);
                m_ReadData.InitTypeRelayForDevice(nRow, type);
                m_ReadData.InitTypeKeyForDevice(nRow, type);
                return true;
            }
            if (IsMag() && (nGrid == 0 || nGrid == 1))
            {
                // Grid 0 is passed as bOutLine = true and grid 1 as false, and the row is the slot
                // on that line.
                return ChangeDeviceMag(nGrid == 0, nRow, strText);
            }
            if (IsMag() && nGrid == 2)
            {
                if (nRow >= 1 && nRow <= 3)
                {
                    // The MAG order differs from Grand: row 2 gives m_Yes and row 3 gives m_No.
                    TypeBreakBeep[] aType = { TypeBreakBeep.m_In, TypeBreakBeep.m_Yes, TypeBreakBeep.m_No };
                    int nType = ChooseRow(grid, nRow, nColumn, 1, 3);
                    if (nType >= 0)
                    {
                        m_ReadData.SetTypeBeep(nColumn, aType[nType]);
                    }
                }
                else if (nRow >= 5 && nRow <= 7)
                {
                    // Rows 5..7 choose the BLK type; row 4 and the rows below 7 are ignored.
                    TypeBLK[] aType = { TypeBLK.m_Fire, TypeBLK.m_Yes, TypeBLK.m_No };
                    int nType = ChooseRow(grid, nRow, nColumn, 5, 3);
                    if (nType >= 0)
                    {
                        m_ReadData.SetTypeBLK(nColumn, aType[nType]);
                    }
                }
                return false;
            }
            if (m_TypeDevice == TypeDeviceGM.GM125 && nGrid == 0)
            {
                TypeDeviceInputLineGM125 type = TypeDeviceInputLineGM125.eNotUse;
                // Only two names are recognised for GM125 lines; any other text gives eNotUse.
                if (strText == "Клавиатура") type = TypeDeviceInputLineGM125.eKeyBoard;
                else if (strText == "Блок Контролера") type = TypeDeviceInputLineGM125.eAPS;
                m_ReadData.SetTypeDeviceInputLine125(nRow, type);
            }
            else if (m_TypeDevice == TypeDeviceGM.GM125 && nGrid == 1)
            {
                // Датчики по именам NameSensor, как их показывает чтение конфигурации
                TypeSensorGM125[] aType = { TypeSensorGM125.eSmoky, TypeSensorGM125.eManual, TypeSensorGM125.eThermic, TypeSensorGM125.eSMK,
                    TypeSensorGM125.eSecurity_Information, TypeSensorGM125.eSecurity_Sound };
                int nName = Array.IndexOf(new DescriptionTypDevice().NameSensor, strText);
                bool bValid;
                // The sensor in row nRow of zone column nColumn is set; a name not found in
                // NameSensor gives eNotUse.
                m_ReadData.GetChecksZoneSensor(nColumn, out bValid).SetCheckSenser(nRow, (nName >= 0 && nName < aType.Length) ? aType[nName] : TypeSensorGM125.eNotUse);
            }
            return false;
        }

        /// <summary>
        /// Блок на внутренней (bOutLine) или внешней линии МАГ; имена - как их читает конфигурация
        /// </summary>
        private bool ChangeDeviceMag(bool bOutLine, int nRow, string strText)
        {
            string[] aName = new DescriptionTypDevice().NameTypeDeviceMAG;
            bool bV3 = m_TypeDevice == TypeDeviceGM.GMV3Mag;
            TypeDeviceInputLineGMMAG type = TypeDeviceInputLineGMMAG.eNotUse;
            // For v2, name 0 in row 0 means the MAG and not a keyboard, because the first matching
            // test wins; v3 uses name 11 for the MAG.
            if (bOutLine && nRow == 0 && strText == aName[bV3 ? 11 : 0]) type = TypeDeviceInputLineGMMAG.eMag;
            else if (bOutLine && strText == aName[0]) type = TypeDeviceInputLineGMMAG.eKeyBoard;
            else if (!bOutLine && strText == aName[1]) type = TypeDeviceInputLineGMMAG.eBUPURIP;
            else if (!bOutLine && strText == aName[2]) type = TypeDeviceInputLineGMMAG.eBUPU;
            else if (strText == aName[3]) type = TypeDeviceInputLineGMMAG.eKey;
            else if (strText == aName[4]) type = TypeDeviceInputLineGMMAG.eRelay;
            else if (strText == aName[5]) type = TypeDeviceInputLineGMMAG.eGSMModule;
            else if (!bOutLine && strText == aName[6]) type = TypeDeviceInputLineGMMAG.eGrandMag;
            else if (bV3 && strText == aName[7]) type = TypeDeviceInputLineGMMAG.eCALAN;
            else if (bV3 && !bOutLine && strText == aName[8]) type = TypeDeviceInputLineGMMAG.ePU;
            else if (bV3 && strText == aName[9]) type = TypeDeviceInputLineGMMAG.eKeyBoardGM;
            else if (bV3 && strText == aName[10]) type = TypeDeviceInputLineGMMAG.eKeyBoardPU;
            if (bOutLine)
            {
                // With bOutLine, the model slot is the row itself and the line is
                // TypeMAGLine.eOutLine.
                m_ReadData.SetTypeDeviceInputOutLineMAG(nRow, type);
                m_ReadData.InitTypeRelayForDevice(nRow, type, TypeMAGLine.eOutLine);
                m_ReadData.InitTypeKeyForDevice(nRow, type, TypeMAGLine.eOutLine);
            }
            else if (nRow < 30)
            {
                // Блоки внешней линии - в модели с номера 32
                m_ReadData.SetTypeDeviceInputInLineMAG(nRow, type);
                // For example, row 5 becomes model slot 37, which ColumnsRelayKey later lists
                // among slots 32..61.
                m_ReadData.InitTypeRelayForDevice(32 + nRow, type, TypeMAGLine.eExternalLine);
                m_ReadData.InitTypeKeyForDevice(32 + nRow, type, TypeMAGLine.eExternalLine);
            }
            // true is always returned, so ShowModel rebuilds the relay and key columns after any
            // block change.
            return true;
        }
        #endregion
    }
}
