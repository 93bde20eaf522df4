using System;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Globalization;


namespace HSEditControl
{
    /// <summary>
    /// The type converter for HS
    /// 
    /// </summary>
    public class HsEditConverter : TypeConverter
    {
        // some default strings
        private const string DEFAULT_FORMAT_STRING = "{0}";
        private const string DEFAULT_STRING = "Шлейфы заданы...";
        private const string DEFAULT_NO_STRING = "Шлейфы не заданы... Нажмите дважды";
        // Override ConvertTo() , to display whether the HS has loops set
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Only IsChanged is read: true gives the "loops set" text and false the "not set,
                // double-click" text. Other destination types go to the base converter.
                if ((value as HS).IsChanged) return string.Format(DEFAULT_STRING);
                else return string.Format(DEFAULT_NO_STRING);
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    
    }
}
