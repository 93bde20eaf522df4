using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace TelefonEditControl
{
	/// <summary>
	/// The cell of a DataGridView column that is to be used to edit Telefon
	/// </summary>
	public class DataGridViewTelefonCell : DataGridViewTextBoxCell
	{
		/// <summary>
		/// Sets up the editing control with the cell's phone number
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			// Mono's text box cell puts its own text box in place of TelefontEdit here
			if (Type.GetType("Mono.Runtime") == null)
			base.InitializeEditingControl(rowIndex,
				initialFormattedValue, dataGridViewCellStyle);

			TelefontEdit telefonEdit =
				DataGridView.EditingControl as TelefontEdit;

			Telefon currentTelefon = GetValue(rowIndex) as Telefon;
			if (currentTelefon == null)
			{
				currentTelefon = new Telefon(string.Empty);
			}
			telefonEdit.SetupControls(currentTelefon);
		}

		/// <summary>
		/// GridViewCell must have a reference to the type of the editing control.
		/// </summary>
		public override Type EditType
		{
			get
			{
				return typeof(TelefontEdit);
			}
		}

		/// <summary>
		/// GridViewCell must have a reference to the type of the contained value
		/// </summary>
		public override Type ValueType
		{
			get
			{
				return typeof(Telefon);
			}
		}

		/// <summary>
		/// The editing control hands back a Telefon
		/// </summary>
		public override Type FormattedValueType
		{
			get
			{
				return typeof(Telefon);
			}
		}

		/// <summary>
		/// The cell shows the phone number, an empty cell nothing
		/// </summary>
		protected override object GetFormattedValue(object value,
			int rowIndex,
			ref DataGridViewCellStyle cellStyle,
			TypeConverter valueTypeConverter,
			TypeConverter formattedValueTypeConverter,
			DataGridViewDataErrorContexts context)
		{
			if (value == null)
			{
				return string.Empty;
			}
			return TypeDescriptor.GetConverter(value).
				ConvertToString(value);
		}
	}
}
