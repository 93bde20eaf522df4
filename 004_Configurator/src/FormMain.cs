/*
 * Builds the main window for one device type: a menu bar, a disabled toolbar with status fields,
 * and a splitter with a section tree beside tabs, the two kept in step by index. The constructor
 * reads program settings and creates the grids. ReadData then fills defaults for every type except
 * the two Apc ones, and the cells still unset are blanked. After that the window and splitter
 * sizes are restored and the partial Init steps run. Grid helpers put each grid on a new tab and
 * tree node and into m_ListDataGrid. Window and splitter sizes are saved on close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Base;
using HSEditControl;
using PassportEditControl;
using TelefonEditControl;

namespace Configurator
{
    /// <summary>
    /// Вид ячеек строки или столбца грида
    /// </summary>
    public enum CellKind { Text, Bool, Pass, Tel }

    /// <summary>
    /// Главное окно программы: гриды семейства устройств, с которыми работает Base
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// Файл настроек программы рядом с программой
        /// </summary>
        public static string PathSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurator.ini");

        public TypeDeviceGM m_TypeDevice;
        /// <summary>
        /// Every grid made by AddGrid, log grids included, in creation order. FillEmptyCells walks
        /// this list and DefaultDevice receives it by ref, so CreateGrids fixes the order they see.
        /// </summary>
        public List<DataGridView> m_ListDataGrid = new List<DataGridView>();
        public List<int> m_InfoCountData = new List<int>();
        /// <summary>
        /// Гриды журнала окна (их создает AddGridLog)
        /// </summary>
        public List<DataGridView> m_ListGridLog = new List<DataGridView>();
        /// <summary>
        /// Модель устройства; у Апц ветки в Data нет, и её нет
        /// </summary>
        public ReadData m_ReadData;
        /// <summary>
        /// One settings object for the whole form; each read or save is preceded by PathIniFile to
        /// choose its file.
        /// </summary>
        public CReadAndSaveConfig m_Config = new CReadAndSaveConfig();
        /// <summary>
        /// Грид настроек SMS и ограничение (окна Апц)
        /// </summary>
        public DataGridView m_DataGridSMS;
        public ToolStripTextBox m_TextLimit;
        public CCoodeStateDevice m_CodeState;

        public MenuStrip m_MenuStrip = new MenuStrip();
        public ToolStripMenuItem m_MenuFile = new ToolStripMenuItem("Файл");
        public ToolStripMenuItem m_MenuLog = new ToolStripMenuItem("Журнал");
        public ToolStripMenuItem m_MenuProg = new ToolStripMenuItem("Прибор");
        public ToolStripMenuItem m_MenuSMS = new ToolStripMenuItem("SMS");
        public ToolStripMenuItem m_MenuHelp = new ToolStripMenuItem("Справка");
        public ToolStrip m_ToolStrip = new ToolStrip();
        public StatusStrip m_StatusStrip = new StatusStrip();
        public SplitContainer m_Split = new SplitContainer();
        public TreeView m_TreeSections = new TreeView();
        public TabControl m_TabControl = new TabControl();

        /// <summary>
        /// Without an argument the window opens for GMV2Grand.
        /// </summary>
        public FormMain() : this(TypeDeviceGM.GMV2Grand)
        {
        }

        public FormMain(TypeDeviceGM typeDevice)
        {
            m_TypeDevice = typeDevice;
            // Settings are read before InitializeComponent, which builds the window title from the
            // CSettingProgramm name and version.
            m_Config.PathIniFile(PathSettings);
            m_Config.ReadTypeProgram();
            m_Config.ReadIniFileTypeProgramm();
            m_Config.ReadIniFileVersion();
            m_Config.ReadIniFileNameProgramm();
            m_Config.ReadIniFileProductName();

            InitializeComponent();
            // Hwnd gets static references to the strips once they hold their buttons and status
            // fields.
            Hwnd.m_StatusStrip = m_StatusStrip;
            Hwnd.m_ToolStrip = m_ToolStrip;

            // Смещения строк GSM для V3 Гранд (строки второго блока и расширенные параметры)
            State.m_nOffsetCountSettingGSMV3 = (typeDevice == TypeDeviceGM.GMV3Grand) ? 2 : 0;
            // Grids must exist before DefaultDevice writes defaults into them and FillEmptyCells
            // fills what is left.
            CreateGrids();
            // GMApc and GMApcV2 get no ReadData, so m_ReadData stays null for them and their grids
            // keep only what FillEmptyCells sets.
            if (typeDevice != TypeDeviceGM.GMApc && typeDevice != TypeDeviceGM.GMApcV2)
            {
                m_ReadData = new ReadData(typeDevice);
                m_ReadData.DefaultDevice(ref m_ReadData, ref m_ListDataGrid, ref m_InfoCountData, typeDevice);
            }
            FillEmptyCells();

            m_Config.ReadSizeDialog(this);
            m_Config.SetFullSizeDialog(this);
            m_Config.ReadSizeSpliter(ref m_Split);
            // The menu flags come from m_Config, so this must follow the type program reads above.
            SetVisibleMenu();
            InitConfigFile();
            InitDataFile();
            InitPost();
            // Runs last, so its item is appended to the File menu after anything the earlier steps
            // add there.
            InitUpdateCheck();
        }

        /// <summary>
        /// Открытие и сохранение конфигурации и настроек SMS, изменения ячеек
        /// </summary>
        partial void InitConfigFile();
        /// <summary>
        /// Загрузка данных, записанных с прибора
        /// </summary>
        partial void InitDataFile();
        /// <summary>
        /// Система POST: бинарный файл конфигурации и план
        /// </summary>
        partial void InitPost();
        /// <summary>
        /// Проверка обновлений по списку обновлений
        /// </summary>
        partial void InitUpdateCheck();

        /// <summary>
        /// Every toolbar button starts disabled. The tree and the tab control select each other by
        /// index, relying on AddPage adding a node and a page together; the range check keeps a tab
        /// without a node from throwing. Docked controls are laid out from the last added, so the
        /// menu sits on top with the toolbar below it, the status strip is at the bottom and the
        /// splitter fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            Text = CSettingProgramm.GetNameProgramm() + " " + CSettingProgramm.GetVersionProgramm() + " - " + m_TypeDevice.ToString();
            Size = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;

            m_MenuStrip.Items.AddRange(new ToolStripItem[] { m_MenuFile, m_MenuLog, m_MenuProg, m_MenuSMS, m_MenuHelp });
            m_MenuHelp.DropDownItems.Add("О программе", null, delegate
            {
                MessageBox.Show(CSettingProgramm.GetProductName() + Environment.NewLine + CSettingProgramm.GetNameProgramm() + " " + CSettingProgramm.GetVersionProgramm(), Text);
            });

            // Интерфейс обращается к кнопкам 1..11 и к полям строки состояния 0..5
            string[] strTools = { "Порт", "Подключить", "Найти прибор", "Прочитать конфигурацию", "Записать конфигурацию", "По умолчанию",
                                  "Время", "Ключи ТМ", "Записать ключи ТМ", "Прочитать журнал", "Остановить чтение", "Сбросить прибор" };
            foreach (string str in strTools)
            {
                ToolStripButton button = new ToolStripButton(str);
                button.Enabled = false;
                m_ToolStrip.Items.Add(button);
            }
            for (int index = 0; index < 6; index++)
            {
                m_StatusStrip.Items.Add(new ToolStripStatusLabel(string.Empty));
            }
            m_StatusStrip.Items[0].Text = m_TypeDevice.ToString();

            m_Split.Dock = DockStyle.Fill;
            m_TreeSections.Dock = DockStyle.Fill;
            m_TreeSections.HideSelection = false;
            m_TreeSections.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                m_TabControl.SelectedIndex = e.Node.Index;
            };
            m_TabControl.Dock = DockStyle.Fill;
            m_TabControl.SelectedIndexChanged += delegate
            {
                if (m_TabControl.SelectedIndex >= 0 && m_TabControl.SelectedIndex < m_TreeSections.Nodes.Count)
                {
                    m_TreeSections.SelectedNode = m_TreeSections.Nodes[m_TabControl.SelectedIndex];
                }
            };
            m_Split.Panel1.Controls.Add(m_TreeSections);
            m_Split.Panel2.Controls.Add(m_TabControl);

            Controls.Add(m_Split);
            Controls.Add(m_ToolStrip);
            Controls.Add(m_StatusStrip);
            Controls.Add(m_MenuStrip);
            MainMenuStrip = m_MenuStrip;
        }

        /// <summary>
        /// Пункты меню, которые называют флаги настроек, показываются по этим флагам
        /// </summary>
        private void SetVisibleMenu()
        {
            bool bApc = m_TypeDevice == TypeDeviceGM.GMApc || m_TypeDevice == TypeDeviceGM.GMApcV2;
            bool bReadingLog, bFund, bExport, bHelp, bSetTime;
            if (bApc)
            {
                VisibleMenuLogApc log = m_Config.GetTypeProgramLogApc();
                VisibleMenuProgApc prog = m_Config.GetTypeProgramProgApc();
                VisibleMenuSMSApc sms = m_Config.GetTypeProgramSMSApc();
                bReadingLog = log.bReadingLog; bFund = log.bFund; bExport = log.bExport;
                // For Apc, Help is shown when any of the three flag groups asks for it.
                bHelp = log.bHelp || prog.bHelp || sms.bHelp;
                // Apc windows have no time setting item.
                bSetTime = false;
                // These are the only three SMS items, and their order is what the visibility check
                // below indexes.
                AddMenuItem(m_MenuSMS, "Меню для программы", sms.bMenuForProgram);
                AddMenuItem(m_MenuSMS, "Коды сообщений", sms.bCodeMessage);
                AddMenuItem(m_MenuSMS, "Сброс по умолчанию", sms.bResetDefault);
            }
            else
            {
                VisibleMenuLog log = m_Config.GetTypeProgramLog();
                VisibleMenuProg prog = m_Config.GetTypeProgramProg();
                bReadingLog = log.bReadingLog; bFund = log.bFund; bExport = log.bExport;
                bHelp = log.bHelp || prog.bHelp;
                bSetTime = prog.bSetTime;
            }
            AddMenuItem(m_MenuLog, "Чтение журнала", bReadingLog);
            AddMenuItem(m_MenuLog, "Поиск", bFund);
            AddMenuItem(m_MenuLog, "Экспорт", bExport);
            AddMenuItem(m_MenuProg, "Установка времени", bSetTime);
            // A top menu is shown only when at least one of its items is available.
            m_MenuLog.Visible = bReadingLog || bFund || bExport;
            m_MenuProg.Visible = bSetTime;
            // bApc is tested first, so for other types, which add no SMS items, indexes 0 to 2 are
            // never read. Available is read instead of Visible because Visible reports false while
            // the parent drop-down is closed.
            m_MenuSMS.Visible = bApc && m_MenuSMS.DropDownItems.Count > 0 && (m_MenuSMS.DropDownItems[0].Available || m_MenuSMS.DropDownItems[1].Available || m_MenuSMS.DropDownItems[2].Available);
            m_MenuHelp.Visible = bHelp;
        }

        /// <summary>
        /// Пункт обмена с прибором: в окне нет подключения к прибору, поэтому он недоступен
        /// </summary>
        private static void AddMenuItem(ToolStripMenuItem menu, string strText, bool bVisible)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(strText);
            item.Enabled = false;
            // Available holds the item's own flag regardless of whether its menu is open, which
            // the SMS check in SetVisibleMenu relies on.
            item.Available = bVisible;
            menu.DropDownItems.Add(item);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base call raises FormClosing, where handlers may cancel; sizes are saved only
            // when the window really closes.
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                // Point the shared config at the settings file before saving, as every other save
                // does.
                m_Config.PathIniFile(PathSettings);
                m_Config.SaveSizeDialog(this);
                m_Config.SaveSizeSpliter(m_Split);
            }
        }

        #region Создание гридов
        /// <summary>
        /// Добавить грид на вкладку и в список гридов: nColumns столбцов вида kind и nRows строк
        /// того же вида; строки другого вида добавляет AddRows
        /// </summary>
        public DataGridView AddGrid(string strTitle, int nRows, int nColumns, CellKind kind = CellKind.Text)
        {
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.RowHeadersWidth = 140;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            for (int index = 0; index < nColumns; index++)
            {
                DataGridViewColumn column;
                // The column type follows kind. For example, AddGrid(t, 3, 4, CellKind.Bool) makes
                // 4 checkbox columns and 3 rows of 4 checkbox cells.
                if (kind == CellKind.Bool) column = new DataGridViewCheckBoxColumn();
                else if (kind == CellKind.Pass) column = new DataGridViewPassportColumn();
                else if (kind == CellKind.Tel) column = new DataGridViewTelefonColumn();
                else column = new DataGridViewTextBoxColumn();
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                // Passport and telephone editors get wider columns than text and checkbox ones.
                column.Width = (kind == CellKind.Pass || kind == CellKind.Tel) ? 120 : 70;
                grid.Columns.Add(column);
            }
            AddRows(grid, nRows, kind);
            AddPage(strTitle, grid);
            // Listing the grid here lets FillEmptyCells and DefaultDevice reach it.
            m_ListDataGrid.Add(grid);
            return grid;
        }

        /// <summary>
        /// Добавить в конец грида nRows строк с ячейками вида kind
        /// </summary>
        public static DataGridView AddRows(DataGridView grid, int nRows, CellKind kind)
        {
            for (int index = 0; index < nRows; index++)
            {
                // Cells are built one by one rather than through Rows.Add(n), which would use each
                // column's template. This lets a grid hold rows whose kind differs from its
                // columns, such as a Bool row under text columns. With nRows of zero or less,
                // nothing is added.
                DataGridViewRow row = new DataGridViewRow();
                // Each row gets one cell per existing column, so columns must be created before
                // rows.
                for (int column = 0; column < grid.ColumnCount; column++)
                {
                    DataGridViewCell cell;
                    if (kind == CellKind.Bool) cell = new DataGridViewCheckBoxCell();
                    else if (kind == CellKind.Pass) cell = new DataGridViewPassportCell();
                    else if (kind == CellKind.Tel) cell = new DataGridViewTelefonCell();
                    else cell = new DataGridViewTextBoxCell();
                    row.Cells.Add(cell);
                }
                grid.Rows.Add(row);
            }
            return grid;
        }

        /// <summary>
        /// Добавить вкладку с элементом управления
        /// </summary>
        public void AddPage(string strTitle, Control control)
        {
            // The tab and its tree node are always added together, which keeps each node index
            // equal to its tab index for the selection sync.
            TabPage page = new TabPage(strTitle);
            page.Controls.Add(control);
            m_TabControl.TabPages.Add(page);
            m_TreeSections.Nodes.Add(strTitle);
        }

        /// <summary>
        /// Грид журнала: строки добавляются сверху, поэтому строка новой записи остаётся;
        /// по столбцу на заголовок
        /// </summary>
        public DataGridView AddGridLog(string strTitle, string[] strHeader)
        {
            // Zero text rows; the log grid still goes into m_ListDataGrid like any other grid.
            DataGridView grid = AddGrid(strTitle, 0, strHeader.Length);
            for (int index = 0; index < strHeader.Length; index++)
            {
                grid.Columns[index].HeaderText = strHeader[index];
                grid.Columns[index].Width = 110;
            }
            // Re-enabled after AddGrid turned it off; FillEmptyCells skips this new-entry row.
            grid.AllowUserToAddRows = true;
            m_ListGridLog.Add(grid);
            return grid;
        }

        /// <summary>
        /// Заголовки столбцов: strPrefix и номер с nFirst
        /// </summary>
        public static void SetColumnHeaders(DataGridView grid, string strPrefix, int nFirst = 1)
        {
            for (int index = 0; index < grid.ColumnCount; index++)
            {
                // For example, prefix K with nFirst 1 gives K1, K2 and so on; with nFirst 0
                // numbering starts at K0.
                grid.Columns[index].HeaderText = strPrefix + (index + nFirst).ToString();
            }
        }

        /// <summary>
        /// Заголовки строк по порядку
        /// </summary>
        public static void SetRowHeaders(DataGridView grid, int nRowFrom, params string[] strHeaders)
        {
            // Stops at whichever runs out first. With 5 rows, nRowFrom 3 and 4 headers, rows 3 and
            // 4 get the first two headers and the other two are dropped.
            for (int index = 0; index < strHeaders.Length && nRowFrom + index < grid.RowCount; index++)
            {
                grid.Rows[nRowFrom + index].HeaderCell.Value = strHeaders[index];
            }
        }

        /// <summary>
        /// Ячейки, которые значения по умолчанию не задали: флажок - false, текст - пусто.
        /// Телефоны и ключи остаются пустыми: сохранение проверяет их на null
        /// </summary>
        private void FillEmptyCells()
        {
            // Only grids in m_ListDataGrid are filled; the SMS grid sets its own values.
            foreach (DataGridView grid in m_ListDataGrid)
            {
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // The placeholder row of log grids is skipped, so it stays empty.
                    if (row.IsNewRow) continue;
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Values already set, including defaults from DefaultDevice, are kept.
                        if (cell.Value != null || cell is DataGridViewPassportCell || cell is DataGridViewTelefonCell) continue;
                        if (cell is DataGridViewCheckBoxCell) cell.Value = false;
                        else cell.Value = string.Empty;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Создание грида настроек SMS (8 строк, 11 столбцов; столбец 0 - телефоны, столбец 3 - шлейфы)
        /// </summary>
        public static DataGridView CreateGridSMS()
        {
            // The grid is put on no tab and into no list; the caller places it.
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.Columns.Add(new DataGridViewTelefonColumn());
            grid.Columns.Add(new DataGridViewTextBoxColumn());
            grid.Columns.Add(new DataGridViewCheckBoxColumn());
            // Column 3 uses the HS editor, and columns 4 to 10 are checkboxes, giving 11 columns
            // in all.
            grid.Columns.Add(new DataGridViewHSColumn());
            for (int index = 4; index < 11; index++)
            {
                grid.Columns.Add(new DataGridViewCheckBoxColumn());
            }
            grid.Columns[0].HeaderText = "Телефон";
            grid.Columns[0].Width = 120;
            grid.Columns[1].HeaderText = "Абонент";
            grid.Columns[2].HeaderText = "Вкл.";
            grid.Columns[3].HeaderText = "Шлейфы";
            // Как редактор шлейфов HsEdit: 10 флажков по 40
            grid.Columns[3].Width = 400;
            for (int index = 4; index < 11; index++)
            {
                // Index 4 becomes Признак 1 and index 10 becomes Признак 7.
                grid.Columns[index].HeaderText = "Признак " + (index - 3).ToString();
            }
            // Rows.Add(8) uses each column's cell template, so cell types follow the columns.
            grid.Rows.Add(8);
            for (int index = 0; index < 8; index++)
            {
                grid.Rows[index].HeaderCell.Value = (index + 1).ToString();
                // Every cell except the telephone in column 0 gets a value; the telephone is left
                // null, as FillEmptyCells also does for telephones.
                grid.Rows[index].Cells[1].Value = string.Empty;
                // A new HS for each row, so the rows do not share one object.
                grid.Rows[index].Cells[3].Value = new HS();
                grid.Rows[index].Cells[2].Value = false;
                for (int item = 4; item < 11; item++)
                {
                    grid.Rows[index].Cells[item].Value = false;
                }
            }
            return grid;
        }
    }
}
