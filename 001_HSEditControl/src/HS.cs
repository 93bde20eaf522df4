/*
 * Holds thirty loop values as strings and a flag telling whether any of them is set. Each
 * constructor fills all thirty, from its arguments or with "false", then derives the flag by
 * parsing the values with Convert.ToBoolean. The flag stays true if at least one value parses as
 * true and is cleared when all of them parse as false. The TypeConverter attribute ties the class
 * to HsEditConverter, which reads IsChanged to choose the text that
 * DataGridViewHSCell.GetFormattedValue shows for a cell. The flag is worked out only at
 * construction or set through its own setter; the NumberN setters store values without touching
 * it.
 */
using System;
using System.ComponentModel;

namespace HSEditControl
{
    /// <summary>
    /// Set of loop values
    /// </summary>
    [TypeConverter(typeof(HsEditConverter))]
    public class HS
    {

        #region Fields
        // свойства шлейфа - 30 свойств
        private string _number;
        /// <summary>
        /// The thirty backing fields, _number and _number1 to _number29, keep the raw text given to
        /// the matching properties. Only the constructors interpret them, as booleans. Text that is
        /// not some form of true or false, or null, makes the constructors' check throw once
        /// evaluation reaches that field.
        /// </summary>
        private string _number1;
        private string _number2;
        private string _number3;
        private string _number4;
        private string _number5;
        private string _number6;
        private string _number7;
        private string _number8;
        private string _number9;
        private string _number10;
        private string _number11;
        private string _number12;
        private string _number13;
        private string _number14;
        private string _number15;
        private string _number16;
        private string _number17;
        private string _number18;
        private string _number19;
        private string _number20;
        private string _number21;
        private string _number22;
        private string _number23;
        private string _number24;
        private string _number25;
        private string _number26;
        private string _number27;
        private string _number28;
        private string _number29;

        /// <summary>
        /// Backing store for IsChanged. It is false until a constructor or a caller sets it.
        /// </summary>
        private bool _valueChanged;

        /// <summary>
        /// True when at least one loop value parsed as true when the object was built. Nothing in
        /// this class recomputes it after a NumberN property is assigned. Values edited after
        /// construction therefore leave the flag in its old state unless it is also set through
        /// this setter, and the grid text from HsEditConverter follows the flag, not the values.
        /// </summary>
        public bool IsChanged
        {
            get { return _valueChanged; }
            // Plain assignment with no check against the stored values, so a caller can mark a set
            // as changed or unchanged whatever its values are.
            set { _valueChanged = value; }
        }



        /// <summary>
        /// First loop value. Like every NumberN property, the getter returns the stored text as it
        /// is and the setter keeps the string as given, null included. The meaning as true or false
        /// comes only from the constructors' Convert.ToBoolean calls.
        /// </summary>
        public string Number
        {
            get
            {
                // Returns the raw string; no parsing happens on read, so callers see exactly what
                // was stored, such as "false" or " True ".
                return _number;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number = value;
            }
        }
        /// <summary>
        /// Second loop value. It follows the same storage rule as Number and is the second operand
        /// of the constructors' check, so it is parsed only when Number has parsed as false.
        /// </summary>
        public string Number1
        {
            get
            {
                return _number1;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number1 = value;
            }
        }
        public string Number2
        {
            get
            {
                return _number2;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number2 = value;
            }
        }
        public string Number3
        {
            get
            {
                return _number3;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number3 = value;
            }
        }
        public string Number4
        {
            get
            {
                return _number4;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number4 = value;
            }
        }
        public string Number5
        {
            get
            {
                return _number5;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number5 = value;
            }
        }
        public string Number6
        {
            get
            {
                return _number6;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number6 = value;
            }
        }
        public string Number7
        {
            get
            {
                return _number7;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number7 = value;
            }
        }
        /// <summary>
        /// First value that the eight-argument constructor does not take from its caller. It and
        /// every later property are fixed to "false" there.
        /// </summary>
        public string Number8
        {
            get
            {
                return _number8;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number8 = value;
            }
        }
        public string Number9
        {
            get
            {
                return _number9;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number9 = value;
            }
        }
        public string Number10
        {
            get
            {
                return _number10;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number10 = value;
            }
        }
        public string Number11
        {
            get
            {
                return _number11;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number11 = value;
            }
        }
        public string Number12
        {
            get
            {
                return _number12;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number12 = value;
            }
        }
        public string Number13
        {
            get
            {
                return _number13;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number13 = value;
            }
        }
        public string Number14
        {
            get
            {
                return _number14;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number14 = value;
            }
        }
        public string Number15
        {
            get
            {
                return _number15;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number15 = value;
            }
        }
        public string Number16
        {
            get
            {
                return _number16;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number16 = value;
            }
        }
        public string Number17
        {
            get
            {
                return _number17;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number17 = value;
            }
        }
        /// <summary>
        /// Number18 ends the first line of each constructor's check. The chain goes on with
        /// Number19 on the next line, so the split does not change the order of evaluation.
        /// </summary>
        public string Number18
        {
            get
            {
                return _number18;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number18 = value;
            }
        }
        public string Number19
        {
            get
            {
                return _number19;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number19 = value;
            }
        }
        public string Number20
        {
            get
            {
                return _number20;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number20 = value;
            }
        }
        public string Number21
        {
            get
            {
                return _number21;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number21 = value;
            }
        }
        public string Number22
        {
            get
            {
                return _number22;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number22 = value;
            }
        }
        public string Number23
        {
            get
            {
                return _number23;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number23 = value;
            }
        }
        public string Number24
        {
            get
            {
                return _number24;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number24 = value;
            }
        }
        public string Number25
        {
            get
            {
                return _number25;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number25 = value;
            }
        }
        public string Number26
        {
            get
            {
                return _number26;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number26 = value;
            }
        }
        public string Number27
        {
            get
            {
                return _number27;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number27 = value;
            }
        }
        public string Number28
        {
            get
            {
                return _number28;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number28 = value;
            }
        }
        /// <summary>
        /// Last of the thirty values and the last operand of the constructors' check. It is parsed
        /// only when all twenty-nine values before it have parsed as false.
        /// </summary>
        public string Number29
        {
            get
            {
                return _number29;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.Length < 0)
                    throw new ArgumentOutOfRangeException("value", "Series must contain exactly 6 digits");
                _number29 = value;
            }
        }
        #endregion

