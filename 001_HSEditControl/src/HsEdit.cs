/*
 * A grid cell editing control that shows the thirty loops of an HS value as thirty check boxes,
 * laid out in three rows of ten. The grid hands it an HS through EditingControlFormattedValue, and
 * SetupControls copies that value into the boxes while m_bSetup mutes their change events. A user
 * click then sets m_bValueChanged and marks the grid's current cell dirty. When the grid reads the
 * formatted value back, GetHS builds a new HS from the boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HSEditControl
{
	/// <summary>
	/// The editing control of DataGridViewHSCell: one check box per loop
	/// </summary>
	public class HsEdit : UserControl, IDataGridViewEditingControl
	{
		/// <summary>
		/// SetupControls and GetHS spell out exactly thirty HS fields, so this count and those
		/// lists must change together.
		/// </summary>
		private const int COUNT_SH = 30;
		private const int COUNT_IN_ROW = 10;
		private readonly CheckBox[] m_CheckSh = new CheckBox[COUNT_SH];
		private DataGridView m_DataGridView;
		private int m_nRowIndex;
		private bool m_bValueChanged;
		private bool m_bSetup;

		/// <summary>
		/// Constructs the editor with all thirty loops off
		/// </summary>
		public HsEdit()
		{
			for (int index = 0; index < COUNT_SH; index++)
			{
				CheckBox check = new CheckBox();
				check.Text = (index + 1).ToString();
				check.AutoSize = false;
				check.Size = new Size(40, 20);
				// Box 13 goes to column 13 % 10 = 3 and row 13 / 10 = 1, that is, to the point
				// (120, 20).
				check.Location = new Point((index % COUNT_IN_ROW) * 40, (index / COUNT_IN_ROW) * 20);
				check.CheckedChanged += new EventHandler(OnCheckedChanged);
				m_CheckSh[index] = check;
				Controls.Add(check);
			}
			// The control covers the whole grid of boxes: 10 * 40 = 400 pixels wide and 3 * 20 =
			// 60 pixels high.
			Size = new Size(COUNT_IN_ROW * 40, (COUNT_SH / COUNT_IN_ROW) * 20);
		}

		/// <summary>
		/// Shows the loops of hs in the check boxes
		/// </summary>
		public void SetupControls(HS hs)
		{
			// Array index k holds hs.Number{k}, and index 0 holds hs.Number, so the array order
			// matches the box order.
			string[] states = new string[]
			{
				hs.Number, hs.Number1, hs.Number2, hs.Number3, hs.Number4, hs.Number5, hs.Number6, hs.Number7, hs.Number8, hs.Number9,
				hs.Number10, hs.Number11, hs.Number12, hs.Number13, hs.Number14, hs.Number15, hs.Number16, hs.Number17, hs.Number18, hs.Number19,
				hs.Number20, hs.Number21, hs.Number22, hs.Number23, hs.Number24, hs.Number25, hs.Number26, hs.Number27, hs.Number28, hs.Number29
			};
			// The flag makes OnCheckedChanged ignore the Checked changes below, so loading a value
			// does not count as an edit or dirty the cell.
			m_bSetup = true;
			for (int index = 0; index < COUNT_SH; index++)
			{
				// Convert.ToBoolean accepts "true" and "false" in any letter case and turns null
				// into false; any other text throws FormatException.
				m_CheckSh[index].Checked = Convert.ToBoolean(states[index]);
			}
			m_bSetup = false;
		}

		/// <summary>
		/// The loops of the check boxes as a new HS
		/// </summary>
		private HS GetHS()
		{
			string[] s = new string[COUNT_SH];
			for (int index = 0; index < COUNT_SH; index++)
			{
				// "True" becomes "true", the same text SetupControls parses back, so a value
				// survives a round trip unchanged.
				s[index] = m_CheckSh[index].Checked.ToString().ToLower();
			}
			return new HS(s[0], s[1], s[2], s[3], s[4], s[5], s[6], s[7], s[8], s[9],
				s[10], s[11], s[12], s[13], s[14], s[15], s[16], s[17], s[18], s[19],
				s[20], s[21], s[22], s[23], s[24], s[25], s[26], s[27], s[28], s[29]);
		}

		private void OnCheckedChanged(object sender, EventArgs e)
		{
			if (m_bSetup) return;
			m_bValueChanged = true;
			if (m_DataGridView != null)
			{
				// Telling the grid that the cell has an uncommitted edit makes it pull the value
				// from this control when the edit is committed.
				m_DataGridView.NotifyCurrentCellDirty(true);
			}
		}

		#region IDataGridViewEditingControl
		public DataGridView EditingControlDataGridView
		{
			get { return m_DataGridView; }
			set { m_DataGridView = value; }
		}

		public object EditingControlFormattedValue
		{
			get { return GetHS(); }
			set
			{
				HS hs = value as HS;
				// A value that is not an HS, such as null, leaves the boxes showing whatever they
				// showed before.
				if (hs != null) SetupControls(hs);
			}
		}

		public int EditingControlRowIndex
		{
			get { return m_nRowIndex; }
			set { m_nRowIndex = value; }
		}

		public bool EditingControlValueChanged
		{
			get { return m_bValueChanged; }
			set { m_bValueChanged = value; }
		}

		public Cursor EditingPanelCursor
		{
			get { return Cursors.Default; }
		}

		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			BackColor = dataGridViewCellStyle.BackColor;
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			// Keys the grid wants for itself, such as navigation keys, stay with the grid; all
			// other keys go to this control.
			return !dataGridViewWantsInputKey;
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return EditingControlFormattedValue;
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
		}
		#endregion
	}
}
