/*
 * Edits a POST configuration: 30 ШС held in m_ListShPost, a plan image, and up to 125 sensor
 * points placed on the plan by mouse click, all written to and read from a binary file through
 * m_Config. InitPost runs only for GMPOST. It fills the list before the plan page and grid are
 * built, because every grid row maps to the ШС with the same index. Edits flow both ways: grid
 * cells and the type combo write into the list, while FillGridShPost, PlaceSensorPost and
 * SetTypShPost write back into the controls with m_bFillShPost set, so that the controls' own
 * change events do not feed back. m_nShPost tracks the selected ШС, which receives clicked sensors
 * and drives the label, combo and symbol.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Base;

namespace Configurator
{
    /// <summary>
    /// Система ПОСТ: бинарный файл конфигурации (CReadAndSaveConfig) и план с датчиками ШС
    /// </summary>
    public partial class FormMain
    {
        /// <summary>
        /// ШС устройства в файле ПОСТ и места для датчиков устройства
        /// </summary>
        public const int m_nCountShPost = 30;
        /// <summary>
        /// This limit applies to the total number of sensors across all ШС, not per ШС:
        /// PlaceSensorPost refuses more, and OpenPost reads no more.
        /// </summary>
        public const int m_nCountSensorPost = 125;
        /// <summary>
        /// Сигнатура заголовка файла ПОСТ ("POST")
        /// </summary>
        private const int m_nSignaturePost = 0x54534F50;
        /// <summary>
        /// Названия типов ШС по порядку TypeZone125; неиспользуемому ШС GetTextTypSH имени не даёт
        /// </summary>
        private static readonly string[] m_strTypShPost = { "Не используется", "Охр", "Пож", "Тех" };

        /// <summary>
        /// One entry per ШС, with index 0..29 equal to the grid row. InitPost creates the entries
        /// once and NewPost resets them in place; they are never replaced.
        /// </summary>
        public List<ConfigShDevPostBase> m_ListShPost = new List<ConfigShDevPostBase>();
        /// <summary>
        /// Null means there is no plan; SavePost then writes an empty image.
        /// </summary>
        public Image m_ImagePost;
        /// <summary>
        /// The picture sizes itself to the image (AutoSize), so click coordinates are image pixels
        /// and are stored as such.
        /// </summary>
        public PictureBox m_PicturePost = new PictureBox();
        /// <summary>
        /// Знак датчиков выбранного ШС; его размер задаёт размер знаков на плане
        /// </summary>
        public PictureBox m_PictureSensorPost = new PictureBox();
        public Label m_LabelShPost = new Label();
        /// <summary>
        /// Six columns: name, type text, three flags and sensor count; only the name and the flags
        /// are editable.
        /// </summary>
        public DataGridView m_GridShPost = new DataGridView();
        public TextBox m_TextDescriptionPost = new TextBox();
        public TextBox m_TextPasswordPost = new TextBox();
        /// <summary>
        /// Тип выбранного ШС (ячейке выбора в гриде Mono значение не показывает)
        /// </summary>
        public ComboBox m_ComboTypShPost = new ComboBox();
        /// <summary>
        /// Выбранный ШС: ему достаются датчики, поставленные щелчком по плану
        /// </summary>
        private int m_nShPost = 0;
        /// <summary>
        /// Грид ШС заполняется из списка: изменения ячеек в список не пишутся
        /// </summary>
        private bool m_bFillShPost = false;

        /// <summary>
        /// Returns at once for any other device type, so the POST menu items, page and ШС list
        /// exist only for GMPOST. The list is filled before the page is built, and FillGridShPost
        /// runs last, once CreatePagePost has created the 30 rows it writes into.
        /// </summary>
        partial void InitPost()
        {
            if (m_TypeDevice != TypeDeviceGM.GMPOST)
            {
                return;
            }
            for (int index = 0; index < m_nCountShPost; index++)
            {
                m_ListShPost.Add(new ConfigShDevPostBase());
            }
            // These items are appended to the end of the m_MenuFile drop-down.
            m_MenuFile.DropDownItems.Add("Новый", null, delegate { NewPost(); });
            m_MenuFile.DropDownItems.Add("Открыть…", null, delegate
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = "Открыть конфигурацию ПОСТ";
                    dlg.Filter = "Конфигурация ПОСТ (*.bin)|*.bin|Все файлы (*.*)|*.*";
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            // Read errors are logged and shown; by then OpenPost has already
                            // closed the file and refreshed the view in its finally block.
                            OpenPost(dlg.FileName);
                        }
                        catch (Exception exp)
                        {
                            CError.WriteErrorFile(exp);
                            MessageBox.Show(exp.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
            });
            m_MenuFile.DropDownItems.Add("Сохранить…", null, delegate
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Title = "Сохранить конфигурацию ПОСТ";
                    dlg.Filter = "Конфигурация ПОСТ (*.bin)|*.bin";
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // Commits a cell still being edited, so that CellValueChanged copies it
                        // into the list before the save.
                        m_GridShPost.EndEdit();
                        SavePost(dlg.FileName);
                    }
                }
            });
            AddPage("План", CreatePagePost());
            FillGridShPost();
        }

        /// <summary>
        /// Вкладка плана: план с прокруткой, справа описание, пароль, выбор плана и грид ШС
        /// </summary>
        private Control CreatePagePost()
        {
            Panel panelPage = new Panel();
            panelPage.Dock = DockStyle.Fill;

            Panel panelPlan = new Panel();
            panelPlan.Dock = DockStyle.Fill;
            // AutoScroll together with the AutoSize picture lets a plan larger than the panel
            // scroll.
            panelPlan.AutoScroll = true;
            panelPlan.BackColor = Color.White;
            m_PicturePost.SizeMode = PictureBoxSizeMode.AutoSize;
            m_PicturePost.Paint += PaintPlanPost;
            m_PicturePost.MouseClick += delegate(object sender, MouseEventArgs e)
            {
                PlaceSensorPost(e.X, e.Y);
            };
            panelPlan.Controls.Add(m_PicturePost);

            Panel panelSide = new Panel();
            panelSide.Dock = DockStyle.Right;
            panelSide.Width = 500;

            m_GridShPost.Dock = DockStyle.Fill;
            m_GridShPost.AllowUserToAddRows = false;
            m_GridShPost.AllowUserToDeleteRows = false;
            m_GridShPost.AllowUserToResizeRows = false;
            m_GridShPost.RowHeadersWidth = 38;
            m_GridShPost.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewTextBoxColumn columnName = new DataGridViewTextBoxColumn();
            columnName.HeaderText = "Имя";
            // Name input is limited to ConfigShDevPostBase.m_nSizeDescription, the same size that
            // SavePost passes for the names in the file.
            columnName.MaxInputLength = ConfigShDevPostBase.m_nSizeDescription;
            columnName.Width = 85;
            DataGridViewTextBoxColumn columnTyp = new DataGridViewTextBoxColumn();
            columnTyp.HeaderText = "Тип";
            columnTyp.ReadOnly = true;
            columnTyp.Width = 120;
            m_GridShPost.Columns.Add(columnName);
            m_GridShPost.Columns.Add(columnTyp);
            foreach (string str in new string[] { "Активен", "Вручную", "1 датчик" })
            {
                DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
                column.HeaderText = str;
                column.Width = 58;
                m_GridShPost.Columns.Add(column);
            }
            DataGridViewTextBoxColumn columnCount = new DataGridViewTextBoxColumn();
            columnCount.HeaderText = "Датчиков";
            columnCount.ReadOnly = true;
            columnCount.Width = 60;
            m_GridShPost.Columns.Add(columnCount);
            // Sorting is turned off so that row n always stays ШС n, which ReadRowShPost,
            // FillGridShPost and PlaceSensorPost rely on.
            foreach (DataGridViewColumn column in m_GridShPost.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // AllowUserToAddRows is false, so there are exactly 30 rows and no extra new-row line.
            m_GridShPost.Rows.Add(m_nCountShPost);
            for (int index = 0; index < m_nCountShPost; index++)
            {
                m_GridShPost.Rows[index].HeaderCell.Value = (index + 1).ToString();
            }
            // Флажок пишется в ШС сразу: Mono меняет значение ячейки флажка лишь по окончании правки
            m_GridShPost.CellMouseUp += delegate(object sender, DataGridViewCellMouseEventArgs e)
            {
                // Columns 2..5 are the three flags and the read-only count; edits of the name and
                // type columns finish normally.
                if (e.ColumnIndex > 1)
                {
                    m_GridShPost.EndEdit();
                }
            };
            m_GridShPost.CellValueChanged += delegate(object sender, DataGridViewCellEventArgs e)
            {
                // RowIndex -1 is the header row, and updates made during a fill are skipped
                // through the flag.
                if (!m_bFillShPost && e.RowIndex >= 0)
                {
                    ReadRowShPost(e.RowIndex);
                }
            };
            m_GridShPost.CurrentCellChanged += delegate
            {
                // CurrentCell is null when the grid has no current cell; the previously selected
                // ШС then stays selected.
                if (m_GridShPost.CurrentCell != null)
                {
                    m_nShPost = m_GridShPost.CurrentCell.RowIndex;
                    ShowAuswahlPost();
                }
            };

            Panel panelTop = new Panel();
            panelTop.Dock = DockStyle.Top;
            panelTop.Height = 150;
            Label labelDescription = new Label();
            labelDescription.Text = "Описание:";
            labelDescription.SetBounds(5, 8, 75, 20);
            m_TextDescriptionPost.SetBounds(85, 5, 405, 22);
            m_TextDescriptionPost.MaxLength = 256;
            Label labelPassword = new Label();
            labelPassword.Text = "Пароль:";
            labelPassword.SetBounds(5, 36, 75, 20);
            m_TextPasswordPost.SetBounds(85, 33, 405, 22);
            m_TextPasswordPost.MaxLength = 32;
            Button buttonImage = new Button();
            buttonImage.Text = "План из файла…";
            buttonImage.SetBounds(5, 62, 150, 26);
            buttonImage.Click += delegate
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = "План";
                    dlg.Filter = "Изображения|*.png;*.jpg;*.jpeg;*.bmp;*.gif|Все файлы (*.*)|*.*";
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            LoadImagePost(dlg.FileName);
                        }
                        catch (Exception exp)
                        {
                            CError.WriteErrorFile(exp);
                            MessageBox.Show(exp.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
            };
            Label labelTyp = new Label();
            labelTyp.Text = "Тип ШС:";
            labelTyp.SetBounds(5, 96, 75, 20);
            m_ComboTypShPost.DropDownStyle = ComboBoxStyle.DropDownList;
            m_ComboTypShPost.Items.AddRange(m_strTypShPost);
            m_ComboTypShPost.SetBounds(85, 93, 160, 22);
            // The item order matches m_strTypShPost and TypeZone125, so SelectedIndex casts
            // straight to the type; -1 (no selection) is ignored.
            m_ComboTypShPost.SelectedIndexChanged += delegate
            {
                if (!m_bFillShPost && m_ComboTypShPost.SelectedIndex >= 0)
                {
                    SetTypShPost((TypeZone125)m_ComboTypShPost.SelectedIndex);
                }
            };
            m_PictureSensorPost.SetBounds(8, 123, 20, 20);
            m_PictureSensorPost.Paint += delegate(object sender, PaintEventArgs e)
            {
                PaintAuswahlPost(e.Graphics);
            };
            m_LabelShPost.SetBounds(35, 125, 455, 20);
            panelTop.Controls.AddRange(new Control[] { labelDescription, m_TextDescriptionPost, labelPassword, m_TextPasswordPost,
                                                       buttonImage, labelTyp, m_ComboTypShPost, m_PictureSensorPost, m_LabelShPost });

            // Each Fill control is added before its docked neighbour, so the neighbour added later
            // docks first and the Fill control takes the remaining space.
            panelSide.Controls.Add(m_GridShPost);
            panelSide.Controls.Add(panelTop);
            panelPage.Controls.Add(panelPlan);
            panelPage.Controls.Add(panelSide);
            return panelPage;
        }

        #region Конфигурация ПОСТ
        /// <summary>
        /// Новая конфигурация: ШС по умолчанию без датчиков, без плана, описания и пароля
        /// </summary>
        public void NewPost()
        {
            // The ШС are reset in place, so the list and its row mapping stay the same; the grid
            // and plan are then redrawn from the reset list.
            foreach (ConfigShDevPostBase sh in m_ListShPost)
            {
                sh.Default();
            }
            m_ImagePost = null;
            m_TextDescriptionPost.Text = string.Empty;
            m_TextPasswordPost.Text = string.Empty;
            FillGridShPost();
            ShowImagePost();
        }

        /// <summary>
        /// План из файла изображения
        /// </summary>
        public void LoadImagePost(string strPath)
        {
            // The file is read fully into memory first, so it is not held open afterwards; the
            // MemoryStream is not disposed and lives on with the image.
            m_ImagePost = Image.FromStream(new MemoryStream(File.ReadAllBytes(strPath)));
            ShowImagePost();
        }

        /// <summary>
        /// Записать файл ПОСТ: заголовок, пароль, описание, план (PNG), ШС с именами,
        /// датчики всех ШС в таблице устройства и их число
        /// </summary>
        public void SavePost(string strPath)
        {
            // The array is empty when there is no plan, so byImage.Length is 0 and the sensor
            // records follow with no image bytes.
            byte[] byImage = new byte[0];
            if (m_ImagePost != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    m_ImagePost.Save(stream, ImageFormat.Png);
                    byImage = stream.ToArray();
                }
            }
            int nSizeDescription = ConfigShDevPostBase.m_nSizeDescription;
            HeadFileMGPost head = new HeadFileMGPost();
            head.m_nSignature = m_nSignaturePost;
            head.m_nVersion = 1;
            head.m_nCountSh = m_nCountShPost;
            head.m_nCountDev = 0;

            // The write order matters: header, password, description and image come first, then
            // the ШС and the sensors, whose positions depend on the image size. OpenPost reads
            // everything back in the same order.
            m_Config.OpenBinaryFile(strPath, FileMode.Create);
            m_Config.SetHeadBinaryFile(head);
            m_Config.SaveHeadBinaryFile();
            m_Config.SavePasswordBinaryFile(m_TextPasswordPost.Text);
            m_Config.SaveDescriptionBinaryFile(m_TextDescriptionPost.Text);
            // План лежит за всеми 30 ШС с описаниями по 24 символа: там его место по остальным частям файла
            m_Config.SaveImageBinaryFile(byImage, nSizeDescription, m_nCountShPost, 0);
            // nSensor numbers the sensors across all ШС in turn: for example, two sensors of ШС 1
            // and one of ШС 2 get slots 0, 1 and 2.
            int nSensor = 0;
            for (int nSh = 0; nSh < m_nCountShPost; nSh++)
            {
                ConfigShDevPostBase sh = m_ListShPost[nSh];
                ConfigShDevBin config = new ConfigShDevBin();
                config.m_TypSh = sh.m_TypSh;
                config.m_byteAktiv = sh.m_byteAktiv;
                config.m_byteAktivManuel = sh.m_byteAktivManuel;
                config.m_byteNurEinSensor = sh.m_byteNurEinSensor;
                m_Config.SaveConfigDevBinaryFile(config, sh.m_strName, nSh);
                foreach (CoordSensor sensor in sh.m_Sensor)
                {
                    ConfigSensorDevBin sensorBin = new ConfigSensorDevBin();
                    sensorBin.m_nX = sensor.m_nX;
                    sensorBin.m_nY = sensor.m_nY;
                    sensorBin.m_nNummerSh = nSh;
                    // The sensor type byte is copied from its ШС; OpenPost does not read it back
                    // and takes the type from the ШС instead.
                    sensorBin.m_byteTyp = (byte)sh.m_TypSh;
                    sensorBin.m_strText = sensor.m_strText;
                    // byImage.Length is passed so that the sensor records are placed after the
                    // image bytes; OpenPost passes the length of the image it read for the same
                    // reason.
                    m_Config.SaveConfigSensorBinaryFile(sensorBin, byImage.Length, nSizeDescription, 0, nSensor);
                    nSensor++;
                }
            }
            // The total is written after the loop, once every sensor has been counted.
            m_Config.SaveConfigAnzahlSensorMAGBinaryFile(nSensor, byImage.Length, nSizeDescription, 0);
            m_Config.CloseBinaryFile();
        }

        /// <summary>
        /// Прочитать файл ПОСТ, записанный SavePost
        /// </summary>
        public void OpenPost(string strPath)
        {
            // Resets first, so the sensors read below start from empty lists and no earlier plan
            // stays shown when the file has none.
            NewPost();
            int nSizeDescription = ConfigShDevPostBase.m_nSizeDescription;
            m_Config.OpenBinaryFile(strPath, FileMode.Open);
            try
            {
                m_TextPasswordPost.Text = m_Config.GetPasswordBinaryFile();
                m_TextDescriptionPost.Text = m_Config.GetDescriptionDevBinaryFile();
                Stream stream = null;
                m_Config.ReadImageBinaryFile(ref stream, nSizeDescription, m_nCountShPost, 0);
                int nSizeImage = 0;
                // A missing or empty image keeps nSizeImage at 0, which matches a file saved
                // without a plan.
                if (stream != null && stream.Length > 0)
                {
                    nSizeImage = (int)stream.Length;
                    m_ImagePost = Image.FromStream(stream);
                }
                for (int nSh = 0; nSh < m_nCountShPost; nSh++)
                {
                    ConfigShDevPostBase sh = m_ListShPost[nSh];
                    ConfigShDevBin config = new ConfigShDevBin();
                    string strName = string.Empty;
                    m_Config.ReadConfigDevBinaryFile(ref config, ref strName, nSh);
                    sh.m_TypSh = config.m_TypSh;
                    sh.m_byteAktiv = config.m_byteAktiv;
                    sh.m_byteAktivManuel = config.m_byteAktivManuel;
                    sh.m_byteNurEinSensor = config.m_byteNurEinSensor;
                    sh.m_strName = strName;
                }
                int nAnzahl = 0;
                m_Config.ReadConfigAnzahlSensorMAGBinaryFile(ref nAnzahl, nSizeImage, nSizeDescription, 0);
                // Both the stored count and the limit of 125 bound the loop, so a larger count
                // still reads only 125 records.
                for (int index = 0; index < nAnzahl && index < m_nCountSensorPost; index++)
                {
                    ConfigSensorDevBin sensorBin = new ConfigSensorDevBin();
                    m_Config.ReadConfigSensorBinaryFile(ref sensorBin, nSizeImage, nSizeDescription, index);
                    // A record whose ШС number lies outside 0..29 is dropped, and the index still
                    // moves on.
                    if (sensorBin.m_nNummerSh >= 0 && sensorBin.m_nNummerSh < m_nCountShPost)
                    {
                        CoordSensor sensor = new CoordSensor();
                        sensor.m_nX = sensorBin.m_nX;
                        sensor.m_nY = sensorBin.m_nY;
                        sensor.m_strText = sensorBin.m_strText ?? string.Empty;
                        m_ListShPost[sensorBin.m_nNummerSh].m_Sensor.Add(sensor);
                    }
                }
            }
            finally
            {
                // The file is closed and the controls refreshed even when reading fails, so
                // whatever was read before an error stays shown.
                m_Config.CloseBinaryFile();
                FillGridShPost();
                ShowImagePost();
            }
        }
        #endregion

        #region ШС и датчики на плане
        /// <summary>
        /// Выбранный ШС: номер, имя и признак одного датчика
        /// </summary>
        public AuswahlSensorPost GetAuswahlPost()
        {
            // m_nZiel is simply m_nShPost; callers use the returned copies of the name and flag.
            ConfigShDevPostBase sh = m_ListShPost[m_nShPost];
            return new AuswahlSensorPost(m_nShPost, sh.m_strName, sh.m_byteNurEinSensor);
        }

        /// <summary>
        /// Поставить датчик выбранного ШС в точку плана и выделить его. Датчик ШС с одним датчиком
        /// переносится; у неиспользуемого ШС датчиков нет
        /// </summary>
        public void PlaceSensorPost(int nX, int nY)
        {
            AuswahlSensorPost auswahl = GetAuswahlPost();
            ConfigShDevPostBase sh = m_ListShPost[auswahl.m_nZiel];
            // A click made while an unused ШС is selected adds nothing.
            if (sh.m_TypSh == TypeZone125.eNotUse)
            {
                return;
            }
            // For a single-sensor ШС the old point is removed before counting, so it can be moved
            // even at the limit: a total of 125 that includes its one sensor drops to 124, and the
            // new point is accepted.
            if (auswahl.m_byteNurEinSensor != 0)
            {
                sh.m_Sensor.Clear();
            }
            int nCount = 0;
            foreach (ConfigShDevPostBase shPost in m_ListShPost)
            {
                nCount += shPost.m_Sensor.Count;
            }
            // At 125 sensors any further click is ignored without a message.
            if (nCount >= m_nCountSensorPost)
            {
                return;
            }
            // Only the new sensor ends up selected on the plan.
            foreach (ConfigShDevPostBase shPost in m_ListShPost)
            {
                foreach (CoordSensor sensorPost in shPost.m_Sensor)
                {
                    sensorPost.m_bSelect = false;
                }
            }
            CoordSensor sensor = new CoordSensor();
            sensor.m_nX = nX;
            sensor.m_nY = nY;
            sensor.m_bSelect = true;
            // The label is the 1-based ШС number: m_nZiel 4 gives "5".
            sensor.m_strText = (auswahl.m_nZiel + 1).ToString();
            sh.m_Sensor.Add(sensor);
            // The guard keeps CellValueChanged from re-reading the whole row for this count
            // update.
            m_bFillShPost = true;
            m_GridShPost.Rows[auswahl.m_nZiel].Cells[5].Value = sh.m_Sensor.Count.ToString();
            m_bFillShPost = false;
            m_PicturePost.Invalidate();
        }

        /// <summary>
        /// Строки грида из ШС
        /// </summary>
        private void FillGridShPost()
        {
            // The guard stays set for the whole fill, so the 30 × 6 cell writes do not each call
            // ReadRowShPost.
            m_bFillShPost = true;
            for (int nSh = 0; nSh < m_nCountShPost; nSh++)
            {
                ConfigShDevPostBase sh = m_ListShPost[nSh];
                DataGridViewCellCollection cells = m_GridShPost.Rows[nSh].Cells;
                cells[0].Value = sh.m_strName;
                // The type text is looked up in m_strTypShPost by enum value.
                cells[1].Value = m_strTypShPost[(int)sh.m_TypSh];
                cells[2].Value = sh.m_byteAktiv != 0;
                cells[3].Value = sh.m_byteAktivManuel != 0;
                cells[4].Value = sh.m_byteNurEinSensor != 0;
                cells[5].Value = sh.m_Sensor.Count.ToString();
            }
            m_bFillShPost = false;
            // Runs after the fill, so the label, combo and symbol match the refreshed list.
            ShowAuswahlPost();
        }

        /// <summary>
        /// Тип выбранного ШС
        /// </summary>
        private void SetTypShPost(TypeZone125 typ)
        {
            // Only the type changes; the ШС keeps its sensors, which are redrawn in the new shape.
            // A ШС set to unused keeps its sensors too: they are not drawn, but they still count
            // toward 125 and are still saved.
            m_ListShPost[m_nShPost].m_TypSh = typ;
            m_bFillShPost = true;
            m_GridShPost.Rows[m_nShPost].Cells[1].Value = m_strTypShPost[(int)typ];
            m_bFillShPost = false;
            ShowAuswahlPost();
            m_PicturePost.Invalidate();
        }

        /// <summary>
        /// ШС из строки грида: имя, признаки активности и одного датчика
        /// </summary>
        private void ReadRowShPost(int nSh)
        {
            ConfigShDevPostBase sh = m_ListShPost[nSh];
            DataGridViewCellCollection cells = m_GridShPost.Rows[nSh].Cells;
            // Convert maps a null cell to "" and false, so a cleared name becomes empty and an
            // unset box gives 0.
            sh.m_strName = Convert.ToString(cells[0].Value);
            sh.m_byteAktiv = (byte)(Convert.ToBoolean(cells[2].Value) ? 1 : 0);
            sh.m_byteAktivManuel = (byte)(Convert.ToBoolean(cells[3].Value) ? 1 : 0);
            sh.m_byteNurEinSensor = (byte)(Convert.ToBoolean(cells[4].Value) ? 1 : 0);
            // The active flag changes the fill on the plan and in the symbol, hence both repaints.
            ShowAuswahlPost();
            m_PicturePost.Invalidate();
        }

        private void ShowImagePost()
        {
            // With AutoSize the picture resizes to the new image, and null clears the plan.
            m_PicturePost.Image = m_ImagePost;
            m_PicturePost.Invalidate();
        }

        /// <summary>
        /// Тип, подпись и знак выбранного ШС
        /// </summary>
        private void ShowAuswahlPost()
        {
            AuswahlSensorPost auswahl = GetAuswahlPost();
            // Setting SelectedIndex raises SelectedIndexChanged; the guard stops that event from
            // calling SetTypShPost again.
            m_bFillShPost = true;
            m_ComboTypShPost.SelectedIndex = (int)m_ListShPost[auswahl.m_nZiel].m_TypSh;
            m_bFillShPost = false;
            // Produces, for example, "ШС 3: Склад (Пож)".
            m_LabelShPost.Text = "ШС " + (auswahl.m_nZiel + 1).ToString() + ": " + auswahl.m_strName + " (" + m_strTypShPost[(int)m_ListShPost[auswahl.m_nZiel].m_TypSh] + ")";
            m_PictureSensorPost.Invalidate();
        }

        /// <summary>
        /// Датчики всех ШС на плане: фигура по типу ШС, заливка цветом типа у активного ШС,
        /// выделенный датчик - ещё и толстым контуром
        /// </summary>
        private void PaintPlanPost(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            foreach (ConfigShDevPostBase sh in m_ListShPost)
            {
                // Unused ШС are skipped, so their sensors stay in the list but are not drawn.
                if (sh.m_TypSh == TypeZone125.eNotUse)
                {
                    continue;
                }
                // GetColorSH is indexed from 0 over the used types, hence the minus one: in the
                // order of m_strTypShPost the first used type maps to index 0.
                Color clr = m_ReadData.GetColorSH((int)sh.m_TypSh - 1);
                bool bAktiv = sh.m_byteAktiv != 0;
                foreach (CoordSensor sensor in sh.m_Sensor)
                {
                    // eAlarm draws squares, eFire draws triangles and any other used type draws
                    // circles; the selection outline is drawn over the fill.
                    if (sh.m_TypSh == TypeZone125.eAlarm)
                    {
                        CPaintSensor.ErstellungQuadratColor(m_PictureSensorPost, ref g, sensor, clr, bAktiv);
                        if (sensor.m_bSelect) CPaintSensor.ErstellungQuadrat(m_PictureSensorPost, ref g, sensor);
                    }
                    else if (sh.m_TypSh == TypeZone125.eFire)
                    {
                        CPaintSensor.ErstellungDreieckColor(m_PictureSensorPost, ref g, sensor, clr, bAktiv);
                        if (sensor.m_bSelect) CPaintSensor.ErstellungDreieck(m_PictureSensorPost, ref g, sensor);
                    }
                    else
                    {
                        CPaintSensor.ErstellungKreisColor(m_PictureSensorPost, ref g, sensor, clr, bAktiv);
                        if (sensor.m_bSelect) CPaintSensor.ErstellungKreis(m_PictureSensorPost, ref g, sensor);
                    }
                }
            }
        }

        /// <summary>
        /// Знак датчиков выбранного ШС
        /// </summary>
        private void PaintAuswahlPost(Graphics g)
        {
            ConfigShDevPostBase sh = m_ListShPost[m_nShPost];
            if (sh.m_TypSh == TypeZone125.eNotUse)
            {
                return;
            }
            // Uses the same type-to-shape and colour rule as PaintPlanPost, drawn once as the
            // symbol of the selected ШС.
            Color clr = m_ReadData.GetColorSH((int)sh.m_TypSh - 1);
            bool bAktiv = sh.m_byteAktiv != 0;
            if (sh.m_TypSh == TypeZone125.eAlarm) CPaintSensor.ErstellungInformationQuadratColor(m_PictureSensorPost, ref g, clr, bAktiv);
            else if (sh.m_TypSh == TypeZone125.eFire) CPaintSensor.ErstellungInformationDreieckColor(m_PictureSensorPost, ref g, clr, bAktiv);
            else CPaintSensor.ErstellungInformationKreisColor(m_PictureSensorPost, ref g, clr, bAktiv);
        }
        #endregion
    }
}
