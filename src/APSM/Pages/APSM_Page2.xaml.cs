/*
 * Builds the receiver and flight-mode settings page, wiring its list boxes, sliders, check boxes,
 * combo boxes and flag labels to device parameters through Global helpers. Each change handler
 * takes the parameter from the control's own name and sends it through Global.commProcess only
 * when a link exists, the app is connected and the parameter already holds the value the control
 * shows. This check makes sure only a value that has reached the parameter is sent. A OneWay
 * binding on the receiver type parameter drives whether the binding panel is enabled.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// APSM_Page2.xaml 的互動邏輯
    /// </summary>
    public partial class APSM_Page2 : Page
    {
        public APSM_Page2()
        {
            InitializeComponent();

            Global.setParameterListBox(ReceiverType);
            Global.setParameterListBox(BindingType);

            Global.setRadioSlider(Aileron);
            Global.setRadioSlider(Elevator);
            Global.setRadioSlider(Throttle);
            Global.setRadioSlider(Rudder);
            Global.setParameterCheckBox(Aileron_Dir);
            Global.setParameterCheckBox(Elevator_Dir);
            Global.setParameterCheckBox(Throttle_Dir);
            Global.setParameterCheckBox(Rudder_Dir);

            Global.setParameterComboBox(FlightMode1);
            Global.setParameterComboBox(FlightMode3);
            Global.setParameterComboBox(SmartMode1);
            Global.setParameterComboBox(SmartMode2);

            Global.setRadioSlider(FlightMode);
            Global.setRadioSlider(Home);
            Global.setRadioSlider(SmartMode);
            Global.setRadioSlider(LandingGear);

            // Each visibility call ties a flag label to the parameter and number given with it.
            // The setRadioFlagLabel calls that follow cover those labels and the remaining ones.
            Global.setRadioFlagLabelVisibility(FlightMode1_0, Struct.Param.FlightMode1, 1);
            Global.setRadioFlagLabelVisibility(FlightMode1_1, Struct.Param.FlightMode1, 2);
            Global.setRadioFlagLabelVisibility(FlightMode3_0, Struct.Param.FlightMode3, 3);
            Global.setRadioFlagLabelVisibility(FlightMode3_1, Struct.Param.FlightMode3, 5);
            Global.setRadioFlagLabel(FlightMode1_0);
            Global.setRadioFlagLabel(FlightMode1_1);
            Global.setRadioFlagLabel(FlightMode2_0);
            Global.setRadioFlagLabel(FlightMode3_0);
            Global.setRadioFlagLabel(FlightMode3_1);
            Global.setRadioFlagLabel(Home_1);
            Global.setRadioFlagLabel(Home_2);
            Global.setRadioFlagLabel(Home_3);

            Global.setRadioFlagLabelVisibility(SmartMode1_0, Struct.Param.SmartMode1, 0);
            Global.setRadioFlagLabelVisibility(SmartMode1_1, Struct.Param.SmartMode1, 1);
            Global.setRadioFlagLabelVisibility(SmartMode1_2, Struct.Param.SmartMode1, 2);
            Global.setRadioFlagLabelVisibility(SmartMode1_3, Struct.Param.SmartMode1, 3);

            Global.setRadioFlagLabelVisibility(SmartMode2_0, Struct.Param.SmartMode2, 0);
            Global.setRadioFlagLabelVisibility(SmartMode2_1, Struct.Param.SmartMode2, 1);
            Global.setRadioFlagLabelVisibility(SmartMode2_2, Struct.Param.SmartMode2, 2);
            Global.setRadioFlagLabelVisibility(SmartMode2_3, Struct.Param.SmartMode2, 3);

            Global.setRadioFlagLabel(SmartMode0_0);
            Global.setRadioFlagLabel(SmartMode1_0);
            Global.setRadioFlagLabel(SmartMode1_1);
            Global.setRadioFlagLabel(SmartMode1_2);
            Global.setRadioFlagLabel(SmartMode1_3);

            Global.setRadioFlagLabel(SmartMode2_0);
            Global.setRadioFlagLabel(SmartMode2_1);
            Global.setRadioFlagLabel(SmartMode2_2);
            Global.setRadioFlagLabel(SmartMode2_3);

            Global.setRadioFlagLabel(LandingGear_1);
            Global.setRadioFlagLabel(LandingGear_2);

            // The source is the ReceiverType parameter's property object, so the panel's enabled
            // state follows UIValue every time it changes. The converter's result decides it from
            // the constructor arguments.
            Binding binding = new Binding("UIValue")
            {
                Source = Global.Informations.GetParameterProperty(Struct.Param.ReceiverType),
                Mode = BindingMode.OneWay,
                Converter = new Converters.ComparedConverter(2, true, 3)
            };
            BindingMode_Panel.SetBinding(System.Windows.UIElement.IsEnabledProperty, binding);
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page2 Loaded");
            // Records that page 2 is the active page in the shared Informations object.
            Global.Informations.Page = 2;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox objectList = (sender as ListBox);
            // The control's Name must match a Struct.Param member exactly, otherwise Enum.Parse
            // throws. This happens before the connection checks, so it throws even when nothing is
            // connected.
            Struct.Param param = (Struct.Param)Enum.Parse(typeof(Struct.Param), objectList.Name);

            // Nothing is sent without a comm process and a live connection, so changes made while
            // offline stay local.
            if (Global.commProcess == null)
            {
                return;
            }

            if (!Global.Config.OnConnected)
            {
                return;
            }

            // SelectedValue must be a boxed float for the unboxing cast. The send goes ahead only
            // when it equals the parameter's UIValue, that is, after the binding has pushed the
            // selection into the parameter. Otherwise the handler returns silently.
            if (!((float)(objectList.SelectedValue) == Global.Informations.GetParameterProperty(param).UIValue))
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ListBox_SelectionChanged " + objectList.Name + " : " + objectList.SelectedValue);

            Global.commProcess.UpdateParameter(param);
        }

        private void CheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            CheckBox checkBox = (sender as CheckBox);

            // The same name-to-parameter rule applies as in the list box handler.
            Struct.Param param = (Struct.Param)Enum.Parse(typeof(Struct.Param), checkBox.Name);

            if (Global.commProcess == null)
            {
                return;
            }

            if (!Global.Config.OnConnected)
            {
                return;
            }

            Log.ToConsole(LogMsgType.Outgoing, "********************************************** CheckBox_Click " + checkBox.Name + " : " + checkBox.IsChecked + " " + Global.Informations.GetParameterValue(param));
            // A checked box means -1 and an unchecked box means 1. For example, if the box is
            // checked and the value is -1, the parameter is sent; if the box is checked and the
            // value is still 1, the handler returns without sending.
            if (((bool)checkBox.IsChecked ? -1.0f : 1.0f) != Global.Informations.GetParameterValue(param))
                return;

            Log.ToConsole(LogMsgType.Outgoing, "CheckBox_Click " + checkBox.Name + " : " + checkBox.IsChecked + " " + Global.Informations.GetParameterValue(param));

            if (!(Global.commProcess == null))
                Global.commProcess.UpdateParameter(param);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox objectList = (sender as ComboBox);
            // The same name-to-parameter rule applies, so each combo box must be named after its
            // Struct.Param member.
            Struct.Param param = (Struct.Param)Enum.Parse(typeof(Struct.Param), objectList.Name);

            if (Global.commProcess == null)
            {
                return;
            }

            if (!Global.Config.OnConnected)
            {
                return;
            }

            // As with the list box, the selected float must already equal the parameter's UIValue
            // before anything is sent.
            if (!((float)(objectList.SelectedValue) == Global.Informations.GetParameterProperty(param).UIValue))
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ComboBox_SelectionChanged " + objectList.Name + " : " + objectList.SelectedValue);

            Global.commProcess.UpdateParameter(param);
        }

        private void btnRadioCalibrate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Calibration opens through Additional_Page rather than through page navigation.
            Additional_Page.ShowRadioCalibrate();
        }
    }
}
