/*
 * Code-behind for a WPF page with two parameter controls. The constructor hands each control to a
 * Global setup helper, and loading marks page 1 in Global.Informations. The selection handlers map
 * the sending control's Name to a Param member and ask Global.commProcess to send that parameter,
 * but only while a connection is up.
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
    /// APSM_Page1.xaml 的互動邏輯
    /// </summary>
    public partial class APSM_Page1 : Page
    {
        public APSM_Page1()
        {
            InitializeComponent();

            Global.setParameterListBox(this.PowerOffEnable);
            Global.setParameterComboBox(this.PowerOffTime);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page1 Loaded");
            // Page is written on every load, so it always holds the page shown most recently.
            Global.Informations.Page = 1;
        }

        #region User Operation Event
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ListBox selector = (System.Windows.Controls.ListBox)sender;
            // Parsing runs before the connection check, so a control whose Name is not exactly a
            // Param member throws ArgumentException even while offline.
            Param param = (Param)Enum.Parse(typeof(Param), selector.Name);

            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;

            // The unboxing cast needs SelectedValue to be a boxed float. The update is sent only
            // when the selection equals the stored UIValue; any other value returns without
            // sending.
            if ((float)selector.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue)
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ListBox_SelectionChanged " + selector.Name + " : " + selector.SelectedValue);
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
        #endregion

    }
}
