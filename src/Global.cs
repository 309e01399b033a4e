/*
 * Holds application-wide state and helpers: the shared configuration and device information
 * objects, a checksummed backup format for parameter values, and methods that bind WPF controls to
 * parameter, radio and flight-info properties. BackupDatas puts a 4-byte header before the
 * parameter floats and wraps the result with Encode; RecoverDatas reverses this with Decode,
 * checks the header in order and only then writes the floats back. Most binding helpers find their
 * property by parsing the control's Name (or FlagLabel.Source) as an enum member, so those names
 * must match the enums exactly.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Norremex.APSM.Struct;
using Norremex.Communication;
using Norremex.Converters;
using Norremex.Controls;
using System.Windows.Controls.Primitives;
using System.Security.Cryptography;
using System.Globalization;
using Slider = Norremex.Controls.Slider;
using ListBox = System.Windows.Controls.ListBox;
using ComboBox = System.Windows.Controls.ComboBox;

namespace Norremex
{
    class Global
    {
        /// <summary>
        /// Shared instances used by the helpers below; Informations supplies the device ID, version
        /// and the parameter, radio and flight-info properties.
        /// </summary>
        public static readonly Configuration Config = new Configuration();
        public static readonly Informations Informations = new Informations();
        /// <summary>
        /// Both start null and stay null until assigned; nothing in this class sets them.
        /// </summary>
        public static XmlDataProvider xmlDocument = null;
        public static CommunicationProcess commProcess = null;

        /// <summary>
        /// Builds [4-byte length][data][20-byte SHA-1 of data followed by the byte 'F']. The length
        /// uses BitConverter, so it is in machine byte order. Example: 10 data bytes give 4 + 10 +
        /// 20 = 34 bytes, with the hash starting at offset 14.
        /// </summary>
        private static byte[] Encode(byte[] Data)
        {
            byte[] DataLen = BitConverter.GetBytes(Data.Length);
            byte[] HashInput = new byte[Data.Length + 1];

            Array.Copy(Data, 0, HashInput, 0, Data.Length);
            // The extra 'F' byte is only part of the hash input and is not stored, so Decode must
            // append the same byte to get a matching hash.
            HashInput[HashInput.Length - 1] = (byte)'F';

            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] CheckSum = sha.ComputeHash(HashInput);

            byte[] EncodedData = new byte[DataLen.Length + Data.Length + CheckSum.Length];
            Array.Copy(DataLen, 0, EncodedData, 0, 4);
            Array.Copy(Data, 0, EncodedData, 4, Data.Length);
            Array.Copy(CheckSum, 0, EncodedData, Data.Length + 4, CheckSum.Length);

            return EncodedData;
        }

        /// <summary>
        /// Returns the payload, or null when the stored hash differs in length or in any byte from
        /// a freshly computed one. Everything after the payload is treated as the hash: for a
        /// 34-byte input with length 10, the hash is the last 34 - 10 - 4 = 20 bytes. Inputs
        /// shorter than 4 bytes, or whose stored length exceeds the buffer, make BitConverter or
        /// Array.Copy throw instead of returning null.
        /// </summary>
        private static byte[] Decode(byte[] EncodedData)
        {
            Int32 DataLen = BitConverter.ToInt32(EncodedData, 0);

            // get data
            byte[] Data = new byte[DataLen];
            Array.Copy(EncodedData, 4, Data, 0, DataLen);

            // get checksum
            byte[] CheckSum = new byte[EncodedData.Length - DataLen - 4];
            Array.Copy(EncodedData, Data.Length + 4, CheckSum, 0, CheckSum.Length);


            // Hash input, as Encode builds it
            byte[] HashInput = new byte[Data.Length + 1];
            Array.Copy(Data, 0, HashInput, 0, Data.Length);
            HashInput[HashInput.Length - 1] = (byte)'F';

            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] newCheckSum = sha.ComputeHash(HashInput);

            // A trailing byte count other than 20 means the layout does not match, such as extra
            // or missing bytes.
            if (CheckSum.Length != newCheckSum.Length)
                return null;

            for (int i = 0; i < CheckSum.Length; i++)
            {
                if (CheckSum[i] != newCheckSum[i])
                    return null;
            }

            return Data;
        }

        /// <summary>
        /// Header bytes: 0 is the device ID, 1 and 2 are the first two SwVersion characters
        /// truncated to bytes, and 3 is the data type; the float bytes start at offset 4. The
        /// result goes through Encode, so the caller receives the length, payload and hash.
        /// </summary>
        public static byte[] BackupDatas(DataType dataType)
        {
            byte[] FlashBuffer;

            if (dataType == DataType.ParameterData)
                FlashBuffer = Converter.FloatArrayToByteArray(Informations.GetAllParameterValue());
            else
                FlashBuffer = Converter.FloatArrayToByteArray(Informations.GetAllParameterValue());



            byte[] Data = new byte[FlashBuffer.Length + 4];
            Data[0] = Informations.DeviceID;
            Data[1] = (byte)Informations.SwVersion[0];
            Data[2] = (byte)Informations.SwVersion[1];
            Data[3] = (byte)dataType;
            Array.Copy(FlashBuffer, 0, Data, 4, FlashBuffer.Length);

            return Encode(Data);
        }

        /// <summary>
        /// Checks run in this order and the first failure is returned: hash, device ID, first
        /// version byte, data type. Header byte 2 is not compared, so a backup that differs only
        /// there still restores. Parameter values are written only after every check passes.
        /// </summary>
        public static FileRecoveryState RecoverDatas(DataType dataType, byte[] EncodedData)
        {
            byte[] FlashBuffer = Decode(EncodedData);

            if (FlashBuffer == null)
                return FileRecoveryState.FileFormatFailed;

            // Check Device ID
            if (FlashBuffer[0] != Informations.DeviceID)
                return FileRecoveryState.UnSupportedDevice;

            // Check Firmware version
            if (FlashBuffer[1] != (byte)Informations.SwVersion[0])
                return FileRecoveryState.UnSupportedVersion;

            // Check version
            if (FlashBuffer[3] != (byte)dataType)
                return FileRecoveryState.DataTypeFailed;

            // Drops the 4-byte header so that only the float bytes reach ByteArrayToFloatArray.
            byte[] Data = new byte[FlashBuffer.Length - 4];
            Array.Copy(FlashBuffer, 4, Data, 0, FlashBuffer.Length - 4);

            if (dataType == DataType.ParameterData)
                Informations.SetAllParameterValue(Converter.ByteArrayToFloatArray(Data));
            else
                Informations.SetAllParameterValue(Converter.ByteArrayToFloatArray(Data));

            return FileRecoveryState.RecoverySuccess;
        }

        #region Binding

        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path)
        {
            setBinding(element, dp, source, path, BindingMode.Default, null);
        }

        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, IValueConverter converter)
        {
            setBinding(element, dp, source, path, BindingMode.Default, converter);
        }

        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, BindingMode mode)
        {
            setBinding(element, dp, source, path, mode, null);
        }

        /// <summary>
        /// All overloads end here. A null converter passes values through unchanged, and
        /// BindingMode.Default leaves the direction to the target property's metadata.
        /// </summary>
        public static void setBinding(FrameworkElement element, DependencyProperty dp, object source, string path, BindingMode mode, IValueConverter converter)
        {
            Binding binding = new Binding(path);
            binding.Source = source;
            binding.Mode = mode;
            binding.Converter = converter;

            element.SetBinding(dp, binding);
        }

        /// <summary>
        /// Child bindings are added in array order, which is the order in which the multi-value
        /// converter receives their values.
        /// </summary>
        public static void setMultiBinding(FrameworkElement element, DependencyProperty dp, Binding[] binding, BindingMode mode, IMultiValueConverter converter)
        {
            MultiBinding multiBinding = new MultiBinding();
            multiBinding.Mode = mode;
            multiBinding.Converter = converter;

            int i;
            for (i = 0; i < binding.Length; i++)
            {
                multiBinding.Bindings.Add(binding[i]);
            }

            element.SetBinding(dp, multiBinding);
        }
        #endregion

        #region Radio

        /// <summary>
        /// The slider's Name must be a Radio member, or Enum.Parse throws ArgumentException. Value
        /// and UIValue are both one-way, so moving the slider never writes back to the radio
        /// property.
        /// </summary>
        public static void setRadioSlider(Slider slider)
        {
            RadioProperty p = Global.Informations.GetRadioProperty((Radio)Enum.Parse(typeof(Radio), slider.Name));
            Global.setBinding(slider, RangeBase.ValueProperty, p, "UIValue", BindingMode.OneWay);
            Global.setBinding(slider, Norremex.Controls.Slider.UIValueProperty, p, "UIValue", BindingMode.OneWay);

            slider.Minimum = p.UIMinValue;
            slider.Maximum = p.UIMaxValue;
        }

        public static void setRadioSlider(Slider slider, Param p)
        {
            // The parameter's current UIValue is read once and truncated to an index into
            // RadioMapping, so 2.0 selects RadioMapping[2]; later changes to the parameter do not
            // rebind the slider.
            float index = Global.Informations.GetParameterProperty(p).UIValue;

            RadioProperty _p = Global.Informations.GetRadioProperty(Informations.RadioMapping[(int)index]);
            Global.setBinding(slider, RangeBase.ValueProperty, _p, "UIValue", BindingMode.OneWay);
            Global.setBinding(slider, Norremex.Controls.Slider.UIValueProperty, _p, "UIValue", BindingMode.OneWay);

            slider.BehindUIValueText = "%";
            slider.Minimum = _p.UIMinValue;
            slider.Maximum = _p.UIMaxValue;
        }

        public static void setParameterCheckBox(ToggleButton toggleButton)
        {
            Property p = Global.Informations.GetParameterProperty((Param)Enum.Parse(typeof(Param), toggleButton.Name));
            // Two-way, so toggling the control writes the converted state back to the parameter's
            // UIValue.
            Global.setBinding(toggleButton, ToggleButton.IsCheckedProperty, p, "UIValue", BindingMode.TwoWay, new DirToBoolConverter());
        }

        public static void setRadioFlagLabel(FlagLabel flagLabel)
        {
            // Looks up by FlagLabel.Source rather than the control's Name, and binds the Value
            // path instead of UIValue.
            RadioProperty p = Informations.GetRadioProperty((Radio)Enum.Parse(typeof(Radio), flagLabel.Source));
            Global.setBinding(flagLabel, FlagLabel.ValueProperty, p, "Value");
        }

        public static void setRadioFlagLabelVisibility(FlagLabel flagLabel, Param param, float value)
        {
            Property p = Informations.GetParameterProperty(param);
            // The converter receives the comparison value and the Visible/Collapsed pair, so the
            // label's visibility follows changes to the parameter's UIValue.
            Global.setBinding(flagLabel, UIElement.VisibilityProperty, p, "UIValue", BindingMode.OneWay, new VisibilityConverter(value, Visibility.Visible, Visibility.Collapsed));
        }

        public static void setRadioFlagLabel(FlagLabel flagLabel, Param p)
        {
            // Uses the same one-time index lookup as the Param overload of setRadioSlider.
            float index = Global.Informations.GetParameterProperty(p).UIValue;

            RadioProperty _p = Global.Informations.GetRadioProperty(Informations.RadioMapping[(int)index]);
            Global.setBinding(flagLabel, FlagLabel.ValueProperty, _p, "UIValue", BindingMode.OneWay);
        }

        #endregion

        /// <summary>
        /// DecimalPlaces is read when the converters are created, so it must be set on the slider
        /// before this call. Value is two-way and UIValue one-way, and the range comes from the
        /// property's UI limits at call time.
        /// </summary>
        public static void setParameterSlider(Slider slider)
        {
            Property p = Global.Informations.GetParameterProperty((Param)Enum.Parse(typeof(Param), slider.Name));
            Global.setBinding(slider, RangeBase.ValueProperty, p, "UIValue", BindingMode.TwoWay, new FloatToDoubleConverter(slider.DecimalPlaces));
            Global.setBinding(slider, Norremex.Controls.Slider.UIValueProperty, p, "UIValue", BindingMode.OneWay, new FloatToDoubleConverter(slider.DecimalPlaces));

            slider.Minimum = p.UIMinValue;
            slider.Maximum = p.UIMaxValue;
        }

        public static void setParameterListBox(ListBox listBox)
        {
            Property p = Global.Informations.GetParameterProperty((Param)Enum.Parse(typeof(Param), listBox.Name));
            // Selector.SelectedValue binds two-way by default, so picking an item writes its
            // selected value into UIValue.
            Global.setBinding(listBox, ListBox.SelectedValueProperty, p, "UIValue");
        }

        public static void setParameterComboBox(ComboBox comboBox)
        {
            Property p = Global.Informations.GetParameterProperty((Param)Enum.Parse(typeof(Param), comboBox.Name));
            Global.setBinding(comboBox, ComboBox.SelectedValueProperty, p, "UIValue");
        }

        public static void setFlightInfoComboBox(ComboBox comboBox)
        {
            RadioProperty p = Global.Informations.GetFlightInfoProperty((FlightInfo)Enum.Parse(typeof(FlightInfo), comboBox.Name));
            // One-way, so choosing an item in this box never changes the flight-info value.
            Global.setBinding(comboBox, ComboBox.SelectedValueProperty, p, "UIValue", BindingMode.OneWay);
        }

        public static void setFlightInfoNumericBox(NumericBox numericBox)
        {
            RadioProperty p = Global.Informations.GetFlightInfoProperty((FlightInfo)Enum.Parse(typeof(FlightInfo), numericBox.Name));
            Global.setBinding(numericBox, TextBox.TextProperty, p, "UIValue", BindingMode.OneWay);
        }

        public static void setFlightInfoAbsNumericBox(NumericBox numericBox)
        {
            RadioProperty p = Global.Informations.GetFlightInfoProperty((FlightInfo)Enum.Parse(typeof(FlightInfo), numericBox.Name));
            Global.setBinding(numericBox, TextBox.TextProperty, p, "UIValue", BindingMode.OneWay, new AbsoluteConverter());
        }

        public static void setFlightInfoFlagLabel(FlagLabel flagLabel)
        {
            RadioProperty p = Global.Informations.GetFlightInfoProperty((FlightInfo)Enum.Parse(typeof(FlightInfo), flagLabel.Source));
            Global.setBinding(flagLabel, FlagLabel.ValueProperty, p, "Value");
        }

        public static void setComboBox(ComboBox comboBox)
        {
            Property p = Global.Informations.GetParameterProperty((Param)Enum.Parse(typeof(Param), comboBox.Name));
            Global.setBinding(comboBox, ComboBox.SelectedValueProperty, p, "UIValue");
        }

        public static void setParameterNumericBox(NumericBox numericBox)
        {
            Property p = Global.Informations.GetParameterProperty((Param)Enum.Parse(typeof(Param), numericBox.Name));
            // TextBox.Text binds two-way by default, so edited text is written back to UIValue.
            Global.setBinding(numericBox, TextBox.TextProperty, p, "UIValue");

            // These float-to-decimal casts throw OverflowException if a limit is NaN, infinite or
            // outside the decimal range.
            numericBox.Minimum = (decimal)p.UIMinValue;
            numericBox.Maximum = (decimal)p.UIMaxValue;
        }

        /// <summary>
        /// Returns the absolute value for double, float, int and short inputs and null for any
        /// other type; Math.Abs throws OverflowException for int.MinValue or short.MinValue.
        /// ConvertBack returns the value unchanged, which matters only for two-way bindings.
        /// </summary>
        public class AbsoluteConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value is double)
                    return Math.Abs((double)value);
                if (value is float)
                    return Math.Abs((float)value);
                if (value is int)
                    return Math.Abs((int)value);
                if (value is short)
                    return Math.Abs((short)value);

                return null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value;
            }
        }
    }

}
