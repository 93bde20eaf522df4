using System;
using System.Windows.Forms;

namespace PassportEditControl
{
    /// <summary>
    /// Column of DataGrid for editing Passport
    /// </summary>
    public class DataGridViewPassportColumn : DataGridViewColumn
    {
        /// <summary>
        /// Constructs a datagridview column to use as the parent for PassportCells
        /// </summary>
        public DataGridViewPassportColumn() : base(new DataGridViewPassportCell())
        {
        }
    }
}
