/*
 * Handles the fourth settings page, whose list boxes, combo boxes and sliders are named after
 * Struct.Param members. Each handler parses the sender's Name to get its parameter and, while
 * Global.commProcess exists and Global.Config.OnConnected is true, passes it to UpdateParameter.
 * Loading the page stores 4 in Global.Informations.Page, and a hyperlink opens an external web
 * page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Norremex.Controls ;
using ListBox = System.Windows.Controls.ListBox;
using ComboBox = System.Windows.Controls.ComboBox;

namespace Norremex.APSM.Pages
{
    public partial class APSM_Page4 : Page
    {
        public APSM_Page4()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the named MagneticDeclination slider.
            Global.setParameterSlider(MagneticDeclination);
        }

        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page4 Loaded");
            Global.Informations.Page = 4;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Struct.Param param;
            ListBox lbx = (ListBox)sender;
            // Enum.Parse throws if the list box's Name is not a Struct.Param member, and nothing
            // here catches it.
            param = (Struct.Param)Enum.Parse(typeof(Struct.Param), lbx.Name);

            if (Global.commProcess == null || Global.Config.OnConnected == false) return;

            // The update is sent only when the selection equals the parameter's current UIValue;
            // any other selection returns without logging. The unboxing cast needs SelectedValue
            // to hold a Single.
            if ((Single)lbx.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue) return;

            Log.ToConsole(LogMsgType.Outgoing, "ListBox_SelectionChanged " + lbx.Name + " : " + lbx.SelectedValue);

            Global.commProcess.UpdateParameter(param);
        }

        private void Slider_UserValueChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Slider slider = (System.Windows.Controls.Slider)sender;
            Struct.Param p = (Struct.Param)Enum.Parse(typeof(Struct.Param), slider.Name);

            // Unlike the list and combo handlers, this logs before the connection check and sends
            // without comparing values.
            Log.ToConsole(LogMsgType.Outgoing, "Slider_UserValueChanged " + slider.Name + " : " + slider.Value);

            if (Global.commProcess == null || Global.Config.OnConnected == false ) return;

            Global.commProcess.UpdateParameter(p);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Struct.Param param;
            ComboBox cbx = (ComboBox)sender;
            param = (Struct.Param)Enum.Parse(typeof(Struct.Param), cbx.Name);

            if (Global.commProcess == null || Global.Config.OnConnected == false) return;

            // Same rule as the list box: a selection differing from the stored UIValue returns
            // early.
            if ((Single)cbx.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue) return;
            
            Log.ToConsole(LogMsgType.Outgoing, "ComboBox_SelectionChanged " + cbx.Name + " : " + cbx.SelectedValue);

            Global.commProcess.UpdateParameter(param);
        }

        private void hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Launches the link through the shell's default handler; any failure is swallowed
                // by the empty catch.
                System.Diagnostics.Process.Start("http://www.ngdc.noaa.gov/geomag-web/#declination");
            }
            catch
            {
            }
        }

    }
}
