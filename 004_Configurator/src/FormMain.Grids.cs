/*
 * Builds the data grids for the connected device family. CreateGrids picks one builder by
 * m_TypeDevice, and each builder adds its grids one after another through AddGrid, AddGridLog and
 * the helpers here, so the order of calls is the order in which the grids are taken later. Rows of
 * different cell kinds are stacked with nested AddRows calls, and row and column headers are then
 * set by position. AddGridHidden fills unused positions with grids that have no tab, and
 * InitCountData seeds m_InfoCountData with one zero per counter of the family.
 */
using System.Windows.Forms;
using Base;

namespace Configurator
{
    /// <summary>
    /// Гриды семейств устройств в том порядке, в котором их берут ReadData и CReadAndSaveConfig
    /// </summary>
    public partial class FormMain
    {
        /// <summary>
        /// Row headers of a relay settings grid from row 0: "Тип" followed by the seven relay
        /// types, one per row; Grand uses this array, while the other families pass their own
        /// lists.
        /// </summary>
        private static readonly string[] m_strTypeRelay = { "Тип", "Не используется", "Охранное", "Тревога", "Пожарное", "Внимание", "Технологическое", "Неисправность" };
        /// <summary>
        /// Same layout for keys: row 0 is "Тип" and rows 1..12 hold the twelve key types, so the
        /// next header set by the caller lands on row 13.
        /// </summary>
        private static readonly string[] m_strTypeKey = { "Тип", "Не используется", "Свет. тревога", "Сирена 5 мин", "Сирена пост.", "Выход вар. 1", "Выход вар. 2", "Речевое сообщ.", "Речевое сообщ. 5 мин", "Технологический", "Пожарный", "Внимание", "Неисправность" };
        // Заголовки журналов - в порядке ячеек, которые пишет Data: AddRow (Гранд), AddRowPu, AddRowMAG, AddRowPost (POST, журнал, 125)
        private static readonly string[] m_strLogGrand = { "Дата", "Время", "Шлейф", "Событие", "Описание", "Прибор" };
        private static readonly string[] m_strLogPU = { "Дата", "Время", "Событие", "Прибор", "Описание" };
        /// <summary>
        /// Only the MAG log starts with a number column and has seven cells.
        /// </summary>
        private static readonly string[] m_strLogMag = { "№", "Дата", "Время", "Событие", "Описание", "Прибор", "Шлейф" };
        private static readonly string[] m_strLogPost = { "Дата", "Время", "Событие", "Описание", "Шлейф", "Датчик" };
        /// <summary>
        /// Все десять столбцов AddRowPost: их берет раскладка 125 (скрывает последние пять, кроме двух)
        /// </summary>
        private static readonly string[] m_strLogGMLog = { "Дата", "Время", "Событие", "Описание", "Шлейф", "Датчик", "Прибор", "", "Прибор", "Датчик" };

        /// <summary>
        /// Both hardware versions of a family share one builder, which checks m_TypeDevice itself
        /// for the V3 extras; a device type missing from the switch gets no grids at all.
        /// </summary>
        private void CreateGrids()
        {
            switch (m_TypeDevice)
            {
                case TypeDeviceGM.GMV2Grand:
                case TypeDeviceGM.GMV3Grand:
                    CreateGridsGrand();
                    break;
                case TypeDeviceGM.GMV2_PU:
                case TypeDeviceGM.GMV3_PU:
                    CreateGridsPU();
                    break;
                case TypeDeviceGM.GMV2Mag:
                case TypeDeviceGM.GMV3Mag:
                    CreateGridsMag();
                    break;
                case TypeDeviceGM.GM125:
                    CreateGrids125();
                    break;
                case TypeDeviceGM.GMApc:
                case TypeDeviceGM.GMApcV2:
                    CreateGridsApc();
                    break;
                // POST gets two log grids with identical headers here; its plan page is added
                // separately by InitPost.
                case TypeDeviceGM.GMPOST:
                    AddGridLog("Журнал", m_strLogPost);
                    AddGridLog("Журнал прибора", m_strLogPost);
                    break;
                case TypeDeviceGM.GMLog:
                    CreateGridsLog();
                    break;
            }
        }

