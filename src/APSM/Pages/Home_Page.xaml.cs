/*
 * Home page that binds panel visibility, connection indicators and the firmware version text
 * one-way to the shared Global.Config and Global.Informations objects. It records page index 0 on
 * load and routes button clicks either to a password dialog or to the setup frame. Setup
 * navigation runs even when offline, after a notice is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Norremex.Converters;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// Home_Page.xaml 的互動邏輯
    /// </summary>
    public partial class Home_Page : Page
    {
        public Home_Page()
        {
            InitializeComponent();
            // One-way bindings let the page follow config changes without ever writing them back.
            Global.setBinding(SearchingPanel, VisibilityProperty, Global.Config, "SearchingPanelVisibility", BindingMode.OneWay);
            Global.setBinding(FwVersionPanel, VisibilityProperty, Global.Config, "FwVersionPanelVisibility", BindingMode.OneWay);

            Global.setBinding(btnBTPW, IsEnabledProperty, Global.Config, "OnConnected", BindingMode.OneWay);
            Global.setBinding(flgConnState, Norremex.Controls.FlagLabel.OnSettedProperty, Global.Config, "OnConnected", BindingMode.OneWay);
            // Both texts watch OnConnected; only the converter's flag differs between them.
            Global.setBinding(txtConnected, VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(true)); 
            Global.setBinding(txtDisconnected, VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(false));
            Global.setBinding(txtFwVersion, TextBlock.TextProperty, Global.Informations, "FwVersion", BindingMode.OneWay,new ToVersionConverter("V"));
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "Home Page Loaded");
            // Runs on every load, so the shared page index returns to 0 whenever this page is
            // shown again.
            Global.Informations.Page = 0;
        }

        private void btnBTPW_Click(object sender, RoutedEventArgs e)
        {
            Additional_Page.ShowBTPW();
        }

        private void btnSetAPSM_Click(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, "btnSetAPSM_Click Click ");
            // When offline, a localized notice is shown but the method does not return, so the
            // navigation below still happens.
            if (!Global.Config.OnConnected)
            {
                // If either XML path is absent, SelectSingleNode yields null and reading InnerText
                // throws.
                String title = Global.xmlDocument.Document.SelectSingleNode("/Lang/Home/OfflineTip/Title").InnerText;
                String text = Global.xmlDocument.Document.SelectSingleNode("/Lang/Home/OfflineTip/Content").InnerText;
                MessageBox.Show(text, title, MessageBoxButton.OK,MessageBoxImage.Asterisk);
            }
            // Picks the APSM sub-page before the main frame is switched to Setup.
            Global.Config.Setup_PageNo = (float)Setup_FramePage.APSM;
            Global.Config.Main_PageNo = (float)MainFramePage.Setup;
            
        }
    }
}
