/*
 * Supplies WPF binding converters that map bound values to what the UI shows: a selector picking
 * among bound values, a float rounded for display, a match turned into Visibility, a channel
 * direction turned into a check state, and a version array turned into text. Most conversions cast
 * the value directly, so the bound value must already be the expected boxed type or the cast
 * throws. Converters with no meaningful reverse return Binding.DoNothing or an empty array.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class SwitchConverter : IMultiValueConverter
    {
        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the selector: a bool gives 0 or 1, an int is used as is, and a float or
            // double is truncated toward zero. Any other type, including null, is logged and
            // returns the string "NULL".
            int Select = 0;//the first value represents the select index
            if (values[0] is bool)
                Select = (bool)values[0] == true ? 1 : 0;
            else if (values[0] is int)
                Select = (int)values[0];
            else if (values[0] is System.Single)
                Select = (int)(System.Single)values[0];
            else if (values[0] is double)
                Select = (int)(double)values[0];
            else
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.Converters.SwitchConverter: Error values type");
                return "NULL";
            }
            // The index is shifted by one because values[0] is the selector, so selector 0 or
            // false returns values[1] and 1 or true returns values[2]. A negative selector, or one
            // past the last value, is logged and returns null.
            Select += 1;
            if (Select > 0 & Select < values.Length)
                return values[Select];
            else
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.Converters.SwitchConverter: Array Index Out Of Bound");
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // An empty array means no value flows back to the bound sources.
            return new object[0];
        }

        #endregion
    }
    public class FloatToDoubleConverter : IValueConverter
    {
        /// <summary>
        /// Digits kept after rounding; the parameterless constructor uses 0, which gives whole
        /// numbers.
        /// </summary>
        private int DecimalPlaces;

        public FloatToDoubleConverter():this(0)
        {

        }

        /// <summary>
        /// Constructs a converter
        /// </summary>
        /// <param name="DecimalPlaces">The number of decimal places to round to</param>
        public FloatToDoubleConverter(int DecimalPlaces)
        {
            this.DecimalPlaces = DecimalPlaces;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var orginalValue = (float)value;

            // Converting through decimal keeps only the float's roughly seven significant digits,
            // so 0.1f shows as 0.1 and not 0.100000001490116. Math.Round uses banker's rounding:
            // 1.25f with one decimal place gives 1.2. NaN or infinity cannot be converted to
            // decimal and throws OverflowException.
            return Math.Round((double)((decimal)orginalValue), DecimalPlaces);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The target must supply a boxed double, which is narrowed back to float through
            // decimal in the same way.
            var orginalValue = (double)value;

            return ((float)((decimal)orginalValue));
        }
    }


    /// <summary>
    /// Visible (or the given "equal" visibility) when the bound value equals the one given, else
    /// Collapsed (or "other").
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        private readonly object value;
        private readonly Visibility equal, other;

        public VisibilityConverter(object value) : this(value, Visibility.Visible, Visibility.Collapsed)
        {
        }

        public VisibilityConverter(object value, Visibility equal, Visibility other)
        {
            this.value = value;
            this.equal = equal;
            this.other = other;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // object.Equals matches two nulls, and boxed values must share a type, so a boxed int
            // 1 does not match a boxed float 1.
            return Equals(this.value, value) ? equal : other;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>
    /// A channel direction: -1 (reversed) is checked, 1 is not.
    /// </summary>
    public class DirToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed float, and only exactly -1 gives true.
            return (float)value == -1.0f;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True maps to -1; false, null or any other value maps to 1.
            return true.Equals(value) ? -1.0f : 1.0f;
        }
    }

    /// <summary>
    /// A version array as text: "V" and {2, 1, 45} give "V2.1.45".
    /// </summary>
    public class ToVersionConverter : IValueConverter
    {
        private readonly string prefix;

        public ToVersionConverter(string prefix)
        {
            this.prefix = prefix;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be an int[], and its parts are joined with dots after the prefix.
            return prefix + String.Join(".", (int[])value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