        /// <summary>
        /// Заголовки столбцов реле и ключей - в две-три строки ("Блок1\nРеле1", их пишет ShowModel):
        /// Mono сам высоту не подбирает
        /// </summary>
        private static void SetHeadersRelayKey(DataGridView grid)
        {
            // EnableResizing keeps the fixed height of 50 set below instead of autosizing, and the
            // user can still drag it taller.
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            grid.ColumnHeadersHeight = 50;
        }

        private void CreateGridsGrand()
        {
            bool bV3 = m_TypeDevice == TypeDeviceGM.GMV3Grand;
            // Grid sizes are given as rows, then columns: here one row with three columns.
            DataGridView grid = AddGrid("Системный блок", 1, 3);
            grid.Columns[0].HeaderText = "Количество ШС";
            grid.Columns[1].HeaderText = "Модуль реле";
            grid.Columns[2].HeaderText = "Номер";

            // 32 rows headed "Линия 1".."Линия 32", because nFirst is 1.
            CreateGridDevices("Устройства", "Устройство", 32, "Линия ", 1);

            grid = AddGrid("Параметры ШС", 1, 30);
            // Nested AddRows calls run innermost first, so the rows are the initial row, 14 Bool,
            // 1 Text, 3 Bool and 3 Text: 22 rows across 30 ШС columns.
            AddRows(AddRows(AddRows(AddRows(grid, 14, CellKind.Bool), 1, CellKind.Text), 3, CellKind.Bool), 3, CellKind.Text);
            SetColumnHeaders(grid, "ШС");
            // Rows 0..4 get these headers, the loop names rows 5..14 "Параметр 1".."Параметр 10",
            // and rows 15..21 take the seven names below, which covers all 22 rows.
            SetRowHeaders(grid, 0, "Тип", "Охранный", "Пожарный", "Технологический", "Не используется");
            for (int index = 5; index < 15; index++)
            {
                grid.Rows[index].HeaderCell.Value = "Параметр " + (index - 4).ToString();
            }
            SetRowHeaders(grid, 15, "Сирена", "Сирена: внутр.", "Сирена: нет", "Сирена: да", "Параметр 11", "Параметр 12", "Параметр 13");

            grid = AddGrid("Разделы", 30, 4, CellKind.Bool);
            SetColumnHeaders(grid, "Раздел ");

            grid = AddGrid("Параметры реле", 1, 35);
            // 1 + 8 Bool + 2 Text + 30 Bool = 41 rows. The eight m_strTypeRelay names head rows
            // 0..7, "Верхний уровень" falls on Bool row 8, and Text rows 9 and 10 become
            // "Задержка" and "Значение"; the last 30 rows stay without headers.
            AddRows(AddRows(AddRows(grid, 8, CellKind.Bool), 2, CellKind.Text), 30, CellKind.Bool);
            SetHeadersRelayKey(grid);
            SetRowHeaders(grid, 0, m_strTypeRelay);
            SetRowHeaders(grid, 8, "Верхний уровень", "Задержка", "Значение");

            grid = AddGrid("Параметры эл. ключей", 1, 36);
            // 1 + 43 = 44 rows: m_strTypeKey heads rows 0..12, "Верхний уровень" goes on row 13,
            // and the remaining 30 rows have no header.
            AddRows(grid, 43, CellKind.Bool);
            SetHeadersRelayKey(grid);
            SetRowHeaders(grid, 0, m_strTypeKey);
            SetRowHeaders(grid, 13, "Верхний уровень");

            grid = AddGrid("Ключи Touch Memory", 8, 30, CellKind.Pass);
            SetColumnHeaders(grid, "ШС");
            for (int index = 0; index < 8; index++)
            {
                grid.Rows[index].HeaderCell.Value = "Ключ " + (index + 1).ToString();
            }

            grid = AddGrid("Порты доступа", 8, 30, CellKind.Pass);
            // Below the 8 password rows come 30 Bool rows; only the password rows are headed "Ключ
            // N".
            AddRows(grid, 30, CellKind.Bool);
            SetColumnHeaders(grid, "Порт ");
            for (int index = 0; index < 8; index++)
            {
                grid.Rows[index].HeaderCell.Value = "Ключ " + (index + 1).ToString();
            }

            grid = AddGrid("Уровни сработки техн. ШС", 1, 2);
            grid.Columns[0].HeaderText = "Минимум";
            grid.Columns[1].HeaderText = "Максимум";

            grid = AddGrid("Параметры клавиатур", 30, 31, CellKind.Bool);
            SetColumnHeaders(grid, "Клав. ");

            // For V2 the GSM grid has 72 rows. V3 adds State.m_nOffsetCountSettingGSMV3 to this,
            // and it likewise adds State.m_nOffsetIndexDeviseGSMV3 to the 33 rows of the extended
            // grid.
            CreateGridGSM(bV3 ? 72 + State.m_nOffsetCountSettingGSMV3 : 72);
            CreateGridGSMExtern(33 + (bV3 ? State.m_nOffsetIndexDeviseGSMV3 : 0));
            // AddGridLog returns the log grid, so only its visibility depends on the program
            // setting; the grid is created either way.
            AddGridLog("Журнал", m_strLogGrand).Visible = CSettingProgramm.IsVisibleLogGM();
            if (bV3)
            {
                // The names grid is created only for V3 and is added last, so every grid shared
                // with V2 keeps the same position.
                CreateGridNames("Имена ШС", 31);
            }
            // Grand keeps seven counters in m_InfoCountData.
            InitCountData(7);
        }

