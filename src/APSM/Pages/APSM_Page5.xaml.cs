/*
 * Shows a page of parameter controls and sends each user change to the device. The constructor
 * connects sliders, list boxes and combo boxes through Global helpers and binds the Voltage box
 * one-way to the Voltage radio's UIValue. The change handlers turn each control's Name into a
 * Param member with Enum.Parse and call Global.commProcess.UpdateParameter, but only while a
 * connection exists. Page_Loaded records page number 5 in Global.Informations, which the main
 * window's polling timer reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Norremex;
using Norremex.APSM.Struct;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// APSM_Page5.xaml 的互動邏輯
    /// </summary>
    public partial class APSM_Page5 : Page
    {
        #region Constructor
        public APSM_Page5()
        {
            InitializeComponent();
            Global.setParameterSlider(this.Ant_X);
            Global.setParameterSlider(this.Ant_Y);
            Global.setParameterSlider(this.Ant_Z);
            // Display only: the OneWay binding never writes the box's value back to the radio
            // data.
            Global.setBinding(this.Voltage, Norremex.Controls.NumericBox.ValueProperty, Global.Informations.GetRadioProperty(APSM.Struct.Radio.Voltage), "UIValue", System.Windows.Data.BindingMode.OneWay);

            Global.setParameterListBox(this.LPLevel1_Enable);
            Global.setParameterListBox(this.LPLevel2_Enable);
            Global.setParameterComboBox(this.BatteryCell);
            Global.setParameterComboBox(this.LPLevel1_Voltage);
            Global.setParameterComboBox(this.LPLevel2_Voltage);
            Global.setParameterListBox(this.GoHomeHeading);
        } 
        #endregion

        #region l Page l
        #region Page_Loaded
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Incoming, "APSM_Page5 Loaded");
            // The main window requests flight info only when this value is 8, so this page
            // receives radio polling alone.
            Norremex.Global.Informations.Page = 5;
        }
        #endregion
        #endregion

        #region Event
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            // Each control's Name must equal a Param member name exactly, or Enum.Parse throws
            // ArgumentException; the same holds in the slider and combo box handlers.
            Norremex.APSM.Struct.Param param = (Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), listBox.Name);

            // Changes made before a device is connected and verified are not sent.
            if (Global.commProcess == null) return;
            if (!Global.Config.OnConnected) return;
            // Returns unless the selected value equals the parameter's UIValue held in
            // Informations.
            if ((float)listBox.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue) return;
            
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Outgoing, "ListBox_SelectionChanged " + listBox.Name + " : " + listBox.SelectedValue);
            Global.commProcess.UpdateParameter(param);
        }

        private void Slider_UserValueChanged(object sender, RoutedEventArgs e)
        {
            Slider slider = (Slider)sender;
            // This handler has no UIValue comparison, so every user value change is sent while
            // connected, and it is logged even when no device is connected.
            Norremex.APSM.Struct.Param param = (Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), slider.Name);

            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Outgoing, "Slider_UserValueChanged " + slider.Name + " : " + slider.Value);
            
            if (Global.commProcess == null) return;
            if (!Global.Config.OnConnected) return;
            
            Global.commProcess.UpdateParameter(param);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            Norremex.APSM.Struct.Param param = (Norremex.APSM.Struct.Param)Enum.Parse(typeof(Norremex.APSM.Struct.Param), comboBox.Name);

            if (Global.commProcess == null) return;
            if (!Global.Config.OnConnected) return;
            // Same rule as the list box handler: the change is sent only when the selection equals
            // the parameter's UIValue.
            if ((float)comboBox.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue) return;
            
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Outgoing, "ComboBox_SelectionChanged " + comboBox.Name + " : " + comboBox.SelectedValue);
            Global.commProcess.UpdateParameter(param);
        }
		
        private void btnVoltageCalibrate_Click(object sender, RoutedEventArgs e)
        {
            // The calibration view is opened through a static method of Additional_Page.
            Norremex.APSM.Pages.Additional_Page.ShowVoltageCalibrate();
        }
		#endregion
	}
}
