/*
 * WPF value converter that turns an int or float into a bool according to whether the value lies
 * within an inclusive range. isTrue chooses whether being in range yields true or false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Globalization;

namespace Norremex.Converters
{
	public class ComparedConverter : IValueConverter
	{
		int minValue;
		bool isTrue;
		int maxValue;
		public ComparedConverter(int minValue, bool isTrue)
			: this(minValue, isTrue, int.MaxValue)
		{
		}
		public ComparedConverter(bool isTrue, int maxValue)
			: this(int.MinValue, isTrue, maxValue)
		{

		}
		public ComparedConverter(int minValue, bool isTrue, int maxValue)
		{
			this.minValue = minValue;
			this.isTrue = isTrue;
			this.maxValue = maxValue;

		}

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			float number = 0;
			if (value is System.Int32)
				number = (int)value;
			else if (value is System.Single)
				number = (float)value;
			else
			{
				Log.ToConsole(LogMsgType.Error, "Norremex.Converters.ComparedConverter: Error values type");
				return !isTrue;
			}
			// The result is !isTrue XOR inRange. With min 10 and isTrue true, 12 gives true and 5
			// gives false; isTrue false inverts both results.
			bool result = !isTrue;
			result ^= (number >= minValue) && (number <= maxValue);
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Converting back is not supported, and this always returns 0.
			return 0;
		}

		#endregion
	}
}