        private void CreateGridsPU()
        {
            bool bV3 = m_TypeDevice == TypeDeviceGM.GMV3_PU;
            DataGridView grid = AddGrid("Номер блока", 1, 1);
            grid.Columns[0].HeaderText = "Номер";

            // With nFirst 0, the 33 rows are headed "Блок 0".."Блок 32".
            CreateGridDevices("Блоки в системе", "Блок", 33, "Блок ", 0);

            grid = AddGrid("Типы реле", 8, 1);
            grid.Columns[0].HeaderText = "Модуль реле";
            grid.Columns[0].Width = 160;

            grid = AddGrid("Ключи Touch Memory", 8, 1, CellKind.Pass);
            grid.Columns[0].HeaderText = "Ключ";

            grid = AddGrid("Настройки для реле", 1, 35);
            // 1 + 7 Bool + 2 Text + 8 Bool = 18 rows. The ten names head rows 0..9, which puts
            // "Верхний уровень" on Bool row 7 and the Text rows at 8 and 9; rows 10..17 stay
            // unheaded.
            AddRows(AddRows(AddRows(grid, 7, CellKind.Bool), 2, CellKind.Text), 8, CellKind.Bool);
            SetHeadersRelayKey(grid);
            SetRowHeaders(grid, 0, "Тип", "Не используется", "Внимание", "Пожарное", "Старт", "Пуск", "Неисправность", "Верхний уровень", "Задержка", "Значение");

            grid = AddGrid("Настройки для ключей", 1, 36);
            // 1 + 24 = 25 rows, of which only the first 17 get headers.
            AddRows(grid, 24, CellKind.Bool);
            SetHeadersRelayKey(grid);
            SetRowHeaders(grid, 0, "Тип", "Не используется", "Сирена пост.", "Сирена 5 мин", "Речевое сообщ.", "Речевое сообщ. 5 мин", "Внимание", "Пожарный",
                          "Старт", "Пуск", "Автоматика откл.", "Уход", "Неприход", "Выход вар. 1", "Выход вар. 2", "Неисправность", "Верхний уровень");

            // Unlike Grand, the PU log comes before the GSM grids. The GSM grid has 28 rows, which
            // leaves 24 flag rows.
            AddGridLog("Журнал", m_strLogPU).Visible = CSettingProgramm.IsVisibleLogGMPU();
            CreateGridGSM(28);
            CreateGridGSMExtern(33);
            // V3 adds a partitions grid of 8 rows and a device names grid after all the V2 grids.
            if (bV3)
            {
                grid = AddGrid("Разделы", 8, 4, CellKind.Bool);
                SetColumnHeaders(grid, "Раздел ");
                CreateGridNames("Имена устройств", 31);
            }
            InitCountData(7);
        }

