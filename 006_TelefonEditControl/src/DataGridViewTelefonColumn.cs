using System;
using System.Windows.Forms;

namespace TelefonEditControl
{
    /// <summary>
    /// Column of DataGrid for editing Telefon
    /// </summary>
    public class DataGridViewTelefonColumn : DataGridViewColumn
    {
        /// <summary>
        /// Constructs a datagridview column to use as the parent for TelefonCells
        /// </summary>
        public DataGridViewTelefonColumn() : base(new DataGridViewTelefonCell())
        {
        }
    }
}
