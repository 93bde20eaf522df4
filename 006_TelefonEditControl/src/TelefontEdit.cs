using System;
using System.Text;
using System.Windows.Forms;

namespace TelefonEditControl
{
	/// <summary>
	/// The editing control of DataGridViewTelefonCell: a text box for the phone number
	/// </summary>
	public class TelefontEdit : TextBox, IDataGridViewEditingControl
	{
		private const int COUNT_DIGITS = 11;
		private DataGridView m_DataGridView;
		private int m_nRowIndex;
		private bool m_bValueChanged;
		private bool m_bSetup;

		/// <summary>
		/// Constructs an empty editor
		/// </summary>
		public TelefontEdit()
		{
			BorderStyle = BorderStyle.None;
		}

		/// <summary>
		/// Shows the phone number in the text box
		/// </summary>
		public void SetupControls(Telefon telefon)
		{
			m_bSetup = true;
			Text = telefon.Number;
			m_bSetup = false;
		}

		/// <summary>
		/// The number in the editor's format: the first eleven digits of the text, other characters
		/// left out (Data.5.cs reads eleven digits from the device)
		/// </summary>
		public string GetUpdateText()
		{
			StringBuilder text = new StringBuilder();
			foreach (char symbol in Text)
			{
				if (text.Length == COUNT_DIGITS) break;
				if (symbol >= '0' && symbol <= '9') text.Append(symbol);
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
			get { return new Telefon(GetUpdateText()); }
			set
			{
				Telefon telefon = value as Telefon;
				if (telefon != null) SetupControls(telefon);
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
