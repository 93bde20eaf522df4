using System;
using System.Windows.Forms;

namespace HSEditControl
{
    /// <summary>
    /// Column of DataGrid for editing HS
    /// </summary>
    public class DataGridViewHSColumn : DataGridViewColumn
    {

        /// <summary>
        /// Constructs a datagridview column to use as teh parent for HSCells
        /// </summary>
        public DataGridViewHSColumn() : base(new DataGridViewHSCell())
        {
        }

        /// <summary>
        /// Must have override for CellTemplate
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            // The constructor seeds this with a new DataGridViewHSCell, so rows added to the grid
            // get that cell type unless the template is replaced.
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // make sure that the cell is of correct type (or at least inherited like that)
                if (value != null &&
                    !typeof(DataGridViewHSCell).IsAssignableFrom(value.GetType()))
                {
                    throw new
                        InvalidCastException("Cell must be a PassportCell");
                }
                // A null template skips the type check and is passed to the base as is.
                base.CellTemplate = value;
            }
        }
    }
}
