using System;
using System.ComponentModel;
using System.Globalization;


namespace PassportEditControl
{
    /// <summary>
    /// The type converter for Passport
    /// </summary>
    public class PassportEditConverter : TypeConverter
    {
        // Override ConvertTo() , to display the key's number
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return (value as Passport).Number;
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
