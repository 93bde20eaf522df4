using System;
using System.ComponentModel;

namespace PassportEditControl
{
    /// <summary>
    /// Touch-memory key
    /// </summary>
    [TypeConverter(typeof(PassportEditConverter))]
    public class Passport
    {
        // серийный номер ключа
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
        /// Constructs a key from its number
        /// </summary>
        public Passport(string number)
        {
            Number = number;
        }
    }
}