        private void CreateGridsMag()
        {
            bool bV3 = m_TypeDevice == TypeDeviceGM.GMV3Mag;
            // The internal and external lines each list 32 addresses starting from "Адрес 1".
            CreateGridDevices("Блоки внутренней линии", "Блок", 32, "Адрес ", 1);
            CreateGridDevices("Блоки внешней линии", "Блок", 32, "Адрес ", 1);
            DataGridView grid;

            grid = AddGrid("Параметры ШС", 8, 30, CellKind.Bool);
            SetColumnHeaders(grid, "ШС");
            SetRowHeaders(grid, 0, "Сирена", "Сирена: внутр.", "Сирена: да", "Сирена: нет", "БЛК", "БЛК: пожар", "БЛК: да", "БЛК: нет");

            grid = AddGrid("Настройки для реле", 1, 35);
            // 1 + 9 Bool + 2 Text + 30 Bool = 42 rows. The twelve headers cover the type rows 0..9
            // and put "Задержка"/"Значение" on Text rows 10 and 11.
            AddRows(AddRows(AddRows(grid, 9, CellKind.Bool), 2, CellKind.Text), 30, CellKind.Bool);
            SetHeadersRelayKey(grid);
            SetRowHeaders(grid, 0, "Тип", "Не используется", "Охранное", "Тревога", "Пожарное", "Технологическое", "Внимание", "Старт", "Пуск", "Неисправность", "Задержка", "Значение");

            grid = AddGrid("Настройки для ключей", 1, 36);
            // 1 + 46 = 47 rows; the 17 headers cover rows 0..16.
            AddRows(grid, 46, CellKind.Bool);
            SetHeadersRelayKey(grid);
            SetRowHeaders(grid, 0, "Тип", "Не используется", "Свет. тревога", "Сирена пост.", "Сирена 5 мин", "Выход вар. 1", "Выход вар. 2", "Речевое сообщ.",
                          "Речевое сообщ. 5 мин", "Технологический", "Внимание", "Пожарный", "Старт", "Пуск", "Автоматика откл.", "Уход", "Неисправность");

            grid = AddGrid("Ключи Touch Memory", 8, 30, CellKind.Pass);
            SetColumnHeaders(grid, "ШС");

            grid = AddGrid("Параметры клавиатур", 24, 32, CellKind.Bool);
            SetColumnHeaders(grid, "ШС");

            // V3 has two more GSM rows (43 against 41), which gives 39 or 37 flag rows.
            CreateGridGSM(bV3 ? 43 : 41);
            CreateGridGSMExtern(33);
            AddGridLog("Журнал", m_strLogMag).Visible = CSettingProgramm.IsVisibleLogGMMAG();
            if (bV3)
            {
                grid = AddGrid("Разделы", 30, 4, CellKind.Bool);
                SetColumnHeaders(grid, "Раздел ");
                CreateGridNames("Имена устройств", 31);
            }
            // MAG keeps nine counters, two more than Grand and PU.
            InitCountData(9);
        }

