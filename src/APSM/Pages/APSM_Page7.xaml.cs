/*
 * Settings page that shows device parameters bound to the shared Global.Informations store and
 * pushes changed values to the connected device through Global.commProcess. A nested multi-value
 * converter folds each enable/value parameter pair into one combo box value. Selection handlers
 * map a control's name to a Param member and send that parameter only while a connection is up.
 * Two buttons start a motor test or a factory reset after a confirmation dialog.
 */
using Norremex.APSM.Struct;
using Norremex.Communication;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norremex.APSM.Pages
{
    public partial class APSM_Page7 : Page
    {
        /// <summary>
        /// Folds an enable flag and its value into one number for a combo box: a disabled pair
        /// shows as -1, and an enabled one shows its value.
        /// </summary>
        private class MergeConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // values[0] is the enable flag and values[1] the value; a non-float in either is
                // logged and yields 0.
                if (!(values[0] is float && values[1] is float))
                {
                    Log.ToConsole(LogMsgType.Error, "Norremex.Converters.MergeConverter: Error values type");
                    return 0.0f;
                }

                // Any nonzero flag counts as enabled. Example: flag 0 with value 3.5 gives -1, and
                // flag 1 with value 3.5 gives 3.5.
                if (((float)values[0]) == 0) return -1.0f;
                else return values[1];
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                if (!(value is float)) return new object[] { 0.0f, 0.0f };

                // Inverse of Convert: -1 becomes flag 0 and value 0, and any other float, such as
                // 3.5, becomes flag 1 with value 3.5.
                if (((float)value) == -1.0f)
                    return new object[] { 0.0f, 0.0f };
                else
                    return new object[] { 1.0f, value };
            }
        }

        public APSM_Page7()
        {
            this.InitializeComponent();

            Binding[] bindings;
            bindings = new Binding[2]{
                new Binding("UIValue") { Source = Global.Informations.GetParameterProperty(Param.PowerOffEnable) },
                new Binding("UIValue") { Source = Global.Informations.GetParameterProperty(Param.PowerOffTime) }
            };

            // OneWay, so the combo box shows the merged value but the binding writes nothing back
            // to the two parameters.
            Global.setMultiBinding(PowerOff, ComboBox.SelectedValueProperty, bindings, BindingMode.OneWay, new MergeConverter());

            Global.setParameterComboBox(MultiRotorType);
            Global.setParameterComboBox(ReceiverType);
            Global.setParameterComboBox(BatteryCell);

            bindings = new Binding[2]{
                new Binding("UIValue") { Source = Global.Informations.GetParameterProperty(Param.LPLevel1_Enable) },
                new Binding("UIValue") { Source = Global.Informations.GetParameterProperty(Param.LPLevel1_Voltage) }
            };
            Global.setMultiBinding(LPLevel1, ComboBox.SelectedValueProperty, bindings, BindingMode.OneWay, new MergeConverter());

            bindings = new Binding[2]{
                new Binding("UIValue") { Source = Global.Informations.GetParameterProperty(Param.LPLevel2_Enable) },
                new Binding("UIValue") { Source = Global.Informations.GetParameterProperty(Param.LPLevel2_Voltage) }
            };
            Global.setMultiBinding(LPLevel2, ComboBox.SelectedValueProperty, bindings, BindingMode.OneWay, new MergeConverter());

            Global.setParameterNumericBox(Ant_X);
            Global.setParameterNumericBox(Ant_Y);
            Global.setParameterNumericBox(Ant_Z);

            Global.setParameterComboBox(GoHomeHeading);

            // MultiRotorType2 is bound to the same parameter as MultiRotorType, so both controls
            // show one value.
            Global.setBinding(MultiRotorType2, ComboBox.SelectedValueProperty, Global.Informations.GetParameterProperty(Param.MultiRotorType), "UIValue");
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page7 Loaded");
            // Records in the shared state which page is shown.
            Global.Informations.Page = 7;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            // The control's Name must match a Param member exactly, since Enum.Parse throws
            // otherwise.
            Param targetParam = (Param)Enum.Parse(typeof(Param), listBox.Name);

            if (Global.commProcess == null ||
                !Global.Config.OnConnected)
                return;

            // Sends only when the stored UIValue already equals the selection; on a mismatch it
            // returns without sending. The cast requires SelectedValue to be a boxed float.
            if (((float)listBox.SelectedValue) != Global.Informations.GetParameterProperty(targetParam).UIValue)
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ListBox_SelectionChanged " + listBox.Name + " : " + listBox.SelectedValue);
            Global.commProcess.UpdateParameter(targetParam);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // Same steps as ListBox_SelectionChanged, for combo boxes named after a Param member.
            Param targetParam = (Param)Enum.Parse(typeof(Param), comboBox.Name);

            if (Global.commProcess == null ||
                !Global.Config.OnConnected)
                return;

            if (((float)comboBox.SelectedValue) != Global.Informations.GetParameterProperty(targetParam).UIValue)
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ComboBox_SelectionChanged " + comboBox.Name + " : " + comboBox.SelectedValue);
            Global.commProcess.UpdateParameter(targetParam);
        }

        private void btnMotorTest_Click(object sender, RoutedEventArgs e)
        {
            string title = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_7/MotorTest/NeedConnectTip/Title").InnerText;
            string content = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_7/MotorTest/NeedConnectTip/Content").InnerText;

            if (Global.commProcess == null ||
                !Global.Config.OnConnected)
            {
                System.Windows.MessageBox.Show(content, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // When no device is connected, hides the additional frame before returning.
                Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
                return;
            }

            title = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_7/MotorTest/Resure/Title").InnerText;
            content = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_7/MotorTest/Resure/Content").InnerText;

            MessageBoxResult result = MessageBox.Show(content, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            // Only an explicit Yes goes on to start the motor test.
            if (result == MessageBoxResult.No)
                return;

            Global.commProcess.SendMotorTest(MotorTest.Start);
        }

        private void btnFactoryReset_Click(object sender, RoutedEventArgs e)
        {
            string title = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_7/FactoryReset/ResetTip/Title").InnerText;
            string content = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_7/FactoryReset/ResetTip/Content").InnerText;

            MessageBoxResult result = MessageBox.Show(content, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result == MessageBoxResult.No)
                return;

            // Local parameter values are cleared even when offline, because this runs before the
            // connection check.
            Global.Informations.Clear();

            if (Global.commProcess == null ||
                !Global.Config.OnConnected)
                return;

            Global.commProcess.SendFactoryReset();
            // Requests all parameters again after the reset so the cleared store can be filled
            // from the device.
            Global.commProcess.AskParameters();
        }
    }
}
