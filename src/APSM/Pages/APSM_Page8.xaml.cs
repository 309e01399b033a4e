/*
 * Flight-information page: the constructor registers read-out controls with Global helpers,
 * pairing the Theta, Phi, Latitude and Longitude absolute-value boxes and the GPSReady combo box
 * with flag labels. Its two selection handlers parse the control Name into a Struct.Param and send
 * that single parameter, but only when connected and when the selected value matches the stored
 * UIValue. A nested converter merges a GPS-ready flag and a value into one number, using -1 for
 * not ready.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// Interaction logic for APSM_Page8.xaml
    /// </summary>
    public partial class APSM_Page8 : Page
    {
        public APSM_Page8()
        {
            InitializeComponent();

            Global.setFlightInfoNumericBox(SatNum);
            Global.setFlightInfoComboBox(GPSReady);
            Global.setFlightInfoFlagLabel(flgGPSReady);
            Global.setFlightInfoComboBox(FlightMode);
            Global.setFlightInfoAbsNumericBox(Theta);
            Global.setFlightInfoFlagLabel(flgTheta);
            Global.setFlightInfoAbsNumericBox(Phi);
            Global.setFlightInfoFlagLabel(flgPhi);
            Global.setFlightInfoNumericBox(Voltage);
            Global.setFlightInfoNumericBox(Distance);
            Global.setFlightInfoNumericBox(Altitude);
            Global.setFlightInfoAbsNumericBox(Latitude);
            Global.setFlightInfoFlagLabel(flgLatitude);
            Global.setFlightInfoAbsNumericBox(Longitude);
            Global.setFlightInfoFlagLabel(flgLongitude);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page8 Loaded");
            // Records this page as number 8 in the shared Informations state.
            Global.Informations.Page = 8;
        }        

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listbox = (ListBox)sender;
            // The list box Name must be a Struct.Param member or Enum.Parse throws.
            Struct.Param param = (Struct.Param)Enum.Parse(typeof(Struct.Param), listbox.Name);

            if (Global.commProcess == null)
                return;
            if (!Global.Config.OnConnected)
                return;

            // 이 단계에서 Parameter update와 상관없는 item event는 제외
            if ((float)listbox.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue)
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ListBox_SelectionChanged " + listbox.Name + " : " + listbox.SelectedValue);
            // Only this one parameter is sent, and nothing is cleared first.
            Global.commProcess.UpdateParameter(param);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combobox = (ComboBox)sender;
            // The combo box Name must likewise be a Struct.Param member; SelectedValue must be a
            // boxed float for the cast below.
            Struct.Param param = (Struct.Param)Enum.Parse(typeof(Struct.Param), combobox.Name);

            if (Global.commProcess == null)
                return;
            if (!Global.Config.OnConnected)
                return;

            // 이 단계에서 Parameter update와 상관없는 item event는 제외
            if ((float)combobox.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue)
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ComboBox_SelectionChanged " + combobox.Name + " : " + combobox.SelectedValue);
            Global.commProcess.UpdateParameter(param);            
        }

        /// <summary>
        /// Folds two bound floats into one display value and splits it back, with -1 as the
        /// not-ready marker in both directions.
        /// </summary>
        private class MergeConverter : IMultiValueConverter
        {
            #region IMultiValueConverter Members

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // Anything other than two floats, including boxed doubles or ints, logs an error
                // and yields 0f instead of throwing.
                if (!(values[0] is float && values[1] is float))
                {
                    Log.ToConsole(LogMsgType.Error, "Norremex.Converters.MergeConverter: Error values type");
                    return 0f;
                }
                if ((float)values[0] == 0) // 0: GPS not ready
                    return -1f;
                // Example: {1f, 37.5f} gives 37.5f, while {0f, 37.5f} gives -1f.
                return values[1];
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // A non-float value maps back to not ready with a zero value.
                if (!(value is float))
                    return new object[] { 0f, 0f };
                // Example: -1f converts back to {0f, 0f} and 37.5f to {1f, 37.5f}, so a real value
                // of -1 cannot make the round trip.
                if ((float)value == -1)
                    return new object[] { 0f, 0f };
                else
                    return new object[] { 1f, value }; // 1: GPS Ready
            }

            #endregion
        }
    }
}