        private void CreateGrids125()
        {
            // The 125 layout makes no InitCountData call.
            DataGridView grid = AddGrid("Блоки в системе", 30, 1);
            grid.Columns[0].HeaderText = "Блок";
            grid.Columns[0].Width = 160;
            // 125 sensor rows by 29 block columns.
            grid = AddGrid("Датчики", 125, 29);
            SetColumnHeaders(grid, "Блок ");
            // Гриды 2..4 конфигурация и данные не используют
            AddGridHidden(3);
            // Строка 0 - тип, строки 1.. - выбор типа (GetType*ForDataGrid), потом зоны
            grid = AddGrid("Зоны назначенные на реле", 1, 90);
            // 1 + 37 = 38 rows over 90 relay columns. The six headers take rows 0..5, which leaves
            // rows 6..37 for zones.
            AddRows(grid, 37, CellKind.Bool);
            SetColumnHeaders(grid, "Реле ");
            SetRowHeaders(grid, 0, "Тип", "Не используется", "Охранное", "Тревога", "Пожарное", "Неисправность");
            grid = AddGrid("Зоны назначенные на ключи", 1, 120);
            // 1 + 39 = 40 rows over 120 key columns. The ten headers take rows 0..9, and rows
            // 10..39 are zones.
            AddRows(grid, 39, CellKind.Bool);
            SetColumnHeaders(grid, "Ключ ");
            SetRowHeaders(grid, 0, "Тип", "Не используется", "Свет. тревога", "Сирена 5 мин", "Сирена пост.", "Выход вар. 1", "Выход вар. 2", "Речевое сообщ.",
                          "Речевое сообщ. 5 мин", "Неисправность");
            // The single log of this layout reuses the POST headers.
            AddGridLog("Журнал", m_strLogPost);
        }

        private void CreateGridsApc()
        {
            // V2 has 30 ШС and the other version 24. This count sets the columns of the ШС grid
            // and the per-ШС rows of the partitions, relay and Touch Memory grids.
            int countSH = m_TypeDevice == TypeDeviceGM.GMApcV2 ? 30 : 24;
            DataGridView grid = AddGrid("Параметры ШС", 1, countSH);
            // 1 + 8 Bool + 3 Text + 3 Bool + 1 Text = 16 rows, left without row headers here.
            AddRows(AddRows(AddRows(AddRows(grid, 8, CellKind.Bool), 3, CellKind.Text), 3, CellKind.Bool), 1, CellKind.Text);
            SetColumnHeaders(grid, "ШС");

            grid = AddGrid("Разделы", countSH, 4, CellKind.Bool);
            SetColumnHeaders(grid, "Раздел ");
            for (int index = 0; index < countSH; index++)
            {
                grid.Rows[index].HeaderCell.Value = "ШС" + (index + 1).ToString();
            }

            // Four rows of the default kind come first, then one Bool row per ШС; for V2 these are
            // rows 4..33, headed "ШС1".."ШС30". V2 has three relay columns, the other version two.
            grid = AddGrid("Параметры реле", 4, m_TypeDevice == TypeDeviceGM.GMApcV2 ? 3 : 2);
            AddRows(grid, countSH, CellKind.Bool);
            SetColumnHeaders(grid, "Реле ");
            SetRowHeaders(grid, 0, "Тип", "Задержка", "Значение", "Тип ШС");
            for (int index = 0; index < countSH; index++)
            {
                grid.Rows[4 + index].HeaderCell.Value = "ШС" + (index + 1).ToString();
            }

            // V2 has three key columns, the other version four.
            grid = AddGrid("Ключи", 1, m_TypeDevice == TypeDeviceGM.GMApcV2 ? 3 : 4);
            SetColumnHeaders(grid, "Ключ ");

            grid = AddGrid("Ключи Touch Memory", 8, countSH, CellKind.Pass);
            SetColumnHeaders(grid, "ШС");

            grid = AddGrid("Уровни сработки техн. ШС", 1, 2);
            grid.Columns[0].HeaderText = "Минимум";
            grid.Columns[1].HeaderText = "Максимум";

            // The SMS settings are built outside AddGrid. The grid from CreateGridSMS and the
            // limit box are kept in fields and placed on a page of their own.
            m_DataGridSMS = CreateGridSMS();
            m_TextLimit = new ToolStripTextBox();
            // Mono сжимает пустое поле до нулевой ширины
            m_TextLimit.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
            ToolStrip stripLimit = new ToolStrip();
            stripLimit.Items.Add(new ToolStripLabel("Ограничение:"));
            stripLimit.Items.Add(m_TextLimit);
            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.Controls.Add(m_DataGridSMS);
            // The strip is added after the Fill grid, so WinForms docks it first; a ToolStrip
            // docks to the top by default, and the grid fills the remaining space.
            panel.Controls.Add(stripLimit);
            AddPage("Настройки SMS", panel);
        }