        #region Public Constructors
        /// <summary>
        /// Constructs a set from all 30 loop values
        /// </summary>
        public HS(string number, string number1, string number2, string number3, string number4, string number5, string number6, string number7, string number8, string number9, string number10, string number11, string number12, string number13, string number14, string number15, string number16, string number17, string number18, string number19, string number20, string number21, string number22, string number23, string number24, string number25, string number26, string number27, string number28, string number29)
        {
            // The constructor starts from "changed" and lets the check below clear the flag. If
            // every value parses as false the flag ends false; otherwise it stays true.
            IsChanged = true;
            // The arguments go through the property setters in order, Number first. Null arguments
            // are stored as null and later count as false in the check.
            Number = number;
            Number1 = number1;
            Number2 = number2;
            Number3 = number3;
            Number4 = number4;
            Number5 = number5;
            Number6 = number6;
            Number7 = number7;
            Number8 = number8;
            Number9 = number9;
            Number10 = number10;
            Number11 = number11;
            Number12 = number12;
            Number13 = number13;
            Number14 = number14;
            Number15 = number15;
            Number16 = number16;
            Number17 = number17;
            Number18 = number18;
            Number19 = number19;
            Number20 = number20;
            Number21 = number21;
            Number22 = number22;
            Number23 = number23;
            Number24 = number24;
            Number25 = number25;
            Number26 = number26;
            Number27 = number27;
            Number28 = number28;
            Number29 = number29;
            // The && chain stops at the first value that parses as true, and later values are then
            // never parsed. Example: number = "True", number4 = "abc" makes the first operand
            // false, evaluation stops, IsChanged stays true and nothing throws. With number =
            // "false", number1 = "abc", Convert.ToBoolean("abc") throws FormatException and
            // construction fails. A null value counts as false, but an empty string throws.
            // Parsing ignores case and surrounding white space, so " TRUE " counts as set.
            if (!Convert.ToBoolean(Number) && !Convert.ToBoolean(Number1) && !Convert.ToBoolean(Number2) && !Convert.ToBoolean(Number3) && !Convert.ToBoolean(Number4) && !Convert.ToBoolean(Number5) && !Convert.ToBoolean(Number6) && !Convert.ToBoolean(Number7) && !Convert.ToBoolean(Number8) && !Convert.ToBoolean(Number9) && !Convert.ToBoolean(Number10) && !Convert.ToBoolean(Number11) && !Convert.ToBoolean(Number12) && !Convert.ToBoolean(Number13) && !Convert.ToBoolean(Number14) && !Convert.ToBoolean(Number15) && !Convert.ToBoolean(Number16) && !Convert.ToBoolean(Number17) && !Convert.ToBoolean(Number18) &&
                !Convert.ToBoolean(Number19) && !Convert.ToBoolean(Number20) && !Convert.ToBoolean(Number21) && !Convert.ToBoolean(Number22) && !Convert.ToBoolean(Number23) && !Convert.ToBoolean(Number24) && !Convert.ToBoolean(Number25) && !Convert.ToBoolean(Number26) && !Convert.ToBoolean(Number27) && !Convert.ToBoolean(Number28) && !Convert.ToBoolean(Number29))
                IsChanged = false;
        }
        /// <summary>
        /// Constructs a set from the first 8 loop values, the rest are "false"
        /// </summary>
        public HS(string number, string number1, string number2, string number3, string number4, string number5, string number6, string number7)
        {
            // The flag logic is the same as in the thirty-value constructor, but only the first
            // eight values come from the caller.
            IsChanged = true;
            Number = number;
            Number1 = number1;
            Number2 = number2;
            Number3 = number3;
            Number4 = number4;
            Number5 = number5;
            Number6 = number6;
            Number7 = number7;
            // Values 8 to 29 are fixed to "false", which always parses as false, so only the eight
            // arguments decide the flag.
            Number8 = "false";
            Number9 = "false";
            Number10 = "false";
            Number11 = "false";
            Number12 = "false";
            Number13 = "false";
            Number14 = "false";
            Number15 = "false";
            Number16 = "false";
            Number17 = "false";
            Number18 = "false";
            Number19 = "false";
            Number20 = "false";
            Number21 = "false";
            Number22 = "false";
            Number23 = "false";
            Number24 = "false";
            Number25 = "false";
            Number26 = "false";
            Number27 = "false";
            Number28 = "false";
            Number29 = "false";
            // Example: eight "false" arguments give IsChanged false. With number2 = "true" the
            // flag stays true and the chain stops at Number2 without parsing the rest. The
            // twenty-two fixed "false" values parse without error, so only a malformed argument
            // that comes before any true value can throw here.
            if (!Convert.ToBoolean(Number) && !Convert.ToBoolean(Number1) && !Convert.ToBoolean(Number2) && !Convert.ToBoolean(Number3) && !Convert.ToBoolean(Number4) && !Convert.ToBoolean(Number5) && !Convert.ToBoolean(Number6) && !Convert.ToBoolean(Number7) && !Convert.ToBoolean(Number8) && !Convert.ToBoolean(Number9) && !Convert.ToBoolean(Number10) && !Convert.ToBoolean(Number11) && !Convert.ToBoolean(Number12) && !Convert.ToBoolean(Number13) && !Convert.ToBoolean(Number14) && !Convert.ToBoolean(Number15) && !Convert.ToBoolean(Number16) && !Convert.ToBoolean(Number17) && !Convert.ToBoolean(Number18) &&
                !Convert.ToBoolean(Number19) && !Convert.ToBoolean(Number20) && !Convert.ToBoolean(Number21) && !Convert.ToBoolean(Number22) && !Convert.ToBoolean(Number23) && !Convert.ToBoolean(Number24) && !Convert.ToBoolean(Number25) && !Convert.ToBoolean(Number26) && !Convert.ToBoolean(Number27) && !Convert.ToBoolean(Number28) && !Convert.ToBoolean(Number29))
                IsChanged = false;
        }
        /// <summary>
        /// Constructs an empty set with all loop values "false"
        /// </summary>
        public HS()
        {
            // All thirty values get "false", so the flag can be set directly without parsing.
            // DataGridViewHSCell builds this instance when a cell's Value is not an HS before
            // passing it to the editing control. HsEditConverter then reports it as having no
            // loops set.
            Number = "false";
            Number1 = "false";
            Number2 = "false";
            Number3 = "false";
            Number4 = "false";
            Number5 = "false";
            Number6 = "false";
            Number7 = "false";
            Number8 = "false";
            Number9 = "false";
            Number10 = "false";
            Number11 = "false";
            Number12 = "false";
            Number13 = "false";
            Number14 = "false";
            Number15 = "false";
            Number16 = "false";
            Number17 = "false";
            Number18 = "false";
            Number19 = "false";
            Number20 = "false";
            Number21 = "false";
            Number22 = "false";
            Number23 = "false";
            Number24 = "false";
            Number25 = "false";
            Number26 = "false";
            Number27 = "false";
            Number28 = "false";
            Number29 = "false";
            // The flag is set after the values and gives the same result the check in the other
            // constructors would reach for thirty "false" values. The assignment is also explicit:
            // the field default is already false, but the intent shows here.
            IsChanged = false;
        }
        #endregion

    }

}
