using System;
using System.Text;
using System.Windows.Forms;

namespace PassportEditControl
{
	/// <summary>
	/// The editing control of DataGridViewPassportCell: a text box for the key's number
	/// </summary>
	public class PassportEdit : TextBox, IDataGridViewEditingControl
	{
		private const int COUNT_DIGITS = 12;
		private DataGridView m_DataGridView;
		private int m_nRowIndex;
		private bool m_bValueChanged;
		private bool m_bSetup;

		/// <summary>
		/// Constructs an empty editor
		/// </summary>
		public PassportEdit()
		{
			BorderStyle = BorderStyle.None;
		}

		/// <summary>
		/// Shows the key's number in the text box
		/// </summary>
		public void SetupControls(Passport passport)
		{
			m_bSetup = true;
			Text = passport.Number;
			m_bSetup = false;
		}

		/// <summary>
		/// The key in the editor's format: up to six pairs of upper-case hex digits joined by '-',
		/// e.g. "0A0504030201" gives "0A-05-04-03-02-01" (the form ReadData.KeyToInt reads).
		/// Characters that are not hex digits are left out.
		/// </summary>
		public string GetUpdateText()
		{
			StringBuilder text = new StringBuilder();
			int count = 0;
			foreach (char symbol in Text.ToUpper())
			{
				if (count == COUNT_DIGITS) break;
				if (!Uri.IsHexDigit(symbol)) continue;
				if (count > 0 && count % 2 == 0) text.Append('-');
				text.Append(symbol);
				count++;
			}
			return text.ToString();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (m_bSetup) return;
			m_bValueChanged = true;
			if (m_DataGridView != null)
			{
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
			get { return new Passport(GetUpdateText()); }
			set
			{
				Passport passport = value as Passport;
				if (passport != null) SetupControls(passport);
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
			get { return Cursors.IBeam; }
		}

		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			Font = dataGridViewCellStyle.Font;
			BackColor = dataGridViewCellStyle.BackColor;
			ForeColor = dataGridViewCellStyle.ForeColor;
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			// the caret keys move inside the text instead of to another cell
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
				case Keys.Delete:
					return true;
			}
			return !dataGridViewWantsInputKey;
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return EditingControlFormattedValue;
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
			// Mono's grid does not focus the editing control itself, and keys then go to the grid
			Focus();
			if (selectAll) SelectAll();
			else SelectionStart = TextLength;
		}
		#endregion
	}
}
