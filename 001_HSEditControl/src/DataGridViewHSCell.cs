using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace HSEditControl
{
	/// <summary>
	/// The cell of a DataGridView column that is to be used to edit HS
	/// </summary>
	public class DataGridViewHSCell : DataGridViewTextBoxCell
	{
		private const string DEFAULT_STRING = "Шлейфы не заданы...  Нажмите дважды";

		/// <summary>
		/// Row height saved when editing starts. It stays zero until the first edit on this cell
		/// instance.
		/// </summary>
		private int _heightOfRowBeforeEditMode;
		
		/// <summary>
		/// Constructs a default cell
		/// </summary>
		public DataGridViewHSCell()
		{
		}
		/// <summary>
		/// Override of InitializeEditingControl. Simply call it in the baseclass
		/// and set up the editing control
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			// initialize standard editing values
			// (Mono's text box cell puts its own text box in place of HsEdit here, so under
			// Mono the base initialisation is left out)
			if (Type.GetType("Mono.Runtime") == null)
			base.InitializeEditingControl(rowIndex,
				initialFormattedValue, dataGridViewCellStyle);

			// get the editing control
			// and set properties for HsEdit
			// using the DataGridView.EditingControl
			// property that contains a reference to the editing control
			// currently in use
			HsEdit hSEdit =
               	DataGridView.EditingControl as HsEdit;

			
			// Saved before the row is resized to fit the editor, so DetachEditingControl can
			// restore the old height. Swapping this line with the next would save the editor's
			// height instead.
			_heightOfRowBeforeEditMode = OwningRow.Height;
			OwningRow.Height = hSEdit.Height;
			
			// get current hS
			HS currentHS = Value as HS;
			// if it is null, create a new empty HS using the default constructor
			if (currentHS == null)
			{
				// Also reached for a new row, whose default value is the not-set text rather than
				// an HS. The editor then starts with all thirty loops off.
				currentHS = new HS();
			}
			
			// pass it to the control. The control will take care of the correct
			// startup values
			hSEdit.SetupControls(currentHS);
		}

		
		/// <summary>
		/// Need a new override of DetachEditingControl for a special purpose:
		/// restore the row's height after hiding the editing control
		/// </summary>
		public override void DetachEditingControl()
		{
			
			// restore row height
			if (_heightOfRowBeforeEditMode > 0)
			{
				// Skipped while the saved height is still zero, which means no edit has started on
				// this cell.
				OwningRow.Height = _heightOfRowBeforeEditMode;
			}
			
			base.DetachEditingControl();
		}

		/// <summary>
		/// GridViewCell must have a reference to the type of the editing control.
		/// Simply return the type of our editing control
		/// </summary>
		public override Type EditType
		{
			get
			{
				return typeof(HsEdit);
			}
		}

		/// <summary>
		/// GridViewCell must have a reference to the type of the contained value
		/// Simply return HS
		/// </summary>
		public override Type ValueType
		{
			get
			{
				return typeof(HS);
			}
		}

		/// <summary>
		/// GridViewCell must have a reference to the type of the contained value after formatting
		/// Simply return HS
		/// </summary>
		public override Type FormattedValueType
		{
			get
			{
				return typeof(HS);
			}
		}


		/// <summary>
		/// Must override DefaultNewRowValue
		/// to return the default text
		/// </summary>
		public override object DefaultNewRowValue
		{
			get
			{
				return DEFAULT_STRING;
			}
		}

		/// <summary>
		/// Must override this
		/// </summary>
		protected override object GetFormattedValue(object value,
			int rowIndex,
			ref DataGridViewCellStyle cellStyle,
			TypeConverter valueTypeConverter,
			TypeConverter formattedValueTypeConverter,
			DataGridViewDataErrorContexts context)
		{
			// A null value shows the not-set text directly. Any other value goes to the converter
			// registered for its type, which for HS is HsEditConverter.
			if (value == null)
			{
				// if we have a reference to a null value,
				// return the default text
				return DEFAULT_STRING;
			}
		
			// in all other cases, use the TypeConverter of the value
			// to produce its string value
			return TypeDescriptor.GetConverter(value).
				ConvertToString(value);
		}
	}
}
