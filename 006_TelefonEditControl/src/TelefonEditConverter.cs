using System;
using System.ComponentModel;
using System.Globalization;


namespace TelefonEditControl
{
    /// <summary>
    /// The type converter for Telefon
    /// </summary>
    public class TelefonEditConverter : TypeConverter
    {
        // Override ConvertTo() , to display the phone number
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return (value as Telefon).Number;
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
