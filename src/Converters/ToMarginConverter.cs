/*
 * Multi-value converter that turns an index and a slot width into a left-only margin for
 * positioning an element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class ToMarginConverter : System.Windows.Data.IMultiValueConverter
    {


        public Object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both inputs must be boxed doubles; otherwise an error is logged and a zero margin is
            // returned.
            if (!((values[0] is double) & (values[1] is double)))
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.Converters.ToMarginConverter: Error values type");
                return new Thickness(0, 0, 0, 0);
            }
            // For example, index 2.6 rounds to 3 and width 40 gives (3-1)*40+0.4 = 80.4, truncated
            // to 80; index 1 yields 0.
            double index = System.Math.Round((double)values[0], 0);
            double width = (double)values[1];
            double left = (int)((index - 1) * width + 0.4);
            
            return new Thickness(left, 0, 0, 0);
        }

        /// <summary>
        /// Returns margin.Left for both outputs, or two zeros when the value is not a Thickness.
        /// </summary>
        public object[] ConvertBack(Object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Thickness)) return new object[] { 0d, 0d };
            Thickness margin = (Thickness)value;
            return new object[] { margin.Left, margin.Left };
        }

    }
}