        private void CreateGridsLog()
        {
            // All ten m_strLogGMLog columns are created.
            AddGridLog("Журнал", m_strLogGMLog);
            // Гриды 1..12 данные журнала не заполняют (ответ 0x9F скрывает 6, 9 и 12)
            AddGridHidden(12);
        }

        /// <summary>
        /// Грид телефонов GSM: строка 0 - номер, 1..3 - каналы, далее флажки
        /// </summary>
        private void CreateGridGSM(int nRows)
        {
            // Row 0 holds phone cells for 8 columns. nRows counts every row, so there are nRows -
            // 4 flag rows: for example, 28 gives 24 flags named "Признак 1".."Признак 24".
            DataGridView grid = AddGrid("Параметры GSM", 1, 8, CellKind.Tel);
            AddRows(AddRows(grid, 3, CellKind.Text), nRows - 4, CellKind.Bool);
            SetColumnHeaders(grid, "Телефон ");
            SetRowHeaders(grid, 0, "Номер", "Канал 1", "Канал 2", "Канал 3");
            for (int index = 4; index < nRows; index++)
            {
                grid.Rows[index].HeaderCell.Value = "Признак " + (index - 3).ToString();
            }
        }

        /// <summary>
        /// Грид блоков на линии: строка - адрес, столбец - название блока
        /// </summary>
        private void CreateGridDevices(string strTitle, string strColumn, int nRows, string strRow, int nFirst)
        {
            DataGridView grid = AddGrid(strTitle, nRows, 1);
            grid.Columns[0].HeaderText = strColumn;
            grid.Columns[0].Width = 160;
            // nFirst only shifts the label: with nFirst 1, row 0 is headed strRow + "1".
            for (int index = 0; index < nRows; index++)
            {
                grid.Rows[index].HeaderCell.Value = strRow + (index + nFirst).ToString();
            }
        }

        private void CreateGridGSMExtern(int nRows)
        {
            DataGridView grid = AddGrid("Расширенные параметры GSM", nRows, 1);
            grid.Columns[0].HeaderText = "Параметр";
            grid.Columns[0].Width = 200;
        }

        private void CreateGridNames(string strTitle, int nRows)
        {
            DataGridView grid = AddGrid(strTitle, nRows, 1);
            grid.Columns[0].HeaderText = "Имя";
            grid.Columns[0].Width = 200;
        }

        /// <summary>
        /// Гриды без вкладки: место в списке гридов, которое не используется
        /// </summary>
        private void AddGridHidden(int nCount)
        {
            // Each grid is created but never shown or sized; only the position it takes matters.
            for (int index = 0; index < nCount; index++)
            {
                m_ListDataGrid.Add(new DataGridView());
            }
        }

        private void InitCountData(int nCount)
        {
            // One zero per counter. The list is appended to, not reset, so a second call would add
            // more entries.
            for (int index = 0; index < nCount; index++)
            {
                m_InfoCountData.Add(0);
            }
        }
    }
}
