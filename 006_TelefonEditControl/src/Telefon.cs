using System;
using System.ComponentModel;

namespace TelefonEditControl
{
    /// <summary>
    /// Phone number
    /// </summary>
    [TypeConverter(typeof(TelefonEditConverter))]
    public class Telefon
    {
        // номер телефона
        private string _number;

        public string Number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
            }
        }

        /// <summary>
        /// Constructs a phone number
        /// </summary>
        public Telefon(string number)
        {
            Number = number;
        }
    }
}
