using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace PassportEditControl
{
	/// <summary>
	/// The cell of a DataGridView column that is to be used to edit Passport
	/// </summary>
	public class DataGridViewPassportCell : DataGridViewTextBoxCell
	{
		/// <summary>
		/// Sets up the editing control with the cell's key
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			// Mono's text box cell puts its own text box in place of PassportEdit here
			if (Type.GetType("Mono.Runtime") == null)
			base.InitializeEditingControl(rowIndex,
				initialFormattedValue, dataGridViewCellStyle);

			PassportEdit passportEdit =
				DataGridView.EditingControl as PassportEdit;

			Passport currentPassport = GetValue(rowIndex) as Passport;
			if (currentPassport == null)
			{
				currentPassport = new Passport(string.Empty);
			}
			passportEdit.SetupControls(currentPassport);
		}

		/// <summary>
		/// GridViewCell must have a reference to the type of the editing control.
		/// </summary>
		public override Type EditType
		{
			get
			{
				return typeof(PassportEdit);
			}
		}

		/// <summary>
		/// GridViewCell must have a reference to the type of the contained value
		/// </summary>
		public override Type ValueType
		{
			get
			{
				return typeof(Passport);
			}
		}

		/// <summary>
		/// The editing control hands back a Passport
		/// </summary>
		public override Type FormattedValueType
		{
			get
			{
				return typeof(Passport);
			}
		}

		/// <summary>
		/// The cell shows the key's number, an empty cell nothing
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
