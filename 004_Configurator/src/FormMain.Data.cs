using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Base;

namespace Configurator
{
    /// <summary>
    /// Загрузка данных, записанных с прибора: заголовок файла и ответы прибора, разобранные в гриды
    /// </summary>
    public partial class FormMain
    {
        /// <summary>
        /// Тип прибора и версии из заголовка загруженного файла (под деревом разделов)
        /// </summary>
        public Label m_LabelDataFile = new Label();

        partial void InitDataFile()
        {
            // У Апц нет модели устройства, ответы разбирать нечем
            ToolStripMenuItem item = new ToolStripMenuItem("Загрузить данные прибора…");
            item.Enabled = m_ReadData != null;
            item.Click += delegate { OpenDataFile(); };
            m_MenuFile.DropDownItems.Add(item);

            m_LabelDataFile.Dock = DockStyle.Bottom;
            m_LabelDataFile.Height = 48;
            m_Split.Panel1.Controls.Add(m_LabelDataFile);
        }

        private void OpenDataFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Данные прибора (*.txt)|*.txt|Все файлы (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    LoadDataFile(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Прочитать файл записанных ответов прибора и разобрать каждый ответ в гриды окна.
        /// Ответ с неверной контрольной суммой отбрасывается (GetData), следующие разбираются.
        /// Ответы конфигурации разбираются, как при чтении конфигурации: запрошенный блок -
        /// блок ответа (байт 6); ответы ключей ТМ - как при чтении ключей: запрошенные ШС и
        /// ключ - из ответа (байты 6 и 7), ШС выше 33 в окне ГМ - порт доступа
        /// </summary>
        public void LoadDataFile(string strPath)
        {
            if (m_ReadData == null) return;
            // Заголовок - только из этого файла: без него читатель записей не берет
            InfoAboutDeviceFromFile.strTypeDevice = string.Empty;
            InfoAboutDeviceFromFile.strVersionSoft = string.Empty;
            InfoAboutDeviceFromFile.strRevisionSoft = string.Empty;
            InfoAboutDeviceFromFile.strVersionHard = string.Empty;
            InfoAboutDeviceFromFile.strRevisionHard = string.Empty;
            List<DataFromFile> listData = new List<DataFromFile>();
            try
            {
                new CReadWriteFile(strPath).ReadTextFile(ref listData);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            m_LabelDataFile.Text = "Прибор: " + InfoAboutDeviceFromFile.strTypeDevice + Environment.NewLine +
                "ПО: " + InfoAboutDeviceFromFile.strVersionSoft + "." + InfoAboutDeviceFromFile.strRevisionSoft + Environment.NewLine +
                "Плата: " + InfoAboutDeviceFromFile.strVersionHard + "." + InfoAboutDeviceFromFile.strRevisionHard;

            // Файл - отдельный сеанс обмена: счетчики записей и флаги с начала, журнал пустой
            State.ResetDefaultState(m_TypeDevice);
            foreach (DataGridView grid in m_ListGridLog)
            {
                grid.Rows.Clear();
            }
            State.bLoadConfig = true;
            // Ячейки пишет разбор ответов, а не правка: обработчик правки ячеек молчит
            m_bFillGrids = true;
            foreach (DataFromFile data in listData)
            {
                try
                {
                    byte[] byData = new byte[data.strInfo.Length / 2];
                    for (int index = 0; index < byData.Length; index++)
                    {
                        byData[index] = Convert.ToByte(data.strInfo.Substring(2 * index, 2), 16);
                    }
                    if (byData.Length > 6 && byData[5] == 0x8D)
                    {
                        State.nNumberSh = byData[6];
                    }
                    if (byData.Length > 7 && byData[5] == 0x9C)
                    {
                        // Ключ порта доступа (грид портов есть у ГМ): ШС ответа - 33 + порт
                        State.offsetForSaveKey = IsGrand() && byData[6] > 33 ? 33 : 0;
                        State.nNumberSh = byData[6] - State.offsetForSaveKey;
                        State.nNumberImemTM = byData[7];
                    }
                    if (m_TypeDevice == TypeDeviceGM.GM125)
                    {
                        // Записи журнала (0x86) DATA пишет в первый грид списка - в грид журнала
                        m_ReadData.GetData125(byData, m_TypeDevice, m_ListGridLog, m_InfoCountData);
                    }
                    else
                    {
                        // Журнал: записи после опознания разбирает ветка того вида, который опознание
                        // задало (State.TypeDev); новое опознание (0x9F) - снова ветка журнала
                        bool bLogDevice = m_TypeDevice == TypeDeviceGM.GMLog && State.TypeDev != TypeDeviceGM.Unidentified && byData[5] != 0x9F;
                        m_ReadData.GetData(byData, bLogDevice ? State.TypeDev : m_TypeDevice, m_ListDataGrid, m_InfoCountData);
                    }
                }
                catch (Exception ex)
                {
                    CError.WriteErrorFile(ex, true);
                }
            }
            State.bLoadConfig = false;
            m_bFillGrids = false;
            // Гриды, которые разбор не пишет (тип реле и ключей), - по модели, как после чтения конфигурации
            if (m_TypeDevice != TypeDeviceGM.GMPOST && m_TypeDevice != TypeDeviceGM.GMLog)
            {
                ShowModel();
            }
        }
    }
}
