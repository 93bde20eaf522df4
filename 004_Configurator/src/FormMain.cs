using System.Drawing;
using System.Windows.Forms;
using HSEditControl;
using TelefonEditControl;

namespace Configurator
{
    /// <summary>
    /// Главное окно программы
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Грид настроек SMS: 8 телефонов, 11 признаков
        /// </summary>
        public DataGridView m_DataGridSMS;

        public FormMain()
        {
            Text = "Конфигуратор";
            ClientSize = new Size(900, 500);
            m_DataGridSMS = CreateGridSMS();
            Controls.Add(m_DataGridSMS);
        }

        /// <summary>
        /// Создание грида настроек SMS (8 строк, 11 столбцов; столбец 0 - телефоны, столбец 3 - шлейфы)
        /// </summary>
        public static DataGridView CreateGridSMS()
        {
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.Columns.Add(new DataGridViewTelefonColumn());
            grid.Columns.Add(new DataGridViewTextBoxColumn());
            grid.Columns.Add(new DataGridViewCheckBoxColumn());
            grid.Columns.Add(new DataGridViewHSColumn());
            for (int index = 4; index < 11; index++)
            {
                grid.Columns.Add(new DataGridViewCheckBoxColumn());
            }
            grid.Columns[0].HeaderText = "Телефон";
            grid.Columns[1].HeaderText = "Абонент";
            grid.Columns[2].HeaderText = "Вкл.";
            grid.Columns[3].HeaderText = "Шлейфы";
            grid.Columns[3].Width = 250;
            for (int index = 4; index < 11; index++)
            {
                grid.Columns[index].HeaderText = "Признак " + (index - 3).ToString();
            }
            grid.Rows.Add(8);
            for (int index = 0; index < 8; index++)
            {
                grid.Rows[index].HeaderCell.Value = (index + 1).ToString();
                grid.Rows[index].Cells[1].Value = string.Empty;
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
