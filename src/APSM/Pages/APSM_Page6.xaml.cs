/*
 * Code-behind for a WPF page of OSD settings that edits shared parameter values and sends them
 * through Global.commProcess. The constructor hands its list boxes, combo boxes and numeric boxes
 * to the matching Global setup helpers, and loading records page 6 in Global.Informations. The
 * selection, slider and lost-focus handlers map the sender's Name to a Param member and call
 * UpdateParameter. Four buttons nudge the two screen offset parameters by one step within
 * UIMinValue and UIMaxValue before sending. Every send is skipped when commProcess is null or
 * OnConnected is false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Norremex.Controls;
using Norremex.APSM.Struct;
using Norremex.APSM.Pages;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// APSM_Page6.xaml 的互動邏輯
    /// </summary>
    public partial class APSM_Page6 : Page
    {
        public APSM_Page6()
        {
            InitializeComponent();

            Global.setParameterListBox(this.OSD_Unit);
            Global.setParameterListBox(this.OSD_VideoFormat);
            Global.setParameterListBox(this.OSD_ShowPosition);
            Global.setParameterListBox(this.OSD_VisionAngle);
            Global.setParameterListBox(this.OSD_MonitorType);

            Global.setParameterListBox(this.OSD_VoltageEnable);
            Global.setParameterListBox(this.OSD_SatelliteEnable);
            Global.setParameterListBox(this.OSD_DistanceEnable);
            Global.setParameterListBox(this.OSD_HeightEnable);
            
            Global.setParameterComboBox(this.OSD_VoltageWarning);
            Global.setParameterComboBox(this.OSD_SatelliteWarning);
            Global.setParameterNumericBox(this.OSD_DistanceWarning);

            Global.setParameterNumericBox(this.OSD_HeightHWarning);
            Global.setParameterNumericBox(this.OSD_HeightLWarning);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page6 Loaded");
            // Page is written on every load, so it holds the page shown last.
            Global.Informations.Page = 6;
        }

        #region User Operation Event
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ListBox selector = (System.Windows.Controls.ListBox)sender;
            // Enum.Parse on the Name runs before the connection check, so a sender whose Name is
            // not a Param member throws ArgumentException even offline.
            Param param = (Param)Enum.Parse(typeof(Param), selector.Name);

            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            // SelectedValue must be a boxed float for this cast. The update goes out only when it
            // equals the stored UIValue; otherwise the handler returns without sending.
            if ((float)selector.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue)
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ListBox_SelectionChanged " + selector.Name + " : " + selector.SelectedValue);
            Global.commProcess.UpdateParameter(param);
        }

        private void Slider_UserValueChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Slider slider = (System.Windows.Controls.Slider)sender;
            Param param = (Param)Enum.Parse(typeof(Param), slider.Name);
            // Unlike the other handlers, this one logs before it checks the connection. It also
            // sends without comparing the slider value to UIValue.
            Log.ToConsole(LogMsgType.Outgoing, "Slider_UserValueChanged " + slider.Name + " : " + slider.Value);

            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            Global.commProcess.UpdateParameter(param);
        }

        private void NumericBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Norremex.Controls.NumericBox numericbox = (Norremex.Controls.NumericBox)sender;
            Param param = (Param)Enum.Parse(typeof(Param), numericbox.Name);

            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            // The typed value is copied into UIValue only after the connection check, so this
            // handler leaves UIValue untouched while disconnected.
            Global.Informations.GetParameterProperty(param).UIValue = (float)numericbox.Value;

            Log.ToConsole(LogMsgType.Outgoing, "NumericBox_LostFocus " + numericbox.Name + " : " + numericbox.Value + " " + Global.Informations.GetParameterProperty(param).UIValue);
            Global.commProcess.UpdateParameter(param);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox combobox = (System.Windows.Controls.ComboBox)sender;
            Param param = (Param)Enum.Parse(typeof(Param), combobox.Name);

            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            if ((float)combobox.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue)
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ComboBox_SelectionChanged " + combobox.Name + " : " + combobox.SelectedValue);
            Global.commProcess.UpdateParameter(param);
        }

        private void OffsetLeftButton_Click(object sender, RoutedEventArgs e)
        {
            Norremex.APSM.Struct.Property prop = Global.Informations.GetParameterProperty(Param.OSD_ScreenHOffSet);
            // The bound is checked before stepping, so the value stops at UIMinValue: from 3 with
            // a minimum of 0 it goes to 2, and at 0 it stays 0.
            if (prop.UIValue > prop.UIMinValue)
                prop.UIValue = prop.UIValue - 1;

            Log.ToConsole(LogMsgType.Outgoing, "OffsetLeftButton_Click, OSD_ScreenHOffSet : " + prop.UIValue);

            // The local step happens even while offline; only the send waits on the connection. A
            // click at the limit still sends the unchanged value.
            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            Global.commProcess.UpdateParameter(Param.OSD_ScreenHOffSet);
        }

        private void OffsetUpButton_Click(object sender, RoutedEventArgs e)
        {
            // Up lowers the vertical offset by one, as Left does for the horizontal offset.
            Property prop = Global.Informations.GetParameterProperty(Param.OSD_ScreenVOffSet);
            if (prop.UIValue > prop.UIMinValue)
                prop.UIValue = prop.UIValue - 1;

            Log.ToConsole(LogMsgType.Outgoing, "OffsetUpButton_Click, OSD_ScreenVOffSet : " + prop.UIValue);

            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            Global.commProcess.UpdateParameter(Param.OSD_ScreenVOffSet);
        }

        private void OffsetRightButton_Click(object sender, RoutedEventArgs e)
        {
            Property prop = Global.Informations.GetParameterProperty(Param.OSD_ScreenHOffSet);
            // UIMaxValue is checked before adding one: with a maximum of 10, a value of 9 becomes
            // 10 and a further click leaves it at 10.
            if (prop.UIValue < prop.UIMaxValue)
                prop.UIValue = prop.UIValue + 1;

            Log.ToConsole(LogMsgType.Outgoing, "OffsetRightButton_Click, OSD_ScreenHOffSet : " + prop.UIValue);

            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            Global.commProcess.UpdateParameter(Param.OSD_ScreenHOffSet);
        }

        private void OffsetDownButton_Click(object sender, RoutedEventArgs e)
        {
            // Down raises the vertical offset by one, capped at UIMaxValue as Right is.
            Property prop = Global.Informations.GetParameterProperty(Param.OSD_ScreenVOffSet);
            if (prop.UIValue < prop.UIMaxValue)
                prop.UIValue = prop.UIValue + 1;

            Log.ToConsole(LogMsgType.Outgoing, "OffsetDownButton_Click, OSD_ScreenVOffSet : " + prop.UIValue);

            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            Global.commProcess.UpdateParameter(Param.OSD_ScreenVOffSet);
        }
        #endregion

    }
}
